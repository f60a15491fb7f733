/*
 * Class-only attribute that holds an entry definition key string.
 */
using System;

namespace Daldevel.Hub.Interoperability.Attributes
{
    [AttributeUsage(System.AttributeTargets.Class)]
    public class EntryDefinitionKeyAttribute : Attribute
    {
        public string EntryDefinitionKey { get; set; }
    }
}

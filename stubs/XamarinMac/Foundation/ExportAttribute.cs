// Stand-in for Xamarin.Mac's Foundation.ExportAttribute: the selector (or key) under which a
// member is reachable by key-value coding, nib connections and messages sent by selector.
using System;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute()
        {
        }

        public ExportAttribute(string selector)
        {
            this.Selector = selector;
        }

        public string Selector { get; }
    }
}

// Stand-in for Xamarin.Mac's Foundation.RegisterAttribute: the Objective-C class name under which
// a managed class is known, which nib files name in their customClass attributes.
using System;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }
}

// Stand-in for Xamarin.Mac's Foundation.OutletAttribute: a property that a nib connects to one of
// its objects; the outlet's name is the property's name.
using System;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OutletAttribute : ExportAttribute
    {
    }
}

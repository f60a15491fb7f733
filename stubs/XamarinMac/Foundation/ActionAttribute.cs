// Stand-in for Xamarin.Mac's Foundation.ActionAttribute: a method that a control sends its action
// to, under the selector a nib names.
using System;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ActionAttribute : ExportAttribute
    {
        public ActionAttribute(string selector) : base(selector)
        {
        }
    }
}

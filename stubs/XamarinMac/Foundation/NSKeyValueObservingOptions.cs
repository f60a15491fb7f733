// Stand-in for Xamarin.Mac's Foundation.NSKeyValueObservingOptions (Old and Prior are accepted and
// not acted on: observers get the new value only).
using System;

namespace Foundation
{
    [Flags]
    public enum NSKeyValueObservingOptions : ulong
    {
        New = 1,
        Old = 2,
        Initial = 4,
        Prior = 8,
    }
}

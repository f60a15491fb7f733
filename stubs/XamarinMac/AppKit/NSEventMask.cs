// Stand-in for Xamarin.Mac's AppKit.NSEventMask: one bit per NSEventType (1 << type).
using System;

namespace AppKit
{
    [Flags]
    public enum NSEventMask : ulong
    {
        ApplicationDefined = 1UL << (int)NSEventType.ApplicationDefined,
    }
}

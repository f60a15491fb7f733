// Stand-in for Xamarin.Mac's AppKit.NSEventType: the kinds of event the stand-in's queue carries.
namespace AppKit
{
    public enum NSEventType : ulong
    {
        ApplicationDefined = 15,
    }
}

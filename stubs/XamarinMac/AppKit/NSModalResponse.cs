// Stand-in for Xamarin.Mac's AppKit.NSModalResponse: how a modal session or a sheet ended.
namespace AppKit
{
    public enum NSModalResponse : long
    {
        OK = 1,
        Cancel = 0,
        Abort = -1001,
    }
}

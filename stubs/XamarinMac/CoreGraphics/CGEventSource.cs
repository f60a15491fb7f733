// Stand-in for CoreGraphics' CGEventSource of the macOS frameworks: the source an event comes from.
namespace CoreGraphics
{
    public class CGEventSource
    {
    }
}

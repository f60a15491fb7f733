// Stand-in for CoreGraphics' CGEventTapLocation of the macOS frameworks: where an event is posted.
namespace CoreGraphics
{
    public enum CGEventTapLocation
    {
        HID,
        Session,
        AnnotatedSession,
    }
}

using AppKit;

namespace Client
{
    public static class ColorConstants
    {
        public static NSColor HightlightedGray { get; } = NSColor.FromCalibratedWhite(0.5, 1);
    }
}

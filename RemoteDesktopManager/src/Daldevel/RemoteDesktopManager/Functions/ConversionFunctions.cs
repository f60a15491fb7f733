using AppKit;
using Daldevel.Core.Graphics;
using Foundation;

namespace Daldevel.RemoteDesktopManager.Functions
{
    /// <summary>
    /// The program's values as the Mac frameworks take them.
    /// </summary>
    public static class ConversionFunctions
    {
        public static NSString ToNSString(this string value)
        {
            return new NSString(value);
        }

        /// <summary>
        /// The bundle's image of that name; without one, the blank placeholder.
        /// </summary>
        public static NSImage ToNSImage(this IImage image)
        {
            return NSImage.ImageNamed(image.Name) ?? NSImage.ImageNamed("placeholder.png");
        }
    }
}

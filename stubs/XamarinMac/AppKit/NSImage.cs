// Stand-in for Xamarin.Mac's AppKit.NSImage: an image file of the bundle's resources. Nothing is
// drawn, so the file is only located.
using Foundation;

namespace AppKit
{
    public class NSImage : NSObject
    {
        public NSImage(string fileName)
        {
            this.FileName = fileName;
        }

        public string FileName { get; }

        /// <summary>
        /// The image of that name in the main bundle's resources ("name" or "name.png"), or null.
        /// </summary>
        public static NSImage ImageNamed(string name)
        {
            var path = NSBundle.MainBundle.PathForResource(name, null) ?? NSBundle.MainBundle.PathForResource(name, "png");
            return path == null ? null : new NSImage(path);
        }
    }
}

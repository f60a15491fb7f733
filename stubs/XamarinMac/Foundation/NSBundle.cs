// Stand-in for Xamarin.Mac's Foundation.NSBundle: the main bundle is the folder of the running
// program, and its resources are in the "Resources" folder beside it.
using System;
using System.IO;

namespace Foundation
{
    public class NSBundle : NSObject
    {
        private static NSBundle mainBundle;

        private NSBundle(string bundlePath)
        {
            this.BundlePath = bundlePath;
        }

        public static NSBundle MainBundle
        {
            get { return mainBundle ?? (mainBundle = new NSBundle(AppDomain.CurrentDomain.BaseDirectory)); }
        }

        public string BundlePath { get; }

        public string ResourcePath
        {
            get { return Path.Combine(this.BundlePath, "Resources"); }
        }

        /// <summary>
        /// The path of the resource file, or null when the bundle has none of that name.
        /// </summary>
        public string PathForResource(string name, string ofType)
        {
            var path = Path.Combine(this.ResourcePath, string.IsNullOrEmpty(ofType) ? name : name + "." + ofType);
            return File.Exists(path) ? path : null;
        }
    }
}

using System;
using System.Linq;
using AppKit;
using Daldevel.Core.Graphics;
using Daldevel.RemoteDesktopManager.Functions;
using Foundation;

namespace Client
{
    /// <summary>
    /// Shows an entry's image and offers the default images of its kind to choose from.
    /// </summary>
    [Register("RDMImagePicker")]
    public class RDMImagePicker : NSView
    {
        private Func<IImage[]> defaultImageList;

        public RDMImagePicker(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public RDMImagePicker(NSCoder coder) : base(coder)
        {
        }

        [Export("Value")]
        public NSImage Image { get; set; }

        /// <summary>
        /// The default images offered, asked for each time they are shown.
        /// </summary>
        public NSImage[] DefaultImages
        {
            get { return this.defaultImageList == null ? new NSImage[0] : this.defaultImageList().Select(i => i.ToNSImage()).ToArray(); }
        }

        public void AddDefaultImageList(Func<IImage[]> provider)
        {
            this.defaultImageList = provider;
        }
    }
}

using System;
using AppKit;
using Daldevel.Core.Graphics;
using Foundation;

namespace Client
{
    /// <summary>
    /// Shows an entry's image.
    /// </summary>
    [Register("RDMImagePicker")]
    public class RDMImagePicker : NSView
    {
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
        /// The picker has no list of images to choose from, so the provider is not kept.
        /// </summary>
        public void AddDefaultImageList(Func<IImage[]> provider)
        {
        }
    }
}

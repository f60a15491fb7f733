// Stand-in for Xamarin.Mac's AppKit.NSView: a node of the view tree, with its frame, visibility and
// identifier. It draws nothing.
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSView : NSResponder
    {
        private readonly List<NSView> subviews = new List<NSView>();

        public NSView()
        {
        }

        protected NSView(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public NSView(NSCoder coder)
        {
        }

        public CGRect Frame { get; set; }

        public bool Hidden { get; set; }

        public string Identifier { get; set; }

        public NSView Superview { get; private set; }

        public NSView[] Subviews
        {
            get { return this.subviews.ToArray(); }
        }

        /// <summary>
        /// The window whose content view holds this view, if any.
        /// </summary>
        public NSWindow Window
        {
            get
            {
                var view = this;
                while (view.Superview != null)
                {
                    view = view.Superview;
                }
                return view.HostWindow;
            }
        }

        internal NSWindow HostWindow { get; set; }

        public void AddSubview(NSView aView)
        {
            aView.RemoveFromSuperview();
            this.subviews.Add(aView);
            aView.Superview = this;
            if (this.Window != null)
            {
                aView.MovedToWindow();
            }
        }

        /// <summary>
        /// Told when the view, or a view holding it, is put into a window.
        /// </summary>
        public virtual void ViewDidMoveToWindow()
        {
        }

        internal void MovedToWindow()
        {
            this.ViewDidMoveToWindow();
            this.subviews.ForEach(v => v.MovedToWindow());
        }

        public void RemoveFromSuperview()
        {
            this.Superview?.subviews.Remove(this);
            this.Superview = null;
        }
    }
}

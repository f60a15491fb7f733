// Stand-in for Xamarin.Mac's CoreGraphics.CGRect: a rectangle (a view's frame).
using System;

namespace CoreGraphics
{
    public struct CGRect
    {
        public CGRect(nfloat x, nfloat y, nfloat width, nfloat height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public nfloat X { get; set; }

        public nfloat Y { get; set; }

        public nfloat Width { get; set; }

        public nfloat Height { get; set; }
    }
}

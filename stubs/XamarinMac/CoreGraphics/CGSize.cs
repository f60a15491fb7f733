// Stand-in for Xamarin.Mac's CoreGraphics.CGSize: a width and a height.
using System;

namespace CoreGraphics
{
    public struct CGSize
    {
        public CGSize(nfloat width, nfloat height)
        {
            this.Width = width;
            this.Height = height;
        }

        public nfloat Width { get; set; }

        public nfloat Height { get; set; }
    }
}

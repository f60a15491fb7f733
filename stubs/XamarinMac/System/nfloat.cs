// Stand-in for Xamarin.Mac's System.nfloat: the native floating-point type, held as a double. Mono
// treats System.nfloat of an assembly named Xamarin.Mac as a native type whose value is the field v.
using System.Globalization;

namespace System
{
    public struct nfloat
    {
        private readonly double v;

        public nfloat(double value)
        {
            this.v = value;
        }

        public static implicit operator nfloat(double value)
        {
            return new nfloat(value);
        }

        public static implicit operator double(nfloat value)
        {
            return value.v;
        }

        public override string ToString()
        {
            return this.v.ToString(CultureInfo.InvariantCulture);
        }
    }
}

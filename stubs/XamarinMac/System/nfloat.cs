// Stand-in for Xamarin.Mac's System.nfloat: the native floating-point type, held as a double.
using System.Globalization;

namespace System
{
    public struct nfloat
    {
        private readonly double value;

        public nfloat(double value)
        {
            this.value = value;
        }

        public static implicit operator nfloat(double value)
        {
            return new nfloat(value);
        }

        public static implicit operator double(nfloat value)
        {
            return value.value;
        }

        public override string ToString()
        {
            return this.value.ToString(CultureInfo.InvariantCulture);
        }
    }
}

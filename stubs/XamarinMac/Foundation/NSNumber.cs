// Stand-in for Xamarin.Mac's Foundation.NSNumber: a boxed number or boolean.
using System;
using System.Globalization;

namespace Foundation
{
    public class NSNumber : NSObject
    {
        internal NSNumber(object value)
        {
            this.Value = value;
        }

        internal object Value { get; }

        public int Int32Value
        {
            get { return Convert.ToInt32(this.Value, CultureInfo.InvariantCulture); }
        }

        public static NSNumber FromBoolean(bool value)
        {
            return new NSNumber(value);
        }

        public static NSNumber FromInt32(int value)
        {
            return new NSNumber(value);
        }

        public override string ToString()
        {
            return Convert.ToString(this.Value, CultureInfo.InvariantCulture);
        }
    }
}

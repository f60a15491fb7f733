// Stand-in for Xamarin.Mac's Foundation.NSString: an immutable string that compares by value.
namespace Foundation
{
    public class NSString : NSObject
    {
        private readonly string value;

        public NSString(string str)
        {
            this.value = str ?? string.Empty;
        }

        public static implicit operator string(NSString str)
        {
            return str?.value;
        }

        public static explicit operator NSString(string str)
        {
            return str == null ? null : new NSString(str);
        }

        public override bool Equals(object obj)
        {
            var other = obj as NSString;
            return other != null && other.value == this.value;
        }

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}

// Stand-in for Xamarin.Mac's Foundation.NSArray<TKey>: an immutable list of objects of one type.
namespace Foundation
{
    public class NSArray<TKey> : NSArray where TKey : NSObject
    {
        private NSArray(TKey[] items) : base(items)
        {
        }

        public static NSArray<TKey> FromNSObjects(params TKey[] items)
        {
            return new NSArray<TKey>((TKey[])items.Clone());
        }
    }
}

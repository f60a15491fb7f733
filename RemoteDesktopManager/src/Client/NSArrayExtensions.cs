using Foundation;

namespace Client
{
    public static class NSArrayExtensions
    {
        public static T[] ToManagedArray<T>(this NSArray array) where T : NSObject
        {
            return NSArray.FromArray<T>(array);
        }

        public static T[] ToManagedArray<T>(this NSArray<T> array) where T : NSObject
        {
            return NSArray.FromArray<T>(array);
        }
    }
}

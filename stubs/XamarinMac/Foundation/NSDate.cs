// Stand-in for Xamarin.Mac's Foundation.NSDate: only the two far dates that event waiting takes;
// the stand-in's event queue never waits, so they carry no time.
namespace Foundation
{
    public class NSDate : NSObject
    {
        private NSDate()
        {
        }

        public static NSDate DistantPast
        {
            get { return new NSDate(); }
        }

        public static NSDate DistantFuture
        {
            get { return new NSDate(); }
        }
    }
}

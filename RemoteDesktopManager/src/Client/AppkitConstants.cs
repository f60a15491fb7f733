using Foundation;

namespace Client
{
    public static class AppkitConstants
    {
        public static readonly NSString NSContinuouslyUpdatesValueBindingOption = new NSString("NSContinuouslyUpdatesValue");

        public static readonly NSString NSKeyValueChangeNewKey = new NSString("new");
    }
}

// Stand-in for Xamarin.Mac's Foundation.NSNotification: what the application tells its delegate.
namespace Foundation
{
    public class NSNotification : NSObject
    {
        internal NSNotification(string name, NSObject obj)
        {
            this.Name = name;
            this.Object = obj;
        }

        public string Name { get; }

        public NSObject Object { get; }
    }
}

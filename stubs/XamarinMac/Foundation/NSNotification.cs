// Stand-in for Xamarin.Mac's Foundation.NSNotification: what the application tells its delegate.
namespace Foundation
{
    public class NSNotification : NSObject
    {
        internal NSNotification(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }
}

// Stand-in for Xamarin.Mac's AppKit.NSDocumentController: the first one made is the application's
// shared document controller.
using Foundation;

namespace AppKit
{
    public class NSDocumentController : NSObject
    {
        private static NSDocumentController sharedDocumentController;

        public NSDocumentController()
        {
            if (sharedDocumentController == null)
            {
                sharedDocumentController = this;
            }
        }

        public static NSDocumentController SharedDocumentController
        {
            get { return sharedDocumentController ?? new NSDocumentController(); }
        }
    }
}

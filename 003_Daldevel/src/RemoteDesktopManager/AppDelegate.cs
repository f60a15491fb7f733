using AppKit;
using Foundation;

namespace RemoteDesktopManager
{
    public class AppDelegate : NSApplicationDelegate
    {
        /// <summary>
        /// The launch arguments, without the process serial number.
        /// </summary>
        public string[] Arguments { get; set; }

        public override void DidFinishLaunching(NSNotification notification)
        {
        }
    }
}

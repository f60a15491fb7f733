// Stand-in for Xamarin.Mac's AppKit.NSButton: PerformClick sends the action to the target, as a
// click does; a disabled button ignores it.
using Foundation;

namespace AppKit
{
    public class NSButton : NSControl
    {
        public string Title { get; set; }

        public virtual void PerformClick(NSObject sender)
        {
            if (this.Enabled)
            {
                this.SendAction(this.Action, this.Target);
            }
        }
    }
}

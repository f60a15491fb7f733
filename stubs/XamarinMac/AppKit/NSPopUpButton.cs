// Stand-in for Xamarin.Mac's AppKit.NSPopUpButton: a button whose value is the item chosen in its
// menu; choosing one is setting its value, as its bindings see it. Its "content" binding gives the
// items of the menu, each standing for one object of the bound array.
using System.Linq;
using Foundation;

namespace AppKit
{
    public class NSPopUpButton : NSButton
    {
        private NSMenuItem[] items = new NSMenuItem[0];

        public NSMenuItem[] Items()
        {
            return this.items;
        }

        internal override void SetBindingValue(string binding, NSObject value)
        {
            if (binding == "content")
            {
                this.items = NSArray.FromArray<NSObject>((NSArray)value).Select(o => new NSMenuItem { RepresentedObject = o }).ToArray();
            }
            else
            {
                base.SetBindingValue(binding, value);
            }
        }
    }
}

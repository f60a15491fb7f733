// Stand-in for Xamarin.Mac's AppKit.NSControl: a view with a value, an enabled state and an action
// sent to a target. Setting its value through key-value coding (SetValueForKey with "stringValue"
// or "objectValue") stands for the person editing it: the new value goes to every key path the
// control is bound to, as continuous updates do; a bound key path's changes come back as its value.
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSControl : NSView
    {
        public bool Enabled { get; set; } = true;

        [Export("objectValue")]
        public NSObject ObjectValue { get; set; }

        [Export("stringValue")]
        public string StringValue
        {
            get { return this.ObjectValue?.ToString() ?? string.Empty; }
            set { this.ObjectValue = new NSString(value); }
        }

        public NSObject Target { get; set; }

        public Selector Action { get; set; }

        /// <summary>
        /// The size to fit follows from drawing, and nothing is drawn: the frame stays as it is.
        /// </summary>
        public void SizeToFit()
        {
        }

        public bool SendAction(Selector theAction, NSObject theTarget)
        {
            return NSApplication.SharedApplication.SendAction(theAction, theTarget, this);
        }

        public override void SetValueForKey(NSObject value, NSString key)
        {
            base.SetValueForKey(value, key);
            if (key == "stringValue" || key == "objectValue")
            {
                this.PushBindingValue(this.ObjectValue);
            }
        }

        internal override void SetBindingValue(string binding, NSObject value)
        {
            this.ObjectValue = value;
        }
    }
}

// Stand-in for Xamarin.Mac's AppKit.NSEvent. There is no keyboard or mouse: an application-defined
// event carries the action it stands for (what the person at the screen does, in a test or an
// example), and the application performs it when it dispatches the event.
using System;
using Foundation;

namespace AppKit
{
    public class NSEvent : NSObject
    {
        private NSEvent(NSEventType type, NSWindow window, Action action)
        {
            this.Type = type;
            this.Window = window;
            this.Action = action;
        }

        public NSEventType Type { get; }

        public NSWindow Window { get; }

        internal Action Action { get; }

        /// <summary>
        /// An event for the window (null: for the application) that performs the action when dispatched.
        /// </summary>
        public static NSEvent ApplicationDefined(NSWindow window, Action action)
        {
            return new NSEvent(NSEventType.ApplicationDefined, window, action);
        }
    }
}

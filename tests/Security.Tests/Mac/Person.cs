using System;
using System.Linq;
using AppKit;
using Foundation;

namespace Security.Tests.Mac
{
    /// <summary>
    /// The person at the screen: what they do is queued as events that the application performs when
    /// it dispatches them.
    /// </summary>
    internal static class Person
    {
        public static void Does(NSWindow window, Action action)
        {
            NSApplication.SharedApplication.PostEvent(NSEvent.ApplicationDefined(window, action), false);
        }

        /// <summary>
        /// Typing into a control: its value set through key-value coding, as the field editor does.
        /// </summary>
        public static void Types(NSControl control, string text)
        {
            control.SetValueForKey(new NSString(text), new NSString("stringValue"));
        }

        public static string Reads(NSWindow window)
        {
            return string.Join("\n", window.ContentView.Subviews.OfType<NSTextField>().Select(t => t.StringValue));
        }

        public static void ClicksButton(NSWindow window, string title)
        {
            window.ContentView.Subviews.OfType<NSButton>().Single(b => b.Title == title).PerformClick(null);
        }

        /// <summary>
        /// Drops what earlier tests left queued.
        /// </summary>
        public static void StartsAfresh()
        {
            while (NSApplication.SharedApplication.NextEvent((NSEventMask)ulong.MaxValue, NSDate.DistantPast, "kCFRunLoopDefaultMode", true) != null)
            {
            }
        }
    }
}

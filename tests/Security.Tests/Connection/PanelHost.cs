using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AppKit;
using Client;
using Client.Controls;
using Client.Scaffolds;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Foundation;
using Security.Tests.Mac;

namespace Security.Tests.ConnectionPanel
{
    /// <summary>
    /// The connection panel opened on an entry of the started program as the program opens it:
    /// inside the entry editor window, run as a sheet. What the person does in the windows that
    /// open is queued before.
    /// </summary>
    internal static class PanelHost
    {
        public static NSWindow Modal
        {
            get { return NSApplication.SharedApplication.ModalWindow; }
        }

        /// <summary>
        /// Opens the panel on the entry in the editor window, the person doing the steps in turn.
        /// </summary>
        public static DialogResult Edit(BaseConnectionViewController panel, params Action[] steps)
        {
            foreach (var step in steps)
            {
                Person.Does(null, step);
            }

            using (var host = new ConnectionHostViewController(panel, panel.Connection, panel.Connection.ConnectionType, ConnectionOverrideMode.Default) { CanChangeType = true })
            {
                var result = DialogHelper.RunSheetForController(host);
                Xunit.Assert.Null(NSApplication.SharedApplication.NextEvent((NSEventMask)ulong.MaxValue, NSDate.DistantPast, "kCFRunLoopDefaultMode", false));
                return result;
            }
        }

        public static T Outlet<T>(NSObject controller, string name) where T : NSObject
        {
            return (T)controller.ValueForKey(new NSString(name));
        }

        /// <summary>
        /// The view of the panel, or of the window's own controller, with that identifier.
        /// </summary>
        public static T Field<T>(string identifier) where T : NSView
        {
            return Views(Modal.ContentView).OfType<T>().First(v => v.Identifier == identifier);
        }

        public static void Clicks(string title)
        {
            Person.ClicksButton(Modal, title);
        }

        /// <summary>
        /// The rows of the window's list.
        /// </summary>
        public static TreeListNode[] Offered()
        {
            return Nodes(List().Nodes).ToArray();
        }

        public static void Chooses(params string[] texts)
        {
            var chosen = Offered().Where(n => texts.Contains(n.Text)).ToArray();
            Xunit.Assert.Equal(texts.Length, chosen.Length);
            List().SelectedNodes = chosen;
        }

        /// <summary>
        /// Reads the message of the alert shown, into the list, and closes it.
        /// </summary>
        public static Action ReadsTheMessage(List<string> messages)
        {
            return () =>
            {
                messages.Add(Person.Reads(Modal));
                Clicks("OK");
            };
        }

        public static void Picks(NSControl popup, NSObject value)
        {
            popup.SetValueForKey(value, new NSString("objectValue"));
        }

        private static TreeListView List()
        {
            return Views(Modal.ContentView).OfType<TreeListView>().First();
        }

        private static IEnumerable<NSView> Views(NSView view)
        {
            return new[] { view }.Concat(view.Subviews.SelectMany(Views));
        }

        private static IEnumerable<TreeListNode> Nodes(IEnumerable<TreeListNode> nodes)
        {
            return nodes.SelectMany(n => new[] { n }.Concat(Nodes(n.Children)));
        }
    }
}

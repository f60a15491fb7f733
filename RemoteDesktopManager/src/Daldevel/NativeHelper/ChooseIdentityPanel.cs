using System;
using System.Linq;
using AppKit;
using Client;
using Foundation;
using ObjCRuntime;

namespace Daldevel.NativeHelper
{
    /// <summary>
    /// The sheet in which the person chooses one of the identities offered. When it ends, the modal
    /// delegate gets the did-end selector (sheet, return code, context); Identity is then the
    /// identity chosen, or zero when the sheet was cancelled.
    /// </summary>
    public class ChooseIdentityPanel : NSPanel
    {
        private static ChooseIdentityPanel sharedChooseIdentityPanel;

        private NSArray identities = new NSArray();

        public static ChooseIdentityPanel SharedChooseIdentityPanel
        {
            get { return sharedChooseIdentityPanel ?? (sharedChooseIdentityPanel = new ChooseIdentityPanel()); }
        }

        public IntPtr Identity { get; private set; }

        /// <summary>
        /// The identities listed, in the order given.
        /// </summary>
        public IntPtr[] Identities
        {
            get { return this.identities.ToManagedArray<NSObject>().Select(i => i.Handle).ToArray(); }
        }

        public string Message { get; private set; }

        public void BeginSheet(NSWindow docWindow, IntPtr modalDelegate, Selector didEndSelector, IntPtr contextInfo, NSArray identities, string message)
        {
            this.identities = identities;
            this.Message = message;
            this.Identity = IntPtr.Zero;
            NSApplication.SharedApplication.BeginSheet(this, docWindow, Runtime.GetNSObject(modalDelegate), didEndSelector, contextInfo);
        }

        /// <summary>
        /// The person selects the identity in the list and clicks Choose.
        /// </summary>
        public void Choose(IntPtr identity)
        {
            this.End(identity, NSModalResponse.OK);
        }

        /// <summary>
        /// The person clicks Cancel.
        /// </summary>
        public void Cancel()
        {
            this.End(IntPtr.Zero, NSModalResponse.Cancel);
        }

        private void End(IntPtr identity, NSModalResponse returnCode)
        {
            this.Identity = identity;
            this.OrderOut(this);
            NSApplication.SharedApplication.EndSheet(this, (long)returnCode);
        }
    }
}

// Stand-in for Xamarin.Mac's AppKit.NSApplication: an event queue and its run loops. PostEvent
// queues an event; Run (and Main) tells the delegate the application has launched, then dispatches
// the queued events and returns when none is left. RunModalForWindow dispatches the events for the
// modal window, its sheets and the application (others are dropped, as a modal session ignores
// them) until StopModalWithCode; when no event is left it ends as cancelled, as if the window were closed.
// Terminate tells the delegate, ends every loop and drops what is queued; the process itself goes
// on, and Terminated records that it happened. Sheets end by sending their did-end selector to the
// modal delegate.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSApplication : NSResponder
    {
        private static NSApplication sharedApplication;

        private readonly List<NSEvent> events = new List<NSEvent>();

        private readonly Stack<ModalSession> modalSessions = new Stack<ModalSession>();

        private readonly Dictionary<NSWindow, SheetSession> sheets = new Dictionary<NSWindow, SheetSession>();

        private NSApplication()
        {
        }

        public static NSApplication SharedApplication
        {
            get
            {
                Init();
                return sharedApplication;
            }
        }

        public NSApplicationDelegate Delegate { get; set; }

        public NSWindow KeyWindow { get; internal set; }

        public NSWindow ModalWindow
        {
            get { return this.modalSessions.Count > 0 ? this.modalSessions.Peek().Window : null; }
        }

        public bool Running { get; private set; }

        public bool Terminated { get; private set; }

        public static void Init()
        {
            if (sharedApplication == null)
            {
                sharedApplication = new NSApplication();
            }
        }

        public static void Main(string[] args)
        {
            SharedApplication.Run();
        }

        public void Run()
        {
            this.Terminated = false;
            this.Running = true;
            this.Delegate?.DidFinishLaunching(new NSNotification("NSApplicationDidFinishLaunchingNotification"));
            NSEvent theEvent;
            while (this.Running && (theEvent = this.NextEvent((NSEventMask)ulong.MaxValue, NSDate.DistantFuture, "kCFRunLoopDefaultMode", true)) != null)
            {
                this.SendEvent(theEvent);
            }
            this.Running = false;
        }

        public void PostEvent(NSEvent theEvent, bool atStart)
        {
            lock (this.events)
            {
                this.events.Insert(atStart ? 0 : this.events.Count, theEvent);
            }
        }

        /// <summary>
        /// Takes (or with deqFlag false, peeks at) the first queued event the mask admits. Nothing else
        /// makes events, so it never waits, whatever the expiration.
        /// </summary>
        public NSEvent NextEvent(NSEventMask mask, NSDate expiration, string mode, bool deqFlag)
        {
            lock (this.events)
            {
                var theEvent = this.events.FirstOrDefault(e => (mask & (NSEventMask)(1UL << (int)e.Type)) != 0);
                if (theEvent != null && deqFlag)
                {
                    this.events.Remove(theEvent);
                }
                return theEvent;
            }
        }

        public void SendEvent(NSEvent theEvent)
        {
            theEvent.Action?.Invoke();
        }

        public void UpdateWindows()
        {
        }

        public bool SendAction(Selector theAction, NSObject theTarget, NSObject sender)
        {
            if (theAction == null || theTarget == null || KeyValueCoding.FindMethod(theTarget.GetType(), theAction.Name) == null)
            {
                return false;
            }
            KeyValueCoding.Send(theTarget, theAction.Name, sender);
            return true;
        }

        public long RunModalForWindow(NSWindow theWindow)
        {
            var session = new ModalSession { Window = theWindow, Code = (long)NSModalResponse.Cancel };
            var previousKeyWindow = this.KeyWindow;
            this.modalSessions.Push(session);
            theWindow.MakeKeyAndOrderFront(this);
            try
            {
                while (!session.Stopped)
                {
                    var theEvent = this.NextEvent((NSEventMask)ulong.MaxValue, NSDate.DistantFuture, "NSModalPanelRunLoopMode", true);
                    if (theEvent == null)
                    {
                        break;
                    }
                    if (theEvent.Window == null || IsWithin(theEvent.Window, theWindow))
                    {
                        this.SendEvent(theEvent);
                    }
                }
            }
            finally
            {
                this.modalSessions.Pop();
                if (this.KeyWindow == theWindow)
                {
                    this.KeyWindow = previousKeyWindow;
                }
            }
            return session.Code;
        }

        public void StopModalWithCode(long returnCode)
        {
            if (this.modalSessions.Count > 0)
            {
                var session = this.modalSessions.Peek();
                session.Stopped = true;
                session.Code = returnCode;
            }
        }

        public void Terminate(NSObject sender)
        {
            this.Delegate?.WillTerminate(new NSNotification("NSApplicationWillTerminateNotification"));
            foreach (var session in this.modalSessions)
            {
                session.Stopped = true;
                session.Code = (long)NSModalResponse.Abort;
            }
            lock (this.events)
            {
                this.events.Clear();
            }
            this.Running = false;
            this.Terminated = true;
        }

        public void BeginSheet(NSWindow sheet, NSWindow docWindow, NSObject modalDelegate, Selector didEndSelector, IntPtr contextInfo)
        {
            this.sheets[sheet] = new SheetSession { DocWindow = docWindow, Delegate = modalDelegate, DidEndSelector = didEndSelector, ContextInfo = contextInfo };
            sheet.SheetParent = docWindow;
            sheet.MakeKeyAndOrderFront(this);
        }

        public void EndSheet(NSWindow sheet, long returnCode)
        {
            SheetSession session;
            if (!this.sheets.TryGetValue(sheet, out session))
            {
                return;
            }
            this.sheets.Remove(sheet);
            sheet.SheetParent = null;
            session.DocWindow?.MakeKeyAndOrderFront(this);
            if (session.Delegate != null && session.DidEndSelector != null)
            {
                KeyValueCoding.Send(session.Delegate, session.DidEndSelector.Name, sheet, returnCode, session.ContextInfo);
            }
        }

        private static bool IsWithin(NSWindow window, NSWindow modalWindow)
        {
            for (; window != null; window = window.SheetParent)
            {
                if (window == modalWindow)
                {
                    return true;
                }
            }
            return false;
        }

        private sealed class ModalSession
        {
            public NSWindow Window;
            public bool Stopped;
            public long Code;
        }

        private sealed class SheetSession
        {
            public NSWindow DocWindow;
            public NSObject Delegate;
            public Selector DidEndSelector;
            public IntPtr ContextInfo;
        }
    }
}

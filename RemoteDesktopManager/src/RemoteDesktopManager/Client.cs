/*
 * Hosts the macOS AppKit application and is its entry point. Main copies name=value arguments into
 * the process environment, resets the HTML encoder, hooks unhandled exceptions, tries a static
 * method from the Core assembly by reflection, initializes AppKit, installs the AppDelegate and
 * hands off to Startup<Client>. Service registration runs three initializers before the base
 * registration, then flags the free edition. Unhandled exceptions are moved to the main thread,
 * logged, possibly shown in a modal window, and the application then terminates.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.Util;
using AppKit;
using Client;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Foundation;

namespace RemoteDesktopManager
{
    public class Client : BaseMacClient
    {
        private RemoteDesktopManagerDescriptor _appDescriptor = new RemoteDesktopManagerDescriptor();

        public static NSImage Placeholder { get { return NSImage.ImageNamed("placeholder.png"); } }

        public override ApplicationDescriptor ApplicationDescriptor
        {
            get { return _appDescriptor; }
        }

        public override string ClientID
        {
            get { return "com.daldevel.RemoteDesktopManager.free"; }
        }

        public static void DoEvents(bool modal)
        {
            using (new NSAutoreleasePool())
            {
                // An all-bits mask with DistantPast returns at once: it dequeues at most one
                // pending event of any type, or null if the queue is empty, so each call pumps at
                // most one event.
                var ev = NSApplication.SharedApplication.NextEvent((NSEventMask)ulong.MaxValue, NSDate.DistantPast, FoundationConstants.NSDefaultRunLoopMode, true);
                if (ev != null)
                {
                    // In modal mode an event for any window other than the key window is still
                    // dequeued but dropped without being dispatched.
                    if (!modal || ev.Window == NSApplication.SharedApplication.KeyWindow)
                    {
                        NSApplication.SharedApplication.SendEvent(ev);
                        NSApplication.SharedApplication.UpdateWindows();
                    }
                }
            }
        }

        [DllImport("libc")]
        public static extern IntPtr getenv(string name);

        [DllImport("libc")]
        public static extern int setenv(string name, string value, int overwrite);

        protected override void OnRegisterServices()
        {
            Daldevel.RemoteDesktopManager.Services.ServiceInitializer.Initialize();
            global::Client.ServiceInitializer.Initialize();
            Daldevel.RemoteDesktopManager.ServiceInitializer.Initialize();
            base.OnRegisterServices();

            // Set after the base registration, so the flag is in place once every initializer has
            // run.
            RegistrationService.IsFreeEdition = true;
        }

        private static string[] RemoveProcessSerialNumberArguments(string[] args)
        {
            // For example {"-psn_0_123", "file"} becomes {"file"}.
            return args.Where(a => !a.StartsWith("-psn_")).ToArray();
        }

        public static void Main(string[] args)
        {
            foreach (var a in args)
            {
                // Only arguments with exactly one '=' are applied, overwriting any existing value:
                // "A=b" sets A to b, while "A=b=c" (three parts) and "file" (one part) are
                // skipped.
                var split = a.Split('=');
                if (split.Count() == 2)
                {
                    Client.setenv(split[0], split[1], 1);
                }
            }

            // Restore default HTML encoding since we don't need a javascript-safe encoding
            HttpEncoder.Current = HttpEncoder.Default;

            // To be initialized before applicationDelegate
            AppDomain.CurrentDomain.UnhandledException += (s, e) => RemoteDesktopManager.Client.HandleUnhandledException((Exception)e.ExceptionObject);

            try
            {
                // Assembly.Load throws rather than returning null when the assembly is missing;
                // the empty catch lets startup continue either way.
                var coreAssembly = Assembly.Load("Core");
                if (coreAssembly != null)
                {
                    var nativeUriManager = coreAssembly.GetType("Daldevel.RemoteDesktopManager.Managers.NativeUriManager");
                    if (nativeUriManager != null)
                    {
                        var startWaykNow = nativeUriManager.GetMethod("GetWaykNow", BindingFlags.Public | BindingFlags.Static);
                        if (startWaykNow != null)
                        {
                            // Static method, so the target is null; the single argument is the
                            // loopback address.
                            startWaykNow.Invoke(null, new object[] { "127.0.0.1" });
                        }
                    }
                }
            }
            catch
            {
                // WaykNow is a non-fatal error
            }

            NSApplication.Init();

            // Constructed after NSApplication.Init and before the delegate is set; the reference
            // is not kept.
            new DocumentController();

            args = RemoveProcessSerialNumberArguments(args);

            var applicationDelegate = new AppDelegate {Arguments = args};
            NSApplication.SharedApplication.Delegate = applicationDelegate;

            // Receives the filtered arguments, the same array the delegate holds.
            Startup<Client>(args);
        }

        private static void HandleUnhandledException(Exception e)
        {
            var nso = new NSObject();
            // The handler can fire on any thread, while AppKit windows must be driven from the
            // main thread.
            nso.InvokeOnMainThread(() =>
            {
                try
                {
                    AnalyticsManager.AddCrashEvent(false, e?.ToString());
                    // When LogError returns true no window is shown, yet the finally block still
                    // terminates the application.
                    if (LogService.LogError(e))
                        return;

                    using (var errorWindowController = new ErrorWindowController(e))
                    {
                        NSApplication.SharedApplication.RunModalForWindow(errorWindowController.Window);
                    }
                }
                finally
                {
                    // In finally, so the process ends even if logging or the error window itself
                    // throws.
                    NSApplication.SharedApplication.Terminate(NSApplication.SharedApplication);
                }
            });

        }
    }
}

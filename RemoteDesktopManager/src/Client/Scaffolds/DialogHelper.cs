using System;
using System.Windows.Forms;
using AppKit;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Client.Scaffolds
{
    public static class DialogHelper
    {
        /// <summary>
        /// Runs the controller in a dialog with OK and Cancel, as a sheet of the key window when
        /// there is one, and tells how it was closed.
        /// </summary>
        public static DialogResult RunSheetForController(BaseViewController controller)
        {
            var application = NSApplication.SharedApplication;
            var parent = application.KeyWindow;
            using (var dialog = new DialogWindowController(controller))
            {
                if (parent != null)
                {
                    application.BeginSheet(dialog.Window, parent, null, null, IntPtr.Zero);
                }

                var result = dialog.RunModal();
                if (parent != null)
                {
                    application.EndSheet(dialog.Window, result);
                }

                return result == (long)NSModalResponse.OK ? DialogResult.OK : DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Shows the message in an alert with an OK button: OK when the person clicked it.
        /// </summary>
        public static DialogResult ShowMessage(string message)
        {
            using (var alert = new NSAlert { MessageText = message })
            {
                return alert.RunModal() == 1000 ? DialogResult.OK : DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Logs what the program is waiting for; the cursor stays as it is.
        /// </summary>
        public static void ShowHourglass(string message)
        {
            LogService.LogDebug(message);
        }

        public static void ShowNormal()
        {
        }
    }
}

using System;
using System.Linq;

using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace System.Windows.Forms
{
    /// <summary>
    /// Stands in for the desktop SendKeys type under the same namespace so callers compile
    /// unchanged on the Mac build; only single named keys are handled, not sequences or modifier
    /// prefixes.
    /// </summary>
    public class SendKeys
    {
        /// <summary>
        /// A null keys throws from the LINQ filter. Text that is not one known key name, such as
        /// plain characters or several keys like "{TAB}{ENTER}", is only logged and no key is
        /// pressed.
        /// </summary>
        public static void Send(string keys)
        {
            // Every brace is dropped wherever it appears, so "{ENTER}", "ENTER" and "EN{TER}" all
            // match the same case.
            var validChars = keys.Where(x => !"{}".Contains(x));
            var s = new string(validChars.ToArray());
            // Upper-casing makes names case-insensitive, e.g. "{Tab}" becomes "TAB".
            s = s.ToUpper();

            // NOOP marks "no match" for the check after the switch, so it must not be used as a
            // real mapping below.
            var keyConvert = VirtualKeyCode.NOOP;

            switch (s)
            {
                case "BS":
                case "BACKSPACE":
                    keyConvert = VirtualKeyCode.BACK;
                    break;
                case "CAPITALLOCK":
                    keyConvert = VirtualKeyCode.CAPITAL;
                    break;
                case "DEL":
                case "DELETE":
                    keyConvert = VirtualKeyCode.DELETE;
                    break;
                case "DOWN":
                    keyConvert = VirtualKeyCode.DOWN;
                    break;
                case "END":
                    keyConvert = VirtualKeyCode.END;
                    break;
                case "ENTER":
                    keyConvert = VirtualKeyCode.RETURN;
                    break;
                case "ESC":
                case "ESCAPE":
                    keyConvert = VirtualKeyCode.ESCAPE;
                    break;
                case "HOME":
                    keyConvert = VirtualKeyCode.HOME;
                    break;
                case "INSERT":
                    keyConvert = VirtualKeyCode.INSERT;
                    break;
                case "LEFT":
                    keyConvert = VirtualKeyCode.LEFT;
                    break;
                case "RIGHT":
                    keyConvert = VirtualKeyCode.RIGHT;
                    break;
                case "TAB":
                    keyConvert = VirtualKeyCode.TAB;
                    break;
                case "UP":
                    keyConvert = VirtualKeyCode.UP;
                    break;
                case "F1":
                    keyConvert = VirtualKeyCode.F1;
                    break;
                case "F2":
                    keyConvert = VirtualKeyCode.F2;
                    break;
                case "F3":
                    keyConvert = VirtualKeyCode.F3;
                    break;
                case "F4":
                    keyConvert = VirtualKeyCode.F4;
                    break;
                case "F5":
                    keyConvert = VirtualKeyCode.F5;
                    break;
                case "F6":
                    keyConvert = VirtualKeyCode.F6;
                    break;
                case "F7":
                    keyConvert = VirtualKeyCode.F7;
                    break;
                case "F8":
                    keyConvert = VirtualKeyCode.F8;
                    break;
                case "F9":
                    keyConvert = VirtualKeyCode.F9;
                    break;
                case "F10":
                    keyConvert = VirtualKeyCode.F10;
                    break;
                case "F11":
                    keyConvert = VirtualKeyCode.F11;
                    break;
                case "F12":
                    keyConvert = VirtualKeyCode.F12;
                    break;
                case "F13":
                    keyConvert = VirtualKeyCode.F13;
                    break;
                case "F14":
                    keyConvert = VirtualKeyCode.F14;
                    break;
                case "F15":
                    keyConvert = VirtualKeyCode.F15;
                    break;
                case "F16":
                    keyConvert = VirtualKeyCode.F16;
                    break;
                case "ADD":
                    keyConvert = VirtualKeyCode.ADD;
                    break;
                case "SUBTRACT":
                    keyConvert = VirtualKeyCode.SUBTRACT;
                    break;
                case "MULTIPLY":
                    keyConvert = VirtualKeyCode.MULTIPLY;
                    break;
                case "DIVIDE":
                    keyConvert = VirtualKeyCode.DIVIDE;
                    break;
                // Unknown names leave keyConvert at NOOP and fall through to the log.
                default:
                    break;
            }

            if (keyConvert != VirtualKeyCode.NOOP)
            {
                // The key is pressed and released, as a single keystroke.
                SendKeyManager.KeyboardSimulator.KeyDown(keyConvert);
                SendKeyManager.KeyboardSimulator.KeyUp(keyConvert);
            }
            else
            {
                // Logs the raw argument, braces included, so the entry shows exactly what the
                // caller passed.
                Kernel.LogService.LogDebug($"Missing Mac sendkey for {keys}");
            }
        }
    }
}

using System.Collections.Generic;
using CoreGraphics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Presses keys on the Mac keyboard by posting key events to the HID event tap.
    /// </summary>
    public class KeyboardSimulator
    {
        // macOS virtual key codes (kVK_*) of the keys; Insert is the Help key of Mac keyboards.
        private static readonly Dictionary<VirtualKeyCode, ushort> MacKeyCodes = new Dictionary<VirtualKeyCode, ushort>
        {
            { VirtualKeyCode.BACK, 0x33 }, { VirtualKeyCode.TAB, 0x30 }, { VirtualKeyCode.RETURN, 0x24 },
            { VirtualKeyCode.CAPITAL, 0x39 }, { VirtualKeyCode.ESCAPE, 0x35 }, { VirtualKeyCode.END, 0x77 },
            { VirtualKeyCode.HOME, 0x73 }, { VirtualKeyCode.LEFT, 0x7B }, { VirtualKeyCode.UP, 0x7E },
            { VirtualKeyCode.RIGHT, 0x7C }, { VirtualKeyCode.DOWN, 0x7D }, { VirtualKeyCode.INSERT, 0x72 },
            { VirtualKeyCode.DELETE, 0x75 }, { VirtualKeyCode.MULTIPLY, 0x43 }, { VirtualKeyCode.ADD, 0x45 },
            { VirtualKeyCode.SUBTRACT, 0x4E }, { VirtualKeyCode.DIVIDE, 0x4B }, { VirtualKeyCode.F1, 0x7A },
            { VirtualKeyCode.F2, 0x78 }, { VirtualKeyCode.F3, 0x63 }, { VirtualKeyCode.F4, 0x76 },
            { VirtualKeyCode.F5, 0x60 }, { VirtualKeyCode.F6, 0x61 }, { VirtualKeyCode.F7, 0x62 },
            { VirtualKeyCode.F8, 0x64 }, { VirtualKeyCode.F9, 0x65 }, { VirtualKeyCode.F10, 0x6D },
            { VirtualKeyCode.F11, 0x67 }, { VirtualKeyCode.F12, 0x6F }, { VirtualKeyCode.F13, 0x69 },
            { VirtualKeyCode.F14, 0x6B }, { VirtualKeyCode.F15, 0x71 }, { VirtualKeyCode.F16, 0x6A },
        };

        /// <summary>
        /// Posts the key-down event of the key.
        /// </summary>
        public void KeyDown(VirtualKeyCode keyCode)
        {
            ushort macKeyCode = MacKeyCodes[keyCode];
            CGEvent.Post(new CGEvent(null, macKeyCode, true), CGEventTapLocation.HID);
        }

        /// <summary>
        /// Posts the key-up event of the key.
        /// </summary>
        public void KeyUp(VirtualKeyCode keyCode)
        {
            CGEvent.Post(new CGEvent(null, MacKeyCodes[keyCode], false), CGEventTapLocation.HID);
        }
    }
}

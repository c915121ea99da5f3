// A small replacement for the InputSimulator library (not served by the package registry), with
// only the members AutoLoL calls.

using System.Collections.Generic;
using WindowsInput.Native;

namespace WindowsInput
{
    /// <summary>
    /// Sends keyboard input to the window that has the focus, through user32 SendInput.
    /// </summary>
    public class KeyboardSimulator
    {
        public void KeyDown(VirtualKeyCode keyCode)
        {
            NativeMethods.Send(new[] { NativeMethods.Key((ushort)keyCode, 0, 0) });
        }

        public void KeyUp(VirtualKeyCode keyCode)
        {
            NativeMethods.Send(new[] { NativeMethods.Key((ushort)keyCode, 0, NativeMethods.KEYEVENTF_KEYUP) });
        }

        /// <summary>
        /// Presses and releases the key.
        /// </summary>
        public void KeyPress(VirtualKeyCode keyCode)
        {
            NativeMethods.Send(new[]
            {
                NativeMethods.Key((ushort)keyCode, 0, 0),
                NativeMethods.Key((ushort)keyCode, 0, NativeMethods.KEYEVENTF_KEYUP)
            });
        }

        /// <summary>
        /// Types the text as Unicode characters (KEYEVENTF_UNICODE), so it does not depend on the
        /// keyboard layout.
        /// </summary>
        public void TextEntry(string text)
        {
            var inputs = new List<NativeMethods.INPUT>();

            foreach (var c in text)
            {
                inputs.Add(NativeMethods.Key(0, c, NativeMethods.KEYEVENTF_UNICODE));
                inputs.Add(NativeMethods.Key(0, c, NativeMethods.KEYEVENTF_UNICODE | NativeMethods.KEYEVENTF_KEYUP));
            }

            NativeMethods.Send(inputs.ToArray());
        }
    }
}

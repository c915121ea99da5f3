// A small replacement for the InputSimulator library (not served by the package registry), with
// only the members AutoLoL calls.

using WindowsInput.Native;

namespace WindowsInput
{
    /// <summary>
    /// Sends mouse input at the current cursor position, through user32 SendInput.
    /// </summary>
    public class MouseSimulator
    {
        public void LeftButtonClick()
        {
            NativeMethods.Send(new[]
            {
                NativeMethods.Mouse(NativeMethods.MOUSEEVENTF_LEFTDOWN),
                NativeMethods.Mouse(NativeMethods.MOUSEEVENTF_LEFTUP)
            });
        }
    }
}

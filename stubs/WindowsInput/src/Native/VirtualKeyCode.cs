// A small replacement for the InputSimulator library (not served by the package registry), with
// only the members AutoLoL calls.

namespace WindowsInput.Native
{
    /// <summary>
    /// The Win32 virtual-key codes of the keys AutoLoL presses.
    /// </summary>
    public enum VirtualKeyCode
    {
        TAB = 0x09,
        RETURN = 0x0D,
        CONTROL = 0x11,
        DELETE = 0x2E,
        VK_A = 0x41,
    }
}

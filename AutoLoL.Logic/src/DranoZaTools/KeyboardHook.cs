using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace AutoLoL.Logic.DranoZaTools
{
    /// <summary>
    /// A global low-level keyboard hook: reports every key pressed and released in any program.
    /// The hook needs a message loop on the thread that installs it, so Install is called on the
    /// UI thread; the events are raised on that thread too.
    /// </summary>
    public class KeyboardHook
    {
        public delegate void KeyboardHookCallback(VKeys key);

        public event KeyboardHookCallback KeyDown;
        public event KeyboardHookCallback KeyUp;

        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;

        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Kept in a field, so the delegate the system calls is not collected while the hook is
        /// installed.
        /// </summary>
        private readonly LowLevelKeyboardProc _hookProc;
        private IntPtr _hookId = IntPtr.Zero;
        private SynchronizationContext _context;

        public KeyboardHook()
        {
            _hookProc = HookProc;
        }

        /// <summary>
        /// Does nothing when the hook is already installed, so each key is reported once.
        /// </summary>
        public void Install()
        {
            if (_hookId != IntPtr.Zero)
            {
                return;
            }

            _context = SynchronizationContext.Current;
            _hookId = SetWindowsHookEx(WH_KEYBOARD_LL, _hookProc, GetModuleHandle(null), 0);
        }

        public void Uninstall()
        {
            if (_hookId != IntPtr.Zero)
            {
                UnhookWindowsHookEx(_hookId);
                _hookId = IntPtr.Zero;
            }
        }

        /// <summary>
        /// The events are posted to the installing thread and run after this returns: the system
        /// waits for the hook on every key, and a handler may take long (AutoChat types a whole
        /// message in one), which would hold up all keyboard input and get the hook removed.
        /// </summary>
        private IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                // vkCode is the first field of the KBDLLHOOKSTRUCT that lParam points to.
                var key = (VKeys)Marshal.ReadInt32(lParam);
                int message = wParam.ToInt32();

                if (message == WM_KEYDOWN || message == WM_SYSKEYDOWN)
                {
                    _context.Post(state => OnKeyDown(key), null);
                }
                else if (message == WM_KEYUP || message == WM_SYSKEYUP)
                {
                    _context.Post(state => OnKeyUp(key), null);
                }
            }

            return CallNextHookEx(_hookId, nCode, wParam, lParam);
        }

        private void OnKeyDown(VKeys key)
        {
            if (KeyDown != null)
            {
                KeyDown(key);
            }
        }

        private void OnKeyUp(VKeys key)
        {
            if (KeyUp != null)
            {
                KeyUp(key);
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        /// <summary>
        /// Win32 virtual-key codes, so (int)key equals the System.Windows.Forms.Keys value of the
        /// same key. The hook reports the left and right modifier keys (LSHIFT, RCONTROL ...).
        /// </summary>
        public enum VKeys
        {
            BACK = 0x08,
            TAB = 0x09,
            RETURN = 0x0D,
            SHIFT = 0x10,
            CONTROL = 0x11,
            MENU = 0x12,
            CAPITAL = 0x14,
            ESCAPE = 0x1B,
            SPACE = 0x20,
            PRIOR = 0x21,
            NEXT = 0x22,
            END = 0x23,
            HOME = 0x24,
            LEFT = 0x25,
            UP = 0x26,
            RIGHT = 0x27,
            DOWN = 0x28,
            SNAPSHOT = 0x2C,
            INSERT = 0x2D,
            DELETE = 0x2E,
            KEY_1 = 0x31,
            KEY_2 = 0x32,
            KEY_3 = 0x33,
            KEY_4 = 0x34,
            KEY_5 = 0x35,
            KEY_6 = 0x36,
            KEY_A = 0x41,
            KEY_E = 0x45,
            KEY_Q = 0x51,
            KEY_R = 0x52,
            KEY_T = 0x54,
            KEY_W = 0x57,
            KEY_Y = 0x59,
            KEY_Z = 0x5A,
            LWIN = 0x5B,
            RWIN = 0x5C,
            NUMPAD1 = 0x61,
            NUMPAD2 = 0x62,
            NUMPAD3 = 0x63,
            NUMPAD4 = 0x64,
            NUMPAD5 = 0x65,
            NUMPAD6 = 0x66,
            NUMLOCK = 0x90,
            LSHIFT = 0xA0,
            RSHIFT = 0xA1,
            LCONTROL = 0xA2,
            RCONTROL = 0xA3,
            LMENU = 0xA4,
            RMENU = 0xA5,
        }
    }
}

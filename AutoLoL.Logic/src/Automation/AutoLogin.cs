using System;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Drawing;
using AutoLoL.Logic.Windows;
using WindowsInput;
using WindowsInput.Native;
using AutoLoL.Logic.Utils;

namespace AutoLoL.Logic.Automation
{
    /// <summary>
    /// Fills in the client's login form by simulating mouse and keyboard input.
    /// </summary>
    public class AutoLogin
    {
        /// <summary>
        /// Returns false when the client window is not in front or the login form is not open, and
        /// also on any exception.
        /// </summary>
        public static bool Login(bool setFocus = false)
        {
            try
            {
                using (var window = new ClientWindow())
                {
                    if (!window.IsForegroundWindow)
                    {
                        return false;
                    }

                    if (!window.IsLoginWindowOpen())
                    {
                        return false;
                    }   

                    // Wait for it because it may be still opening.
                    Thread.Sleep(100);

                    // Block the input.
                    Win32.BlockInput(true);

                    // Setup the simulators.
                    var kSim = new KeyboardSimulator();
                    var mSim = new MouseSimulator();

                    // With Caps Lock on, typed letters would come out in the opposite case, so the
                    // case of the credentials is flipped before typing to cancel that out.
                    bool caps = (Win32.GetKeyState(Win32.VirtualKeyStates.VK_CAPITAL) == 1);

                    Point p;
                    // Remember the cursor position so it can be put back afterwards.
                    Win32.GetCursorPos(out p);

                    // Then we'll focus the username box and type the name in it.
                    var location = PointLocator.GetUsernameBox(window, true);
                    // The click moves focus into the username box before any keys are sent.
                    Win32.SetCursorPos(location.X, location.Y);

                    Thread.Sleep(50);
                    mSim.LeftButtonClick();

                    Thread.Sleep(50);

                    // Select all the text that is in the textbox and delete it.
                    kSim.KeyDown(VirtualKeyCode.CONTROL);
                    // Ctrl+A then Delete clears a name that may already be in the box, so the
                    // typed name is not appended to it.
                    kSim.KeyPress(VirtualKeyCode.VK_A);
                    kSim.KeyUp(VirtualKeyCode.CONTROL);
                    kSim.KeyPress(VirtualKeyCode.DELETE);

                    // Write the username.
                    var username = UserSettings.Instance.LolUsername;
                    if (caps) username = ReverseCase(username);
                    kSim.TextEntry(username);

                    // Switch to the next field.
                    kSim.KeyPress(VirtualKeyCode.TAB);

                    // Write the password.
                    var password = Encryption.Unprotect(UserSettings.Instance.LolPasswordEncrypted);
                    if (caps) password = ReverseCase(password);
                    kSim.TextEntry(password);
                    
                    kSim.KeyPress(VirtualKeyCode.RETURN);
                    Win32.SetCursorPos(p.X, p.Y);

                    // Let the input through again.
                    Win32.BlockInput(false);

                    // Success.
                    return true;
                }
            }
            catch { Win32.BlockInput(false); }

            // The autologin failed.
            return false;
        }

        /// <summary>
        /// Swaps upper and lower case letters and leaves other characters as they are, e.g. "aB1"
        /// becomes "Ab1".
        /// </summary>
        private static string ReverseCase(string input)
        {
            return new string(input.Select(c => (char.IsLetter(c)) ? (char.IsUpper(c) ? char.ToLower(c) : char.ToUpper(c)) : c).ToArray());
        }
    }
}

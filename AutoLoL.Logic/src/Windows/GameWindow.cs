using System;
using AutoLoL.Logic.Automation;

namespace AutoLoL.Logic.Windows
{
    /// <summary>
    /// The in-game window, found by its title. The constructor throws when no game is running.
    /// </summary>
    public class GameWindow : IDisposable
    {
        private const string WINDOW_TITLE = "League of Legends (TM) Client";

        private readonly IntPtr _handle;

        public GameWindow()
        {
            _handle = Win32.FindWindow(null, WINDOW_TITLE);

            if (_handle == IntPtr.Zero)
            {
                throw new Exception("The game window was not found.");
            }
        }

        public bool IsForegroundWindow
        {
            get { return Win32.GetForegroundWindow() == _handle; }
        }

        /// <summary>
        /// A handle found by FindWindow needs no freeing; this is here for the callers' using
        /// blocks.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

using System;
using System.Drawing;
using AutoLoL.Logic.Automation;

namespace AutoLoL.Logic.Windows
{
    /// <summary>
    /// The game client's window (login form, profile, champion select), found by its title. The
    /// constructor throws when the client is not running.
    /// </summary>
    public class ClientWindow : IDisposable
    {
        private const string WINDOW_TITLE = "PVP.net Client";

        /// <summary>
        /// The colour of the login form's background at PointLocator.GetLoginFormPixel.
        /// </summary>
        private static readonly Color LOGIN_FORM_COLOR = Color.FromArgb(10, 20, 40);

        private readonly IntPtr _handle;

        /// <summary>
        /// The screen's device context, for reading pixels; Dispose releases it.
        /// </summary>
        private IntPtr _screenDc;

        public ClientWindow()
        {
            _handle = Win32.FindWindow(null, WINDOW_TITLE);

            if (_handle == IntPtr.Zero)
            {
                throw new Exception("The game client was not found. Start the client and try again.");
            }

            _screenDc = Win32.GetDC(IntPtr.Zero);
        }

        public bool IsForegroundWindow
        {
            get { return Win32.GetForegroundWindow() == _handle; }
        }

        /// <summary>
        /// The size of the window's client area, in pixels.
        /// </summary>
        public Size ClientSize
        {
            get
            {
                Win32.RECT rect;
                Win32.GetClientRect(_handle, out rect);
                return new Size(rect.Right - rect.Left, rect.Bottom - rect.Top);
            }
        }

        /// <summary>
        /// The screen position of the client area's top left corner.
        /// </summary>
        public Point ClientOrigin
        {
            get
            {
                var point = new Point(0, 0);
                Win32.ClientToScreen(_handle, ref point);
                return point;
            }
        }

        /// <summary>
        /// Brings the window to the front, so clicks and pixel reads reach it.
        /// </summary>
        public void SetForeground()
        {
            Win32.SetForegroundWindow(_handle);
        }

        /// <summary>
        /// The colour shown at a point given in screen coordinates.
        /// </summary>
        public Color GetPixel(Point screenPoint)
        {
            return ColorTranslator.FromWin32((int)Win32.GetPixel(_screenDc, screenPoint.X, screenPoint.Y));
        }

        /// <summary>
        /// Whether the login form is shown: one pixel of its background has the form's colour.
        /// </summary>
        public bool IsLoginWindowOpen()
        {
            return GetPixel(PointLocator.GetLoginFormPixel(this, true)).ToArgb() == LOGIN_FORM_COLOR.ToArgb();
        }

        public void Dispose()
        {
            if (_screenDc != IntPtr.Zero)
            {
                Win32.ReleaseDC(IntPtr.Zero, _screenDc);
                _screenDc = IntPtr.Zero;
            }
        }
    }
}

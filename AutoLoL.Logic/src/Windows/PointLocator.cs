using System;
using System.Drawing;
using AutoLoL.Shared;

namespace AutoLoL.Logic.Windows
{
    /// <summary>
    /// The points of the client's controls. They are given for a client area of
    /// Constants.BASE_CLIENT_WIDTH x BASE_CLIENT_HEIGHT and scaled to the client's size; with
    /// screen true they are screen coordinates, otherwise coordinates in the client area.
    /// </summary>
    public static class PointLocator
    {
        // The login form.
        private const double USERNAME_BOX_X = 1040.0;
        private const double USERNAME_BOX_Y = 300.0;
        private const double LOGIN_FORM_PIXEL_X = 960.0;
        private const double LOGIN_FORM_PIXEL_Y = 180.0;

        // The top left corner of the mastery page in each screen.
        private const double CHAMPION_INFOBOX_PAGE_X = 170.0;
        private const double CHAMPION_INFOBOX_PAGE_Y = 110.0;
        private const double CHAMP_SELECT_PAGE_X = 70.0;
        private const double CHAMP_SELECT_PAGE_Y = 90.0;
        private const double USER_PROFILE_PAGE_X = 120.0;
        private const double USER_PROFILE_PAGE_Y = 150.0;

        // Within the mastery page, from its top left corner: the centre of the first tree's
        // mastery at row 0, column 0, the distances between trees, columns and rows, the return
        // button and the pixel that tells the page is shown.
        private const double FIRST_MASTERY_X = 70.0;
        private const double FIRST_MASTERY_Y = 60.0;
        private const double TREE_WIDTH = 320.0;
        private const double COLUMN_WIDTH = 62.0;
        private const double ROW_HEIGHT = 62.0;
        private const double RETURN_BUTTON_X = 900.0;
        private const double RETURN_BUTTON_Y = 560.0;
        private const double PAGE_PIXEL_X = 12.0;
        private const double PAGE_PIXEL_Y = 12.0;

        public static Point GetUsernameBox(ClientWindow window, bool screen)
        {
            return Locate(window, USERNAME_BOX_X, USERNAME_BOX_Y, screen);
        }

        /// <summary>
        /// A pixel of the login form's background, read by ClientWindow.IsLoginWindowOpen.
        /// </summary>
        public static Point GetLoginFormPixel(ClientWindow window, bool screen)
        {
            return Locate(window, LOGIN_FORM_PIXEL_X, LOGIN_FORM_PIXEL_Y, screen);
        }

        /// <summary>
        /// The centre of a mastery's icon; treeIndex, row and column start at 0.
        /// </summary>
        public static Point GetMastery(ClientWindow window, MASTERY_WINDOWS masteryWindow, int treeIndex, int row, int column, bool screen)
        {
            double pageX, pageY;
            GetPageOrigin(masteryWindow, out pageX, out pageY);

            return Locate(window,
                pageX + FIRST_MASTERY_X + treeIndex * TREE_WIDTH + column * COLUMN_WIDTH,
                pageY + FIRST_MASTERY_Y + row * ROW_HEIGHT,
                screen);
        }

        /// <summary>
        /// The button that leaves the mastery page.
        /// </summary>
        public static Point GetReturnButton(ClientWindow window, MASTERY_WINDOWS masteryWindow, bool screen)
        {
            double pageX, pageY;
            GetPageOrigin(masteryWindow, out pageX, out pageY);

            return Locate(window, pageX + RETURN_BUTTON_X, pageY + RETURN_BUTTON_Y, screen);
        }

        /// <summary>
        /// A pixel of the mastery page's frame, read by AutoClicker to tell the page is shown.
        /// </summary>
        public static Point GetMasteryPagePixel(ClientWindow window, MASTERY_WINDOWS masteryWindow, bool screen)
        {
            double pageX, pageY;
            GetPageOrigin(masteryWindow, out pageX, out pageY);

            return Locate(window, pageX + PAGE_PIXEL_X, pageY + PAGE_PIXEL_Y, screen);
        }

        private static void GetPageOrigin(MASTERY_WINDOWS masteryWindow, out double x, out double y)
        {
            switch (masteryWindow)
            {
                case MASTERY_WINDOWS.CHAMP_SELECT:
                    x = CHAMP_SELECT_PAGE_X;
                    y = CHAMP_SELECT_PAGE_Y;
                    break;
                case MASTERY_WINDOWS.USER_PROFILE:
                    x = USER_PROFILE_PAGE_X;
                    y = USER_PROFILE_PAGE_Y;
                    break;
                default:
                    x = CHAMPION_INFOBOX_PAGE_X;
                    y = CHAMPION_INFOBOX_PAGE_Y;
                    break;
            }
        }

        /// <summary>
        /// Scales a point given at the base size to the client's size, and moves it by the client
        /// area's screen origin when screen is true.
        /// </summary>
        private static Point Locate(ClientWindow window, double x, double y, bool screen)
        {
            var size = window.ClientSize;
            var point = new Point(
                (int)Math.Round(x * size.Width / Constants.BASE_CLIENT_WIDTH),
                (int)Math.Round(y * size.Height / Constants.BASE_CLIENT_HEIGHT));

            if (screen)
            {
                var origin = window.ClientOrigin;
                point.Offset(origin.X, origin.Y);
            }

            return point;
        }
    }
}

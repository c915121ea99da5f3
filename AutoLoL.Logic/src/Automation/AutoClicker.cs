using System.Drawing;
using System.Threading;
using AutoLoL.Entities;
using AutoLoL.Logic.Exceptions;
using AutoLoL.Logic.Windows;
using WindowsInput;

namespace AutoLoL.Logic.Automation
{
    /// <summary>
    /// Clicks a mastery build into the mastery page the client shows.
    /// </summary>
    public class AutoClicker
    {
        /// <summary>
        /// The colour of the mastery page's frame at PointLocator.GetMasteryPagePixel.
        /// </summary>
        private static readonly Color MASTERY_PAGE_COLOR = Color.FromArgb(30, 25, 15);

        /// <summary>
        /// Throws an Exception when the client is not running and a MasteriesNotDetectedException
        /// when the page is not shown in the given screen. Otherwise clicks every mastery as many
        /// times as its rank, trees in order and masteries by row, so the points of the earlier
        /// rows and the prerequisites are in before a mastery needs them; then clicks the return
        /// button unless the user returns by hand. The user's input is blocked meanwhile.
        /// </summary>
        public static void Click(MasteryBuild masteryBuild, MASTERY_WINDOWS masteryWindow, bool isManualReturnEnabled)
        {
            using (var window = new ClientWindow())
            {
                // The client comes to the front, so the pixel read and the clicks reach it.
                window.SetForeground();
                Thread.Sleep(200);

                var pagePixel = PointLocator.GetMasteryPagePixel(window, masteryWindow, true);
                if (window.GetPixel(pagePixel).ToArgb() != MASTERY_PAGE_COLOR.ToArgb())
                {
                    throw new MasteriesNotDetectedException();
                }

                var mSim = new MouseSimulator();

                Win32.BlockInput(true);

                try
                {
                    for (int treeIndex = 0; treeIndex < masteryBuild.MasteryTrees.Count; treeIndex++)
                    {
                        foreach (var mastery in masteryBuild.MasteryTrees[treeIndex].Masteries)
                        {
                            var location = PointLocator.GetMastery(window, masteryWindow, treeIndex, mastery.Row, mastery.Column, true);

                            for (int i = 0; i < mastery.Rank; i++)
                            {
                                ClickAt(mSim, location);
                            }
                        }
                    }

                    if (!isManualReturnEnabled)
                    {
                        ClickAt(mSim, PointLocator.GetReturnButton(window, masteryWindow, true));
                    }
                }
                finally
                {
                    Win32.BlockInput(false);
                }
            }
        }

        private static void ClickAt(MouseSimulator mSim, Point location)
        {
            Win32.SetCursorPos(location.X, location.Y);

            Thread.Sleep(50);
            mSim.LeftButtonClick();

            Thread.Sleep(50);
        }
    }
}

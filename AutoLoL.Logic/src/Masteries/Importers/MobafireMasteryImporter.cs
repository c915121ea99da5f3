namespace AutoLoL.Logic.Masteries.Importers
{
    /// <summary>
    /// A build page on mobafire.com: its mastery calculator link carries the build string.
    /// </summary>
    public class MobafireMasteryImporter : PageMasteryImporter
    {
        public MobafireMasteryImporter()
            : base("mobafire.com", @"mastery-calculator\?m=(\d+)", "Mobafire")
        {
        }
    }
}

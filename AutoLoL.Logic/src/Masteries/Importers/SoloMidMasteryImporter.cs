namespace AutoLoL.Logic.Masteries.Importers
{
    /// <summary>
    /// A build page on solomid.net: its mastery calculator link carries the build string.
    /// </summary>
    public class SoloMidMasteryImporter : PageMasteryImporter
    {
        public SoloMidMasteryImporter()
            : base("solomid.net", @"masteries/calculator\?build=(\d+)", "SoloMid")
        {
        }
    }
}

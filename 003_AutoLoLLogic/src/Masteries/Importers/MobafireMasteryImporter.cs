using System;
using System.Net;
using System.Text.RegularExpressions;

namespace AutoLoL.Logic.Masteries.Importers
{
    /// <summary>
    /// A build page on mobafire.com: its mastery calculator link carries the build string.
    /// </summary>
    public class MobafireMasteryImporter : IMasteryImporter
    {
        private static readonly Regex BUILD_LINK = new Regex(@"mastery-calculator\?m=(\d+)");

        public bool Select(string input)
        {
            Uri uri;
            return Uri.TryCreate(input, UriKind.Absolute, out uri) &&
                   (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) &&
                   (uri.Host == "mobafire.com" || uri.Host.EndsWith(".mobafire.com"));
        }

        /// <summary>
        /// Downloads the page; null when it holds no build link.
        /// </summary>
        public string Import(string input)
        {
            using (var webClient = new WebClient())
            {
                var match = BUILD_LINK.Match(webClient.DownloadString(input));
                return match.Success ? match.Groups[1].Value : null;
            }
        }

        public override string ToString()
        {
            return "Mobafire";
        }
    }
}

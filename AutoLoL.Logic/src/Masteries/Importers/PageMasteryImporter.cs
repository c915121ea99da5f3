using System;
using System.Net;
using System.Text.RegularExpressions;

namespace AutoLoL.Logic.Masteries.Importers
{
    /// <summary>
    /// A build page on one site: the page's first match of the build link gives the build string.
    /// </summary>
    public abstract class PageMasteryImporter : IMasteryImporter
    {
        private readonly string _host;
        private readonly Regex _buildLink;
        private readonly string _name;

        protected PageMasteryImporter(string host, string buildLinkPattern, string name)
        {
            _host = host;
            _buildLink = new Regex(buildLinkPattern);
            _name = name;
        }

        public bool Select(string input)
        {
            Uri uri;
            return Uri.TryCreate(input, UriKind.Absolute, out uri) &&
                   (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) &&
                   (uri.Host == _host || uri.Host.EndsWith("." + _host));
        }

        /// <summary>
        /// Downloads the page; null when it holds no build link.
        /// </summary>
        public string Import(string input)
        {
            using (var webClient = new WebClient())
            {
                var match = _buildLink.Match(webClient.DownloadString(input));
                return match.Success ? match.Groups[1].Value : null;
            }
        }

        public override string ToString()
        {
            return _name;
        }
    }
}

using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using AutoLoL.Logic.Masteries.Importers;
using Xunit;

namespace AutoLoL.Tests.Masteries
{
    public class ImporterTests
    {
        [Fact]
        public void SimpleMasteryImporter_TakesDigitsOnly()
        {
            var importer = new SimpleMasteryImporter();

            Assert.True(importer.Select("0123"));
            Assert.False(importer.Select("01a3"));
            // An empty string is refused, so a build needs at least one digit.
            Assert.False(importer.Select(""));
            Assert.Equal("0123", importer.Import("0123"));
        }

        [Theory]
        [InlineData(typeof(SoloMidMasteryImporter), "http://www.solomid.net/guide/1", "https://www.mobafire.com/guide/1")]
        [InlineData(typeof(MobafireMasteryImporter), "https://www.mobafire.com/guide/1", "http://notmobafire.com/guide/1")]
        public void Select_TakesItsOwnAddressesOnly(Type importerType, string own, string other)
        {
            var importer = (IMasteryImporter)Activator.CreateInstance(importerType);

            Assert.True(importer.Select(own));
            Assert.False(importer.Select(other));
            // A plain digit string is left to the simple importer, never taken by a site importer.
            Assert.False(importer.Select("0123"));
        }

        [Theory]
        [InlineData(typeof(SoloMidMasteryImporter), "<a href=\"/masteries/calculator?build=0123\">Masteries</a>")]
        [InlineData(typeof(MobafireMasteryImporter), "<a href=\"/mastery-calculator?m=0123\">Masteries</a>")]
        public void Import_FindsTheBuildInTheServedPage(Type importerType, string page)
        {
            var importer = (IMasteryImporter)Activator.CreateInstance(importerType);

            Assert.Equal("0123", Serve(page, importer.Import));
            // A page without a build link gives null, not an exception.
            Assert.Null(Serve("<p>No masteries here.</p>", importer.Import));
        }

        /// <summary>
        /// Serves the page once on 127.0.0.1 while the import downloads it.
        /// </summary>
        private static string Serve(string page, Func<string, string> import)
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once so
            // HttpListener can take that port.
            var portListener = new TcpListener(IPAddress.Loopback, 0);
            portListener.Start();
            var prefix = "http://127.0.0.1:" + ((IPEndPoint)portListener.LocalEndpoint).Port + "/";
            portListener.Stop();

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                // GetContext blocks until one request comes, so serving runs on another task while
                // the import downloads.
                var serving = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    var body = Encoding.UTF8.GetBytes(page);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });

                // Any path under the prefix gets the same page.
                var result = import(prefix + "guide");
                // Waits until the response is sent, so an exception on the serving task comes back
                // here.
                serving.Wait();
                return result;
            }
        }
    }
}

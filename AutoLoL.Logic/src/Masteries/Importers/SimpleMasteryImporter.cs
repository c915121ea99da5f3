using System.Linq;

namespace AutoLoL.Logic.Masteries.Importers
{
    /// <summary>
    /// A build string typed in as it is.
    /// </summary>
    public class SimpleMasteryImporter : IMasteryImporter
    {
        public bool Select(string input)
        {
            return !string.IsNullOrEmpty(input) && input.All(c => c >= '0' && c <= '9');
        }

        public string Import(string input)
        {
            return input;
        }

        public override string ToString()
        {
            return "Build string";
        }
    }
}

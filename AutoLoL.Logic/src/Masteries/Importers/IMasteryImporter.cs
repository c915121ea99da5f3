namespace AutoLoL.Logic.Masteries.Importers
{
    /// <summary>
    /// A source of build strings; ToString gives the name shown in the import dialog.
    /// </summary>
    public interface IMasteryImporter
    {
        /// <summary>
        /// Whether the input looks like it comes from this source.
        /// </summary>
        bool Select(string input);

        /// <summary>
        /// The build string the input holds, or null.
        /// </summary>
        string Import(string input);
    }
}

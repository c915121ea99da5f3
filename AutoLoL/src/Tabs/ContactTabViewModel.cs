namespace AutoLoL.Tabs
{
    /// <summary>
    /// The data context of ContactTab; its view binds to nothing yet.
    /// </summary>
    public class ContactTabViewModel
    {
    }
}

namespace AutoLoL.Logic.Windows
{
    /// <summary>
    /// The client screens that show a mastery page the auto clicker can fill in.
    /// </summary>
    public enum MASTERY_WINDOWS
    {
        CHAMPION_INFOBOX,
        CHAMP_SELECT,
        USER_PROFILE,
    }
}

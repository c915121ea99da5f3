using System;

namespace AutoLoL.Logic.Exceptions
{
    /// <summary>
    /// Thrown when the client does not show a mastery page where the chosen screen has it.
    /// </summary>
    public class MasteriesNotDetectedException : Exception
    {
        public MasteriesNotDetectedException()
            : base("The mastery page was not found in the client.")
        {
        }
    }
}

using System;

namespace AutoLoL
{
    /// <summary>
    /// One entry of the updates list.
    /// </summary>
    public class Update
    {
        public Version Version { get; set; }
        public string Url { get; set; }
    }
}

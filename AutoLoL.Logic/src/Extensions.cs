/*
 * Turns forward slashes into backslashes, for example turning a/b into a\b.
 */
using System;

namespace AutoLoL.Logic
{
    public static class Extensions
    {
        public static string ReplaceForwardWithBackwardSlash(this string source)
        {
            return source.Replace('/', '\\');
        }
    }
}

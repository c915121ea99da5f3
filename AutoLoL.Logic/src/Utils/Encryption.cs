using System;
using System.Security.Cryptography;
using System.Text;

namespace AutoLoL.Logic.Utils
{
    /// <summary>
    /// Protects text for the current Windows user (DPAPI) and keeps it as Base64.
    /// </summary>
    public static class Encryption
    {
        public static string Protect(string text)
        {
            var data = ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        public static string Unprotect(string protectedText)
        {
            var data = ProtectedData.Unprotect(Convert.FromBase64String(protectedText), null, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(data);
        }
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

namespace MobosPC.Common
{
    /// <summary>
    /// Encrypts values of the settings file with ProtectedData. An encrypted value carries the
    /// "[cryptData]" prefix; a value without it is taken as plain text.
    /// </summary>
    public class SettingsProtector
    {
        private const string Prefix = "[cryptData]";

        public string EncrpytString(string value)
        {
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.LocalMachine);
            return Prefix + Convert.ToBase64String(data);
        }

        public string DecryptString(string value)
        {
            if (!value.StartsWith(Prefix))
                return value;
            byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(value.Substring(Prefix.Length)), null, DataProtectionScope.LocalMachine);
            return Encoding.UTF8.GetString(data);
        }
    }
}

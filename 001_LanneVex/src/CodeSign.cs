// SCAFFOLD: placeholder so the app compiles; replaced by its issue's real code.
using System;
using System.Security.Cryptography.X509Certificates;

namespace LanneVex
{
    public static class CodeSign
    {
        public static X509Certificate2Collection FindInStores(X509Store[] stores, X509FindType findType, object findValue, bool validOnly) { throw new NotImplementedException(); }
        public static bool Sign(string file, string pfxPath, string password, string tsaUrl, out string error) { throw new NotImplementedException(); }
        public static bool Sign(string file, string thumbprint, string tsaUrl, out string error) { throw new NotImplementedException(); }
    }
}

// SCAFFOLD: placeholder so the app compiles; replaced by its issue's real code.
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace LanneVex
{
    public class CertType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public static class CertConverter
    {
        public static string PfxPassword { get; set; }
        public static bool IsCorrectPass { get; set; }
        public static List<CertType> GetSupportedFormats(string file, out bool isImport) { throw new NotImplementedException(); }
        public static void ConvertCertificate(string source, string destination, int id) { throw new NotImplementedException(); }
        public static string ToPEM(X509Certificate2 cert) { throw new NotImplementedException(); }
    }
}

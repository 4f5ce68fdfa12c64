// SCAFFOLD: placeholder so the app compiles; replaced by its issue's real code.
using System;
using System.Security.Cryptography.X509Certificates;

namespace LanneVex
{
    public static class Wizard
    {
        public static void InvokeExportWizard(X509Certificate2 cert) { throw new NotImplementedException(); }
        public static bool InvokeImportWizard(string file) { throw new NotImplementedException(); }
    }
}

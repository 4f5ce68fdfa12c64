using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace LanneVex
{
    /// <summary>
    /// Authenticode signing of a file, with an RFC 3161 timestamp when a timestamp server address
    /// is given. osslsigncode does the signing, as no Windows signing API is at hand.
    /// </summary>
    public static class CodeSign
    {
        public static X509Certificate2Collection FindInStores(X509Store[] stores, X509FindType findType, object findValue, bool validOnly)
        {
            var found = new X509Certificate2Collection();
            foreach (X509Store store in stores)
            {
                store.Open(OpenFlags.ReadOnly);
                found.AddRange(store.Certificates.Find(findType, findValue, validOnly));
                store.Close();
            }
            return found;
        }

        /// <summary>
        /// Signs the file in place with the certificate and key of a PFX file. An empty tsaUrl
        /// adds no timestamp. On failure error holds osslsigncode's report.
        /// </summary>
        public static bool Sign(string file, string pfxPath, string password, string tsaUrl, out string error)
        {
            // osslsigncode writes a new file and will not overwrite one.
            string signedFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                // The password goes through stdin, not the command line.
                string args = string.Format("sign -pkcs12 \"{0}\" -readpass /dev/stdin -h sha256 -in \"{1}\" -out \"{2}\"", pfxPath, file, signedFile);
                if (!string.IsNullOrEmpty(tsaUrl))
                    args += string.Format(" -ts \"{0}\"", tsaUrl);

                var info = new ProcessStartInfo("osslsigncode", args)
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                using (Process process = Process.Start(info))
                {
                    process.StandardInput.Write(password);
                    process.StandardInput.Close();
                    string output = process.StandardOutput.ReadToEnd();
                    error = process.StandardError.ReadToEnd().Trim();
                    process.WaitForExit();

                    if (process.ExitCode != 0)
                    {
                        if (string.IsNullOrEmpty(error))
                            error = output.Trim();
                        return false;
                    }
                }

                File.Copy(signedFile, file, true);
                error = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
            finally
            {
                File.Delete(signedFile);
            }
        }

        /// <summary>
        /// Signs with a certificate of the user's or the machine's personal store: its certificate
        /// and key go to a temporary PFX for osslsigncode, removed afterwards.
        /// </summary>
        public static bool Sign(string file, string thumbprint, string tsaUrl, out string error)
        {
            X509Store[] stores = new X509Store[] {
                new X509Store(StoreName.My, StoreLocation.CurrentUser),
                new X509Store(StoreName.My, StoreLocation.LocalMachine)
            };
            X509Certificate2Collection found = FindInStores(stores, X509FindType.FindByThumbprint, thumbprint, false);
            if (found.Count == 0)
            {
                error = "The certificate was not found in the store";
                return false;
            }

            string pfxPath = Path.GetTempFileName();
            string password = Guid.NewGuid().ToString("N");
            try
            {
                File.WriteAllBytes(pfxPath, found[0].Export(X509ContentType.Pkcs12, password));
                return Sign(file, pfxPath, password, tsaUrl, out error);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
            finally
            {
                File.Delete(pfxPath);
            }
        }
    }
}

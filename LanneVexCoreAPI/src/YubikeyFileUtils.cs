/*
 * Keeps two JSON files: the thumbprints of certificates found on a YubiKey device, in the
 * AppDomain base directory, and the issued YubiKey certificate records the agent adds per order,
 * in the folder of the assembly holding this class. Each method catches its own exceptions, logs
 * them and returns false or null instead of throwing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace LanneVex.Core
{
    #region Settings
    public class YubikeyFileUtils
    {

        private const string YUBIKEY_FILE_NAME = "YubikeyIssuedCert.txt";
        private const string YUBIKEY_DEVICE_FILE_NAME = "YubikeyDeviceCerts.txt";

        /// <summary>
        /// Keeps the thumbprints of the certificates found on the YubiKey device, so that the
        /// store listing can leave them to the device's own group.
        /// </summary>
        public static Boolean SaveCerts(List<X509Certificate2> certs)
        {
            try
            {
                // Only the thumbprints are written, replacing any earlier list; BaseDirectory ends
                // with a separator, so plain concatenation forms the path.
                File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + YUBIKEY_DEVICE_FILE_NAME, JsonConvert.SerializeObject(certs.Select(c => c.Thumbprint)));
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return false;
        }

        public static bool IsCertFromYubikeyDevice(X509Certificate2 cert)
        {
            try
            {
                var file = AppDomain.CurrentDomain.BaseDirectory + YUBIKEY_DEVICE_FILE_NAME;
                // Exact, case-sensitive string match against the saved thumbprints, both taken
                // from X509Certificate2.Thumbprint; a missing file gives false.
                return File.Exists(file) && JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(file)).Contains(cert.Thumbprint);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return false;
        }

        public static Boolean SaveCerts(List<YubikeyCert> certs)
        {
            try
            {
                    // A null or empty list writes nothing yet still returns true, leaving the
                    // previous file as it was.
                    if (certs != null && certs.Count > 0)
                    {
                        var folder = Path.GetDirectoryName(typeof(YubikeyFileUtils).Assembly.Location) + Path.DirectorySeparatorChar;
                        File.WriteAllText(folder + YUBIKEY_FILE_NAME, JsonConvert.SerializeObject(certs));
                    }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return false;
        }

        public static List<YubikeyCert> LoadCerts()
        {
            try
            {
                        var folder = Path.GetDirectoryName(typeof(YubikeyFileUtils).Assembly.Location) + Path.DirectorySeparatorChar;
                        var file = folder + YUBIKEY_FILE_NAME;
                        // A missing file and a read or parse failure both give null; the agent
                        // substitutes an empty list.
                        if (File.Exists(file))
                            return JsonConvert.DeserializeObject<List<YubikeyCert>>(File.ReadAllText(file));
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return null;
        }

    }

    [Serializable]
    public class YubikeyCert
    {
        /// <summary>
        /// The order ref; the agent uses it as the key when replacing an entry.
        /// </summary>
        public string OderId { get; set; }
        public string Pkcs7 { get; set; }
        public string Thumbprint { get; set; }
        public string ValidTo { get; set; }
        public string ValidFrom { get; set; }
        public string CertType { get; set; }
        public Boolean IsInstalled { get; set; }
        public string IssuedTo { get; set; }
        public string IssuedBy { get; set; }
    }
    #endregion
}

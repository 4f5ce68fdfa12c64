using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceProcess;

namespace LanneVexAgent
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new Service()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
    #region Settings
    public class YubikeyFileUtils
    {

        private const string YUBIKEY_FILE_NAME = "YubikeyIssuedCert.txt";
        public static Boolean SaveCerts(List<YubikeyCert> certs)
        {
            try
            {
                    if (certs != null && certs.Count > 0)
                    {
                        var folder = Assembly.GetEntryAssembly().Location;
                        folder = folder.Substring(0, folder.LastIndexOf('\\')) + '\\';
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
                        var folder = Assembly.GetEntryAssembly().Location;
                        folder = folder.Substring(0, folder.LastIndexOf('\\')) + '\\';
                        var file = folder + YUBIKEY_FILE_NAME;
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

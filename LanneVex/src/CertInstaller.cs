/*
 * Puts certificates into Windows X509 stores and removes those matching a configured issuer name.
 * FixIntermediateCertsIfNotInstalled runs twenty embedded certificates through IsCertInstalled.
 * That method checks the local machine's intermediate CA store by thumbprint and adds whatever is
 * absent. Each action is written to a shared StringBuilder log, which the user sees only on
 * request. InstallCertificate does the same check-then-add for a store the caller chooses,
 * optionally dropping the private key. Every method opens its store read-write and hands it to
 * Utils.CloseStore in a finally block, even when construction failed and the variable is still
 * null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Linq;
using LanneVex.Core;
using LanneVex.Properties;

namespace LanneVex
{
    /// <summary>
    /// Handle certificate management for this application.
    /// </summary>
    internal class CertInstaller
    {
        /// <summary>
        /// Returns true only when the thumbprint matches exactly one certificate in the local
        /// machine Intermediate Certification Authorities store. Otherwise it adds the certificate
        /// and returns false, so false means "was missing or could not be added". Example: a fresh
        /// machine gives false and one "- added" line; a second run gives true.
        /// </summary>
        private static bool IsCertInstalled(X509Certificate2 cert, StringBuilder screenLog)
        {
            X509Store store = null;
            // Read before the try so the catch can still name the certificate in its log line.
            string certName = cert.GetNameInfo(X509NameType.SimpleName, false);
            try
            {
                store = new X509Store(StoreName.CertificateAuthority, StoreLocation.LocalMachine);
                // OpenExistingOnly makes Open throw rather than create a missing store; the catch
                // then logs a failed add.
                store.Open(OpenFlags.OpenExistingOnly | OpenFlags.ReadWrite);
                X509Certificate2Collection certs = store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false);
                if (certs != null && certs.Count == 1)
                {
                    return true;
                }
                store.Add(cert);
                string consoleMessage = string.Format("- added {0}", certName);
                // Searches the whole log text, so adding the same name twice in one run writes
                // only one line.
                if (!screenLog.ToString().Contains(consoleMessage))
                {
                    screenLog.AppendLine(consoleMessage);
                }
                return false;
            }
            catch (Exception e)
            {
                string consoleMessage = string.Format("- failed to add {0}", certName);
                screenLog.AppendLine(consoleMessage);
                // GetBaseException hands the logger the innermost cause rather than any wrapping
                // exception.
                Logger.Log(e.GetBaseException(), consoleMessage);
                return false;
            }
            finally
            {
                Utils.CloseStore(store);
            }
        }

        /// <summary>
        /// Add latest intermediate certs to the Intermediate Certification Authorities store.
        /// </summary>
        public static bool FixIntermediateCertsIfNotInstalled()
        {
            // One log and one result list are shared by all twenty checks below.
            StringBuilder screenLog = new StringBuilder();
            List<bool> certStatuses = new List<bool>();
            try
            {
                screenLog.AppendLine("Store Name and Location:\r\n- Intermediate CA Store (Local Machine)");
                screenLog.AppendLine(string.Empty);
                screenLog.AppendLine("Actions performed:");

                // IsCertInstalled catches store errors itself, so one failed add does not stop the
                // rest. An exception while building a certificate from its resource is not caught
                // here and leaves the method.
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.SSL_COM_ROOT_CERTIFICATION_AUTHORITY_RSA), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.SSL_COM_RSA_SSL_SUBCA), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.CERTUM_TRUSTED_NETWORK_CA), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.AddTrustExternalCARoot), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.COMODOExtendedValidationSecureServerCA), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.EssentialSSLCA_2), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixAddTrustSSLCA), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixClientAuthenticationandEmailCA_1), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixClientAuthenticationandEmailCA_2), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixDVCA_1), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixDVCA_2), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixFreeSSLCA), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixHighAssuranceCA), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixHighAssuranceCA_2), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixObjectCA_1), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixObjectCA_2), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixPremiumEVCA), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.DormeNixPremiumEVCA_2), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.USERTrustRSAAddTrustCA), screenLog));
                certStatuses.Add(IsCertInstalled(new X509Certificate2(Resources.USERTrustRSACertificationAuthority), screenLog));

                // True only if every check found its certificate already present. Example: 19 true
                // and 1 false gives 19 != 20, so the log prompt appears.
                if (certStatuses.Count(x => x.Equals(true)) == certStatuses.Count)
                {
                    return true;
                }

                // The method returns false whether or not the user chooses to view the log.
                if (Utils.Confirm(
                    "Updated the Root Folder with the latest certificates.\r\nWould you like to display the log?") ==
                    DialogResult.Yes)
                {
                    Utils.Inform(screenLog.ToString());
                }
                return false;
            }
            finally
            {
                screenLog = null;
                certStatuses = null;
            }
        }

        /// <summary>
        /// Install certificates to the appropriate location.
        /// </summary>
        public static bool InstallCertificate(X509Certificate2 cert,
            StoreName storeName, StoreLocation storeLocation, bool installWithoutPrivateKey = false)
        {
            X509Store store = null;
            try
            {
                store = new X509Store(storeName, storeLocation);
                store.Open(OpenFlags.OpenExistingOnly | OpenFlags.ReadWrite);
                X509Certificate2Collection certs =
                    store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false);
                // Only a certificate with no thumbprint match is added; an existing one is left
                // alone and still counts as success.
                if (certs == null || certs.Count == 0)
                {
                    // A copy without the key is added; the caller's certificate keeps its key.
                    if (installWithoutPrivateKey && cert.HasPrivateKey)
                    {
                        // RawData is the encoded certificate alone, which is why the rebuilt
                        // object carries no key.
                        cert = new X509Certificate2(cert.RawData);
                    }
                    store.Add(cert);
                    // Runs only after a fresh add, with the same store location; an exception here
                    // also turns the result into false.
                    CSR.KeepKeyForMono(cert, storeLocation);
                }
                return true;
            }
            catch
            {
                // Any failure, such as a missing store under OpenExistingOnly or an access error,
                // returns false with no message.
                return false;
            }
            finally
            {
                Utils.CloseStore(store);
            }
        }

        /// <summary>
        /// Deletes all certificates created by the Fiddler Web Proxy. 
        /// The only reason you would want to do this is if you had to stop Fiddler abruptly 
        /// and aren't able to start it again to close the proxy session correctly, or if 
        /// you are no longer concerned with HTTPS traffic. The next time that you start 
        /// Fiddler, it will generate a new certificate, so most of the time this method 
        /// shouldn't be necessary.
        /// </summary>
        public static void RemoveFiddlerCerts()
        {
            X509Store store = null;
            try
            {
                store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly | OpenFlags.ReadWrite);
                X509Certificate2Collection certs =
                    store.Certificates.Find(X509FindType.FindByIssuerName, Utils.FiddlerCertificatesIssuerName, false);
                if (certs != null && certs.Count > 0)
                {
                    store.RemoveRange(certs);
                    Utils.Inform(string.Format("{0} removed {1} Fiddler SSL certificates!", AppInfo.AppName, certs.Count));
                }
                else
                {
                    Utils.Warn("No Fiddler SSL certificates were found!");
                }
            }
            catch
            {
                // Errors from open, search or removal all end here with the same warning.
                Utils.Warn("Failed to remove Fiddler SSL certificates!");
            }
            finally
            {
                Utils.CloseStore(store);
            }
        }
    }
}

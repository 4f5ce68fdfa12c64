using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.X509.Extension;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.Pkcs;
using IO = System.IO;
using Runtime = System.Runtime;
using X509Extension = System.Security.Cryptography.X509Certificates.X509Extension;

namespace LanneVex
{
    /// <summary>
    /// This class handles private keys held in the machine key store and merges
    /// issued certificates with them.
    /// </summary>
    public class CSR
    {

        private static string accessDeniedMessage;

        /// <summary>
        ///  Retrieves the private key from the machine key store.
        /// </summary>
        /// 
        private static RSACryptoServiceProvider GetKeyFromStore(string id)
        {
            try
            {
                CspParameters csp = new CspParameters();
                csp.KeyContainerName = id;
                csp.Flags = CspProviderFlags.UseMachineKeyStore;
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(csp);
                return rsa;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// This function merges the private key with the certificate, adding it to the
        /// personal store.
        /// </summary>
        public static bool MergeCertificateWithPrivateKey(X509Certificate2 certificate, SettingValue value)
        {
            if (certificate == null || value == null)
                return false;

            X509Store store = null;
            RSACryptoServiceProvider rsa = null;

            // Get the key from the machine store
            try {
                rsa = GetKeyFromStore(value.RequestId);
                if (rsa == null)
                    return false;
            }
            catch
            {
                return false;
            }

            try
            {
                // Add the pkcs111 private key stream to the certificate.
                certificate.PrivateKey = rsa;
                if (!IsCodeSigning(certificate,true)) {
                    IsSSL(certificate);
                }
                certificate.FriendlyName = certificate.GetNameInfo(X509NameType.SimpleName, false) + " (" + value.CertificateOrderRef + ")";

                // Add the certificate with the new key to the personal store.
                StoreLocation store_location = StoreLocation.LocalMachine;
                if (!IsSSL(certificate)) {
                    store_location = StoreLocation.CurrentUser;
                }
                store = new X509Store(
                    StoreName.My,
                    store_location);
                store.Open(OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly);
                store.Add(certificate);
                return true;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Access is denied"))
                    accessDeniedMessage = "Permission error: Please close this application and reopen with 'Run as Administrator'.";

                // fail.
                certificate.PrivateKey = null;
            }
            finally
            {
                if (store != null)
                    store.Close();
                rsa = null;
            }

            return false;
        }


        /// <summary>
        /// Removes the private key from the machine key store
        /// </summary>
        public static bool RemoveKeyFromStore(string id)
        {
            try
            {
                CspParameters csp = new CspParameters();
                csp.KeyContainerName = id;
                csp.Flags = CspProviderFlags.UseMachineKeyStore;
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(csp);
                rsa.PersistKeyInCsp = false; // remove key
                using (rsa)
                {
                    rsa.Clear();
                }
                return true;
            }
            catch {
                return false; 
            };
        }

        private static bool IsSSL(X509Certificate2 cert)
        {
            if (cert == null)
                return false;
            try
            {
                var info = cert.Extensions.OfType<X509Extension>()
                            .SingleOrDefault(x => x.Oid.Value.Equals(X509Extensions.ExtendedKeyUsage.Id));

                //Verify the Enhanced Key Usage
                if (info is X509EnhancedKeyUsageExtension) {
                bool isServerAuth = (info as X509EnhancedKeyUsageExtension).EnhancedKeyUsages
                        .OfType<Oid>()
                        .Any(o => o.Value.Equals(KeyPurposeID.IdKPServerAuth.Id));
                    bool isClientAuth = (info as X509EnhancedKeyUsageExtension).EnhancedKeyUsages
                        .OfType<Oid>()
                        .Any(o => o.Value.Equals(KeyPurposeID.IdKPClientAuth.Id));
                    return isServerAuth && isClientAuth;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        private static bool IsCodeSigning(X509Certificate2 cert,bool checkPrivateKey = true)
        {
            if (cert == null || (checkPrivateKey && ! cert.HasPrivateKey)) {
                return false;
            }
            try
            {
                var info = cert.Extensions.OfType<X509Extension>()
                            .SingleOrDefault(x => x.Oid.Value.Equals(X509Extensions.ExtendedKeyUsage.Id));

                //Verify the Enhanced Key Usage
                if (info != null) {
                    bool isCodeSigning = (info as X509EnhancedKeyUsageExtension).EnhancedKeyUsages
                        .OfType<Oid>()
                        .Any(o => o.Value.Equals(KeyPurposeID.IdKPCodeSigning.Id));
                    return isCodeSigning;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        // SCAFFOLD (issue 4): the app's members, to be written.
        public static OutputCSR CreateCSR(InputCSR input, bool codeSigning) { throw new NotImplementedException(); }
        public static bool IsValidCSR(string pemOrPath) { throw new NotImplementedException(); }
        public static DecodedCSR DecodeCSR(string csr) { throw new NotImplementedException(); }
        public static DecodedCSR ParseCSRInfo(CertificationRequestInfo info) { throw new NotImplementedException(); }
        public static int GetKeySize(AsymmetricCipherKeyPair keyPair) { throw new NotImplementedException(); }
        public static AsymmetricCipherKeyPair LoadKeyPairFromFileOrString(string keyOrPath) { throw new NotImplementedException(); }
        public static AsymmetricCipherKeyPair GenerateKeyPair(int keySize) { throw new NotImplementedException(); }
        public static bool ExportPrivateKeyFromCSR(string requestId, string path) { throw new NotImplementedException(); }
        public static bool CompleteCSR(string path) { throw new NotImplementedException(); }
    }
}

using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;

namespace LanneVex
{
    /// <summary>
    /// The private key of a certificate in LocalMachine\My as Mono keeps it. Mono's X509Store hands
    /// out its certificates without their keys and drops the key of a certificate it is given; Mono
    /// keeps a store certificate's key in the machine key store under the hex of the hash (the
    /// certificate's signature hash) of its to-be-signed part, where certmgr -importKey puts it. On
    /// Windows the store keeps the key with the certificate and X509Certificate2.PrivateKey holds it.
    /// </summary>
    public static class StoreKey
    {
        private static CspParameters Parameters(X509Certificate2 certificate, CspProviderFlags flags)
        {
            Org.BouncyCastle.X509.X509Certificate bcCertificate = DotNetUtilities.FromX509Certificate(certificate);
            string digest = bcCertificate.SigAlgName.Substring(0, bcCertificate.SigAlgName.IndexOf("with"));

            CspParameters parameters = new CspParameters();
            parameters.KeyContainerName = Hex.ToHexString(DigestUtilities.CalculateDigest(digest, bcCertificate.GetTbsCertificate())).ToUpper();
            parameters.Flags = CspProviderFlags.UseMachineKeyStore | flags;
            return parameters;
        }

        /// <summary>
        /// The key kept for the certificate; throws a CryptographicException when there is none.
        /// </summary>
        public static RSACryptoServiceProvider Load(X509Certificate2 certificate)
        {
            return new RSACryptoServiceProvider(Parameters(certificate, CspProviderFlags.UseExistingKey));
        }

        /// <summary>
        /// Keeps the key for the certificate under Mono (nothing to do on Windows).
        /// </summary>
        public static void Keep(X509Certificate2 certificate, RSA key)
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                RSACryptoServiceProvider kept = new RSACryptoServiceProvider(Parameters(certificate, CspProviderFlags.NoFlags));
                kept.ImportParameters(key.ExportParameters(true));
                kept.PersistKeyInCsp = true;
            }
        }
    }
}

/*
 * Converts RSA keys from three sources into .NET RSAParameters: a BouncyCastle key pair, an X.509
 * certificate, and a PEM certificate request supplied either as a file path or as the PEM text
 * itself. Each overload catches every exception and returns a default RSAParameters, whose fields
 * are null, so callers cannot tell why a conversion failed.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Org.BouncyCastle.Crypto.Prng;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Pkcs;
using System.Windows.Forms;

namespace LanneVex
{
    class CertMatcher
    {
        public static RSAParameters ToRSAParameters(AsymmetricCipherKeyPair ackp)
        {
            try
            {
                // If the private key is not a CRT key, the cast yields null, the conversion
                // throws, and the empty default is returned.
                return Org.BouncyCastle.Security.DotNetUtilities.ToRSAParameters(ackp.Private as RsaPrivateCrtKeyParameters);
            }
            catch
            {

            }

            return new RSAParameters();
        }

        public static RSAParameters ToRSAParameters(X509Certificate2 cert)
        {
            try
            {
                // Exports only the public part, the modulus and exponent. A key that is not an
                // RSACryptoServiceProvider becomes null here, and the resulting exception is
                // swallowed.
                return (cert.PublicKey.Key as RSACryptoServiceProvider).ExportParameters(false);
            }
            catch
            {

            }

            return new RSAParameters();
        }

        public static RSAParameters ToRSAParameters(string csrFileNameOrString)
        {
            TextReader textReader = null;
            object obj = null;

            try
            {
                // A string that names no existing file, including a mistyped path, is parsed as
                // PEM text instead and then fails.
                if (File.Exists(csrFileNameOrString))
                {
                    textReader = File.OpenText(csrFileNameOrString);
                }
                else
                {
                    textReader = new StringReader(csrFileNameOrString);
                }

                using (TextReader tr = textReader)
                {
                    obj = new PemReader(tr).ReadObject();
                }

                if (obj == null)
                {
                    // Empty or non-PEM input reads as null, and throwing here routes it to the
                    // default return.
                    throw new Exception();
                }

                // An object that is not a PKCS#10 request casts to null and fails. Only the
                // request's public key is returned.
                return Org.BouncyCastle.Security.DotNetUtilities.ToRSAParameters(PublicKeyFactory.CreateKey(
                    ((obj as Org.BouncyCastle.Pkcs.Pkcs10CertificationRequest).GetCertificationRequestInfo().SubjectPublicKeyInfo)) as RsaKeyParameters);
            }
            catch
            {

            }
            finally
            {
                if (textReader != null)
                {
                    textReader.Close();
                    textReader = null;
                }

                if (obj != null)
                {
                    obj = null;
                }
            }

            return new RSAParameters();
        }
    }
}

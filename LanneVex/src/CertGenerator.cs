/*
 * Builds self-signed RSA certificates with BouncyCastle, turns each into a .NET X509Certificate2
 * tied to a private key in a machine-level key container, and checks certificates for revocation.
 * Both creators take the same path: assemble a subject name, get a key pair from
 * CSR.GenerateKeyPair, set a two-year validity and a random serial, add usage extensions chosen by
 * the code-signing flag, and sign with the subject's own key. They then import that key into a CSP
 * container and attach it. CreateSelfSignedCert reads its DNS names from an InputCSR through
 * GenerateSANAttribute, while CreateSelfSignedCertificate takes them as an array; both return null
 * on any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.ServiceProcess;
using Renci.SshNet;

namespace LanneVex
{
    class CertGenerator
    {
        /// <summary>
        /// Only null fields are skipped, so an empty string still becomes an attribute; attributes
        /// go into the subject in the fixed order C, L, ST, STREET, PostalCode, O, OU, E, CN.
        /// </summary>
        public static X509Certificate2 CreateSelfSignedCert(InputCSR req, bool forCodeSigning)
        {
            try
            {
                DerSequence sanAttributes = null;

                // The subject is built from its parts, so a value holding a comma, a plus or an
                // equals sign stays one value.
                var ordering = new List<DerObjectIdentifier>();
                var values = new List<string>();

                if (req.Country != null)
                {
                    ordering.Add(X509Name.C);
                    values.Add(req.Country);
                }

                if (req.City != null)
                {
                    ordering.Add(X509Name.L);
                    values.Add(req.City);
                }

                if (req.State != null)
                {
                    ordering.Add(X509Name.ST);
                    values.Add(req.State);
                }

                if (req.Street != null)
                {
                    ordering.Add(X509Name.Street);
                    values.Add(req.Street);
                }

                if (req.PostalCode != null)
                {
                    ordering.Add(X509Name.PostalCode);
                    values.Add(req.PostalCode);
                }

                if (req.Organization != null)
                {
                    ordering.Add(X509Name.O);
                    values.Add(req.Organization);
                }

                if (req.Department != null)
                {
                    ordering.Add(X509Name.OU);
                    values.Add(req.Department);
                }

                if (req.Email != null)
                {
                    ordering.Add(X509Name.E);
                    values.Add(req.Email);
                }

                if (req.CommonName != null)
                {
                    ordering.Add(X509Name.CN);
                    values.Add(req.CommonName);
                }

                // Only an exactly empty Subject skips this step; otherwise it is read as a list of
                // host names separated by commas or line breaks.
                if (req.Subject != String.Empty)
                {
                    string[] csrLines = req.Subject.Split(Convert.ToChar(","));
                    List<string> urlColl = new List<string>();
                    foreach (string part in csrLines)
                    {
                        foreach (string item in part.Split(Convert.ToChar("\n")))
                        {
                            string newURL = item.Trim();
                            if (!string.IsNullOrEmpty(newURL))
                            {
                                urlColl.Add(newURL);
                            }
                        }
                    }
                    // For "A.example, b.example\nC.example" the loops above collect three trimmed
                    // names, and this loop joins them lowercased as
                    // "a.example,b.example,c.example," before the trailing comma is cut.
                    string csrURLs = string.Empty;
                    foreach (string url in urlColl)
                    {
                        csrURLs = csrURLs + url.ToLower().Trim() + ",";
                    }
                    // Any collected name leaves at least one character plus a comma, so this test
                    // passes exactly when urlColl has entries; blank input keeps sanAttributes
                    // null and no SAN is written.
                    if (csrURLs.Length > 1)
                    {
                        csrURLs = csrURLs.Substring(0, csrURLs.Length - 1);
                        sanAttributes = GenerateSANAttribute(csrURLs);
                    }
                }

                var subjectDN = new X509Name(ordering, values);
                AsymmetricCipherKeyPair subjectKeyPair = CSR.GenerateKeyPair(2048);

                DateTime notBefore, notAfter;
                // Validity starts at midnight UTC of the current day, not the current instant, so
                // a certificate made at 15:30 UTC is valid from 00:00 that day until the same
                // midnight two years later.
                notBefore = DateTime.UtcNow.Date;
                notAfter = notBefore.AddYears(2);

                var certGen = new X509V3CertificateGenerator();
                certGen.SetSubjectDN(subjectDN);
                // Issuer equals subject, and the certificate is signed below with the subject's
                // own private key, which is what makes it self-signed.
                certGen.SetIssuerDN(subjectDN);
                certGen.SetNotBefore(notBefore);
                certGen.SetNotAfter(notAfter);
                certGen.SetPublicKey(subjectKeyPair.Public);
                certGen.SetSignatureAlgorithm("SHA256WITHRSA");
                // The serial is a random 60-bit probable prime, so it is positive and varies
                // between calls by chance rather than by a counter.
                certGen.SetSerialNumber(BigInteger.ProbablePrime(60, new SecureRandom()));
                // Code-signing certificates get only the digital-signature key usage plus the
                // code-signing extended usage; others also allow data encipherment and list both
                // client and server authentication.
                if (forCodeSigning)
                {
                    certGen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature));
                    certGen.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(new KeyPurposeID[] { KeyPurposeID.IdKPCodeSigning }));
                }
                else
                {
                    certGen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DataEncipherment | KeyUsage.DigitalSignature));
                    certGen.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(new KeyPurposeID[] { KeyPurposeID.IdKPClientAuth, KeyPurposeID.IdKPServerAuth }));
                }
                certGen.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(cA: false));
                // DNS names parsed from Subject are written only for non-code-signing certificates
                // and are dropped otherwise.
                if (!forCodeSigning && sanAttributes != null)
                {
                    certGen.AddExtension(X509Extensions.SubjectAlternativeName, false, sanAttributes);
                }

                // Generate signs with the private key using the SHA-256/RSA algorithm set above;
                // the converted .NET certificate carries no private key yet.
                var certificate = new X509Certificate2(DotNetUtilities.ToX509Certificate(certGen.Generate(subjectKeyPair.Private)));
                // The key goes into a machine-wide container, not a per-user one, named by
                // Utils.UniqueId with a prefix that depends on the certificate kind.
                var cspParams = new CspParameters
                {
                    KeyContainerName = Utils.UniqueId(forCodeSigning ? "CodeSigning": "SSL"),
                    KeyNumber = 1,
                    Flags = CspProviderFlags.UseMachineKeyStore
                };
                using (var rsaProvider = new RSACryptoServiceProvider(cspParams))
                {
                    rsaProvider.ImportParameters(CSR.KeyForMono(DotNetUtilities.ToRSAParameters(subjectKeyPair.Private as Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters)));
                    // Persisting keeps the imported key in the named container after rsaProvider
                    // is disposed at the end of the using block, so the returned certificate's
                    // private key stays usable.
                    rsaProvider.PersistKeyInCsp = true;
                    // CopyWithPrivateKey returns a new certificate object paired with the key,
                    // replacing the key-less one made earlier.
                    certificate = certificate.CopyWithPrivateKey(rsaProvider);
                    return certificate;
                }
            }
            catch(Exception exc)
            {
                // Only the stack trace is passed to Utils.Inform, and the caller gets null.
                Utils.Inform(exc.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Same steps as CreateSelfSignedCert, but the subject holds only a common name, DNS names
        /// are used exactly as given without trimming or lowercasing, and a certificate policy, an
        /// issuer alternative name and a friendly name are added; code-signing certificates here
        /// get no extended key usage.
        /// </summary>
        public static X509Certificate2 CreateSelfSignedCertificate(string[] sanUrls, bool forCodeSigning, string commonName)
        {
            try
            {
                // commonName is parsed as distinguished-name text, so a comma or equals sign in it
                // is read as name syntax, which can add attributes or throw and make the method
                // return null.
                var subjectDN = new X509Name(string.Format("CN={0}", commonName));

                AsymmetricCipherKeyPair subjectKeyPair;

                subjectKeyPair = CSR.GenerateKeyPair(2048);

                DateTime notBefore, notAfter;
                notBefore = DateTime.UtcNow.Date;

                notAfter = notBefore.AddYears(2);

                var certGen = new X509V3CertificateGenerator();
                certGen.SetSubjectDN(subjectDN);
                certGen.SetIssuerDN(subjectDN);
                certGen.SetNotBefore(notBefore);
                certGen.SetNotAfter(notAfter);
                certGen.SetPublicKey(subjectKeyPair.Public);
                certGen.SetSignatureAlgorithm("SHA256WITHRSA");

                certGen.SetSerialNumber(BigInteger.ProbablePrime(60, new SecureRandom()));
                
                if (forCodeSigning)
                {
                    certGen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature));
                }
                else
                {
                    certGen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DataEncipherment | KeyUsage.DigitalSignature));
                    certGen.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(new KeyPurposeID[] { KeyPurposeID.IdKPClientAuth, KeyPurposeID.IdKPServerAuth }));
                }
                certGen.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(cA: false));

                var certUrl = new PolicyQualifierInfo(PolicyQualifierID.IdQtCps, new DerIA5String("http://www.cert-info.example/policy"));
                Asn1Encodable[] asn1Value = new Asn1Encodable[] { certUrl };
                // The policy identifier reuses the code-signing or server-auth key purpose OID,
                // with a single CPS qualifier pointing at the fixed policy URI.
                var certificatePolicy = new PolicyInformation(forCodeSigning ? KeyPurposeID.IdKPCodeSigning : KeyPurposeID.IdKPServerAuth, new DerSequence(asn1Value));

                certGen.AddExtension(X509Extensions.CertificatePolicies, false, new DerSequence(certificatePolicy));

                // A null or empty sanUrls produces no SAN extension, and code signing skips it
                // whatever the array holds.
                if (!forCodeSigning && sanUrls != null && sanUrls.Length > 0)
                {
                    Asn1Encodable[] urlCollection = new Asn1Encodable[sanUrls.Length];
                    for (int i = 0; i < sanUrls.Length; i++)
                    {
                        urlCollection[i] = new GeneralName(GeneralName.DnsName, sanUrls[i]);
                    }
                    certGen.AddExtension(X509Extensions.SubjectAlternativeName, false, new DerSequence(urlCollection));
                }

                Asn1Encodable[] AlternativeUrls = new Asn1Encodable[]
                {
                    new GeneralName(GeneralName.UniformResourceIdentifier, "http://www.cert-info.example/policy"),
                };
                // The same policy URI is also written as the issuer's alternative name, typed as a
                // URI rather than a DNS name.
                certGen.AddExtension(X509Extensions.IssuerAlternativeName, false, new DerSequence(AlternativeUrls));

                var certificate = new X509Certificate2(DotNetUtilities.ToX509Certificate(certGen.Generate(subjectKeyPair.Private)));

                var cspParams = new CspParameters
                {
                    KeyContainerName = Utils.UniqueId(forCodeSigning ? "CodeSigning": "SSL"),
                    KeyNumber = 1,
                    Flags = CspProviderFlags.UseMachineKeyStore
                };

                using (var rsaProvider = new RSACryptoServiceProvider(cspParams))
                {
                    rsaProvider.ImportParameters(CSR.KeyForMono(DotNetUtilities.ToRSAParameters(subjectKeyPair.Private as Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters)));
                    rsaProvider.PersistKeyInCsp = true;
                    certificate = certificate.CopyWithPrivateKey(rsaProvider);
                    if (Type.GetType("Mono.Runtime") != null) return certificate; // Mono keeps no friendly names
                    certificate.FriendlyName = "Self-Signed SSL Root CA";
                    
                    if (forCodeSigning)
                    {
                        // For code signing the name becomes "Self-Signed Code Signing Root CA".
                        certificate.FriendlyName = certificate.FriendlyName.Replace("SSL", "Code Signing");
                    }
                   
                    return certificate;
                }

            }
            catch (Exception)
            {
                // Unlike CreateSelfSignedCert, the exception is discarded without being reported.
                return null;
            }
        }

        /// <summary>
        /// Returns true whenever the chain fails to build, for any chain status and not only a
        /// revocation one, after writing each status to the console; false means Build succeeded.
        /// </summary>
        public static bool IsCertificateRevoked(X509Certificate2 certificate, int urlRetrievalTimeout)
        {
            X509Chain ch = new X509Chain();

            // enable revocation checking for the full chain
            ch.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain; // check all levels of the chain for revocation
            ch.ChainPolicy.RevocationMode = X509RevocationMode.Online;
            // The timeout is taken in whole seconds: 15 gives a 15-second limit for fetching
            // revocation data.
            ch.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 0, urlRetrievalTimeout);
            // AllFlags sets every ignore flag in X509VerificationFlags, so Build waives each
            // condition those flags cover.
            ch.ChainPolicy.VerificationFlags = X509VerificationFlags.AllFlags;

            bool isRevocationSuccessful = ch.Build(certificate);

            if (!isRevocationSuccessful)
            {
                foreach (var revocationStatus in ch.ChainStatus)
                {
                    Console.WriteLine(revocationStatus.Status);
                }

                return true;
            }
            return false;
        }

        public static bool IsCertificateRevoked(string certificateFile, string certificatePassword, int urlRetrievalTimeout)
        {
            // The certificate is loaded from the file with its password first; a missing file or
            // wrong password throws here, since nothing in this overload catches it.
            return IsCertificateRevoked(new X509Certificate2(certificateFile, certificatePassword), urlRetrievalTimeout);
        }
        /// <summary>
        /// Null or empty input gives null; otherwise each comma-separated piece becomes a DNS-type
        /// GeneralName unchanged, so "a.example,b.example" yields a two-entry sequence, and pieces
        /// are not trimmed here, which is why CreateSelfSignedCert trims and drops blanks
        /// beforehand.
        /// </summary>
        static DerSequence GenerateSANAttribute(string urls)
        {
            if (string.IsNullOrEmpty(urls))
            {
                return null;
            }
            else
            {
                string[] sanURLs = urls.Split(',');
                
                GeneralName[] sanNames = new GeneralName[sanURLs.Length];
                for (int i = 0; i < sanURLs.Length; i++)
                {
                    sanNames[i] = new GeneralName(GeneralName.DnsName, sanURLs[i]);
                }
                return new DerSequence(sanNames);
            }
        }
    }
}

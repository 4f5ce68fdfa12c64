// Stand-in for the CA behind the DormeNix SSL Manager API: it reads CSRs and attestation
// certificates and signs their own public keys with the DormeNix CA keys in ca/ (BouncyCastle).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;
using Org.BouncyCastle.X509.Store;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace CaApi
{
    public class Issuer
    {
        private readonly X509Certificate root, sslCa, objectCa;
        private readonly AsymmetricKeyParameter sslKey, objectKey;
        private readonly SecureRandom random = new SecureRandom();

        public Issuer(string caDir)
        {
            root = (X509Certificate)Read(Path.Combine(caDir, "root.crt"));
            sslCa = (X509Certificate)Read(Path.Combine(caDir, "DormeNixDVCA_2.crt"));
            objectCa = (X509Certificate)Read(Path.Combine(caDir, "DormeNixObjectCA_2.crt"));
            sslKey = AsKey(Read(Path.Combine(caDir, "DormeNixDVCA_2.key")));
            objectKey = AsKey(Read(Path.Combine(caDir, "DormeNixObjectCA_2.key")));
        }

        private static object Read(string file)
        {
            using (var reader = new StringReader(File.ReadAllText(file)))
                return new PemReader(reader).ReadObject();
        }

        private static AsymmetricKeyParameter AsKey(object o)
        {
            return o is AsymmetricCipherKeyPair pair ? pair.Private : (AsymmetricKeyParameter)o;
        }

        /// <summary>Parses a PEM CSR and checks its signature; null when it is not a valid one.</summary>
        public static Pkcs10CertificationRequest ReadCsr(string pem)
        {
            try
            {
                using (var reader = new StringReader(pem ?? ""))
                {
                    var csr = new PemReader(reader).ReadObject() as Pkcs10CertificationRequest;
                    return csr != null && csr.Verify() ? csr : null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>Parses a PEM certificate (an attestation certificate); null when it is not one.</summary>
        public static X509Certificate ReadCertificate(string pem)
        {
            try
            {
                using (var reader = new StringReader(pem ?? ""))
                    return new PemReader(reader).ReadObject() as X509Certificate;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>The names an SSL certificate for this CSR covers: the CN, then the DNS SANs.</summary>
        public static List<string> Names(Pkcs10CertificationRequest csr)
        {
            var info = csr.GetCertificationRequestInfo();
            var names = info.Subject.GetValueList(X509Name.CN).Cast<string>().ToList();
            if (info.Attributes != null)
            {
                foreach (Asn1Encodable item in info.Attributes)
                {
                    var attribute = AttributePkcs.GetInstance(item);
                    if (!attribute.AttrType.Equals(PkcsObjectIdentifiers.Pkcs9AtExtensionRequest)) continue;
                    var san = X509Extensions.GetInstance(attribute.AttrValues[0]).GetExtension(X509Extensions.SubjectAlternativeName);
                    if (san == null) continue;
                    foreach (var name in GeneralNames.GetInstance(X509ExtensionUtilities.FromExtensionValue(san.Value)).GetNames())
                        if (name.TagNo == GeneralName.DnsName) names.Add(name.Name.ToString());
                }
            }
            return names.Select(n => n.Trim().ToLowerInvariant()).Where(n => n.Length > 0).Distinct().ToList();
        }

        /// <summary>The DCV methods the CA offers for one name of an order (C8's per-domain object).</summary>
        public static Dictionary<string, object> DcvMethods(string orderRef, byte[] csrDer, string domain)
        {
            string bare = domain.StartsWith("*.") ? domain.Substring(2) : domain;
            string md5 = Hex(MD5.Create().ComputeHash(csrDer)), sha256 = Hex(SHA256.Create().ComputeHash(csrDer));
            string name = "_" + md5 + "." + bare, value = sha256.Substring(0, 32) + "." + sha256.Substring(32) + "." + orderRef + ".dcv.dormenix.example";
            return new Dictionary<string, object>
            {
                { "email_addresses", new[] { "admin", "administrator", "hostmaster", "postmaster", "webmaster" }.Select(u => u + "@" + bare).ToList() },
                { "http_csr_hash", new Dictionary<string, object> { { "http", "http://" + bare + "/.well-known/pki-validation/" + md5 + ".txt" }, { "allow_https", "true" }, { "contents", sha256 + "\ndormenix.example\n" + orderRef } } },
                { "cname_csr_hash", new Dictionary<string, object> { { "cname", name + ". CNAME " + value + "." }, { "name", name }, { "value", value } } }
            };
        }

        private static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        /// <summary>
        /// Signs the public key: SSL certificates by DormeNix DV CA 2 with the names as DNS SANs and
        /// serverAuth+clientAuth, code/document signing ones by DormeNix Object CA 2. Returns the
        /// chain as PEM certificates, leaf first.
        /// </summary>
        public List<string> Issue(AsymmetricKeyParameter publicKey, X509Name subject, List<string> dnsNames, string kind, int days)
        {
            bool ssl = kind == "ssl";
            X509Certificate ca = ssl ? sslCa : objectCa;
            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(new BigInteger(128, random).Add(BigInteger.One));
            gen.SetIssuerDN(ca.SubjectDN);
            gen.SetSubjectDN(subject);
            gen.SetNotBefore(DateTime.UtcNow.AddHours(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddDays(days));
            gen.SetPublicKey(publicKey);
            gen.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(false));
            gen.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, new AuthorityKeyIdentifierStructure(ca));
            gen.AddExtension(X509Extensions.SubjectKeyIdentifier, false, new SubjectKeyIdentifierStructure(publicKey));
            if (ssl)
            {
                gen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.KeyEncipherment));
                gen.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(KeyPurposeID.IdKPServerAuth, KeyPurposeID.IdKPClientAuth));
                gen.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(dnsNames.Select(n => new GeneralName(GeneralName.DnsName, n)).ToArray()));
            }
            else
            {
                gen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.NonRepudiation));
                gen.AddExtension(X509Extensions.ExtendedKeyUsage, false, kind == "code-signing"
                    ? new ExtendedKeyUsage(KeyPurposeID.IdKPCodeSigning)
                    : new ExtendedKeyUsage(new ArrayList { KeyPurposeID.IdKPEmailProtection, new DerObjectIdentifier("1.3.6.1.4.1.311.10.3.12") }));
            }
            X509Certificate leaf = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", ssl ? sslKey : objectKey, random));
            return new[] { leaf, ca, root }.Select(Pem).ToList();
        }

        private static string Pem(X509Certificate cert)
        {
            using (var writer = new StringWriter())
            {
                new PemWriter(writer).WriteObject(cert);
                return writer.ToString();
            }
        }

        /// <summary>A certs-only PKCS#7 (base64 DER) of the PEM chain, in its order.</summary>
        public static string Pkcs7(List<string> pems)
        {
            IList chain = pems.Select(p => (object)ReadCertificate(p)).ToList();
            var gen = new CmsSignedDataGenerator();
            gen.AddCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(chain)));
            return Convert.ToBase64String(gen.Generate(new CmsProcessableByteArray(Encoding.ASCII.GetBytes(""))).GetEncoded());
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using BcCertificate = Org.BouncyCastle.X509.X509Certificate;

namespace LanneVex
{
    /// <summary>
    /// A format that a certificate file can be converted to. The format list shows Name.
    /// </summary>
    public class CertType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Reads a certificate file (PEM, DER, PKCS#7 or PFX) and writes it again in another of these
    /// formats. A PFX is opened with PfxPassword.
    /// </summary>
    public static class CertConverter
    {
        private const int PEM = 1, DER = 2, PKCS7 = 3, PFX = 4;

        private static readonly CertType[] formats =
        {
            new CertType { Id = PEM, Name = "PEM - Base64 encoded (*.pem, *.crt)" },
            new CertType { Id = DER, Name = "DER - binary encoded (*.cer, *.der)" },
            new CertType { Id = PKCS7, Name = "PKCS#7 - certificate chain (*.p7b)" },
            new CertType { Id = PFX, Name = "PFX - certificate with private key (*.pfx)" }
        };

        /// <summary>
        /// Password of the PFX being converted. ConvertForm clears it for every file picked.
        /// </summary>
        public static string PfxPassword { get; set; }

        /// <summary>
        /// Whether PfxPassword opens the PFX last given to GetSupportedFormats.
        /// </summary>
        public static bool IsCorrectPass { get; set; }

        /// <summary>
        /// Lists the formats other than the file's own; PFX only when a private key comes with the
        /// certificates. isImport tells that the file is a PFX, which needs its password: the
        /// list is then given before the password is known, and IsCorrectPass tells whether
        /// PfxPassword opens it. An unreadable file gives an empty list.
        /// </summary>
        public static List<CertType> GetSupportedFormats(string file, out bool isImport)
        {
            List<CertType> supported = new List<CertType>();
            isImport = IsPfx(file);
            int source = PFX;
            AsymmetricKeyParameter key = null;
            try
            {
                Read(file, out source, out key);
                IsCorrectPass = true;
            }
            catch
            {
                IsCorrectPass = false;
                if (!isImport)
                {
                    return supported;
                }
            }

            foreach (CertType format in formats)
            {
                if (format.Id != source && (format.Id != PFX || key != null))
                {
                    supported.Add(format);
                }
            }
            return supported;
        }

        /// <summary>
        /// Writes the certificates of source to destination in the format with the given id: PEM
        /// (with the private key, if any), DER (the first certificate), PKCS#7, or PFX with a
        /// password the user chooses.
        /// </summary>
        public static void ConvertCertificate(string source, string destination, int id)
        {
            try
            {
                int format;
                AsymmetricKeyParameter key;
                List<BcCertificate> certs = Read(source, out format, out key);
                byte[] output;

                if (id == PEM)
                {
                    StringWriter text = new StringWriter();
                    PemWriter writer = new PemWriter(text);
                    foreach (BcCertificate cert in certs)
                    {
                        writer.WriteObject(cert);
                    }
                    if (key != null)
                    {
                        writer.WriteObject(key);
                    }
                    output = Encoding.ASCII.GetBytes(text.ToString());
                }
                else if (id == DER)
                {
                    output = certs[0].GetEncoded();
                }
                else if (id == PKCS7)
                {
                    // A signed-data structure with no signers, only the certificates.
                    CmsSignedDataGenerator generator = new CmsSignedDataGenerator();
                    generator.AddCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(certs)));
                    output = generator.Generate(new CmsProcessableByteArray(new byte[0]), false).GetEncoded();
                }
                else
                {
                    using (PfxPasswordForm form = new PfxPasswordForm())
                    {
                        if (!form.ShowDialog().Equals(DialogResult.OK))
                        {
                            return;
                        }
                        Pkcs12Store store = new Pkcs12Store();
                        store.SetKeyEntry(Path.GetFileNameWithoutExtension(source), new AsymmetricKeyEntry(key),
                            certs.ConvertAll(c => new X509CertificateEntry(c)).ToArray());
                        MemoryStream stream = new MemoryStream();
                        store.Save(stream, form.UserDefinedPassword.ToCharArray(), new SecureRandom());
                        output = stream.ToArray();
                    }
                }

                File.WriteAllBytes(destination, output);
                Utils.Inform(string.Format("Certificate was successfully converted!{0}File saved as {1}.", Environment.NewLine, Path.GetFileName(destination)));
            }
            catch
            {
                Utils.Warn("Failed to convert the selected certificate!");
            }
        }

        public static string ToPEM(X509Certificate2 cert)
        {
            StringWriter text = new StringWriter();
            new PemWriter(text).WriteObject(DotNetUtilities.FromX509Certificate(cert));
            return text.ToString();
        }

        private static bool IsPfx(string file)
        {
            string extension = Path.GetExtension(file).ToLower();
            return extension == ".pfx" || extension == ".p12";
        }

        /// <summary>
        /// Reads the certificates (leaf first where the file says which is the leaf) and the
        /// private key of a file, and tells its format. Throws when the file cannot be read.
        /// </summary>
        private static List<BcCertificate> Read(string file, out int format, out AsymmetricKeyParameter key)
        {
            List<BcCertificate> certs = new List<BcCertificate>();
            byte[] data = File.ReadAllBytes(file);
            key = null;

            if (IsPfx(file))
            {
                format = PFX;
                Pkcs12Store store = new Pkcs12Store(new MemoryStream(data), PfxPassword.ToCharArray());
                // The key's chain when there is a key, else every certificate in the file.
                foreach (string alias in store.Aliases)
                {
                    if (store.IsKeyEntry(alias))
                    {
                        key = store.GetKey(alias).Key;
                        certs = new List<BcCertificate>(Array.ConvertAll(store.GetCertificateChain(alias), e => e.Certificate));
                        break;
                    }
                    certs.Add(store.GetCertificate(alias).Certificate);
                }
            }
            else if (Encoding.ASCII.GetString(data).Contains("-----BEGIN"))
            {
                format = PEM;
                PemReader reader = new PemReader(new StreamReader(new MemoryStream(data)));
                object o;
                while ((o = reader.ReadObject()) != null)
                {
                    if (o is BcCertificate)
                    {
                        certs.Add((BcCertificate)o);
                    }
                    else if (o is AsymmetricCipherKeyPair)
                    {
                        key = ((AsymmetricCipherKeyPair)o).Private;
                    }
                    else if (o is AsymmetricKeyParameter && ((AsymmetricKeyParameter)o).IsPrivate)
                    {
                        key = (AsymmetricKeyParameter)o;
                    }
                    else if (o is ContentInfo)
                    {
                        format = PKCS7;
                        certs.AddRange(ReadPkcs7(new CmsSignedData((ContentInfo)o)));
                    }
                }
            }
            else
            {
                try
                {
                    certs.AddRange(ReadPkcs7(new CmsSignedData(data)));
                    format = PKCS7;
                }
                catch (CmsException)
                {
                    certs.Add(new X509CertificateParser().ReadCertificate(data));
                    format = DER;
                }
            }

            if (certs.Count == 0 || certs.Contains(null))
            {
                throw new InvalidDataException(file);
            }
            return certs;
        }

        private static IEnumerable<BcCertificate> ReadPkcs7(CmsSignedData data)
        {
            foreach (BcCertificate cert in data.GetCertificates("Collection").GetMatches(null))
            {
                yield return cert;
            }
        }
    }
}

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
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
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

        /// <summary>
        /// Set by MergeCertificateWithPrivateKey on an access-denied failure; CompleteCSR logs it,
        /// when set, in place of its own message.
        /// </summary>
        private static string accessDeniedMessage;

        /// <summary>
        ///  Retrieves the private key from the machine key store.
        /// </summary>
        /// 
        private static RSACryptoServiceProvider GetKeyFromStore(string id)
        {
            try
            {
                // UseExistingKey makes the constructor throw for a container that does not exist
                // instead of creating a new key there; the catch turns that into null.
                CspParameters csp = new CspParameters();
                csp.KeyContainerName = id;
                csp.Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseExistingKey;
                return new RSACryptoServiceProvider(csp);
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
            // A missing certificate or setting fails before any key container or store is opened.
            if (certificate == null || value == null)
                return false;

            // Declared outside the try so that the finally block can close and dispose them on
            // every return path, the early ones included.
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
                // Add the pkcs111 private key stream to the certificate. (Mono's copy does not
                // refuse another key, as Windows does.)
                if (!((RSA)certificate.PublicKey.Key).ExportParameters(false).Modulus.SequenceEqual(rsa.ExportParameters(false).Modulus))
                    return false;
                // From here on the parameter is the copy that holds the key, so the usage checks,
                // friendly name, store and Mono key container all see that copy.
                certificate = certificate.CopyWithPrivateKey(rsa);
                // Must come after the copy, because IsCodeSigning with true returns false for a
                // certificate without a private key.
                if (!IsCodeSigning(certificate,true)) {
                    IsSSL(certificate);
                }
                // For a simple name example.com and order ref 42 the friendly name becomes
                // "example.com (42)".
                try { certificate.FriendlyName = certificate.GetNameInfo(X509NameType.SimpleName, false) + " (" + value.CertificateOrderRef + ")"; }
                catch (PlatformNotSupportedException) { } // Mono keeps no friendly names

                // Add the certificate with the new key to the personal store.
                StoreLocation store_location = StoreLocation.LocalMachine;
                // Only certificates whose EKU lists server authentication go to LocalMachine; code
                // signing certificates and those with no EKU go to CurrentUser.
                if (!IsSSL(certificate)) {
                    store_location = StoreLocation.CurrentUser;
                }
                store = new X509Store(
                    StoreName.My,
                    store_location);
                // OpenExistingOnly makes Open fail rather than create a missing store.
                store.Open(OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly);
                store.Add(certificate);
                // After Add, because under Mono the store drops the key of what it adds.
                KeepKeyForMono(certificate, store_location);
                return true;
            }
            catch (Exception e)
            {
                // Only the message text is matched, so the hint is set only when the exception
                // message holds that exact phrase.
                if (e.Message.Contains("Access is denied"))
                    accessDeniedMessage = "Permission error: Please close this application and reopen with 'Run as Administrator'.";

                // fail. (The key went only to a copy: the caller's certificate is unchanged.)
            }
            finally
            {
                if (store != null)
                    store.Close();
                if (rsa != null)
                    rsa.Dispose();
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
                // With PersistKeyInCsp false, clearing the provider deletes the container. Without
                // UseExistingKey a missing container is created and deleted again, so an unknown
                // id also gives true.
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

        /// <summary>
        /// True only for a single EKU extension that lists server authentication. No EKU, two EKU
        /// extensions (SingleOrDefault throws) or any other error gives false.
        /// </summary>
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
                    return (info as X509EnhancedKeyUsageExtension).EnhancedKeyUsages
                        .OfType<Oid>()
                        .Any(o => o.Value.Equals(KeyPurposeID.IdKPServerAuth.Id));
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Like IsSSL but for code signing; with checkPrivateKey a certificate without its private
        /// key is false whatever its EKU says.
        /// </summary>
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
                    return (info as X509EnhancedKeyUsageExtension).EnhancedKeyUsages
                        .OfType<Oid>()
                        .Any(o => o.Value.Equals(KeyPurposeID.IdKPCodeSigning.Id));
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Makes a key pair (or takes the imported one), the request signed with it, keeps the key
        /// in the machine key store under the new RequestId and adds the request to the settings.
        /// </summary>
        public static OutputCSR CreateCSR(InputCSR input, bool codeSigning)
        {
            // Only an imported AsymmetricCipherKeyPair is used; null or any other object means a
            // new pair of input.KeySize bits.
            AsymmetricCipherKeyPair keyPair = input.ImportedPrivateKey as AsymmetricCipherKeyPair;
            if (keyPair == null)
                keyPair = GenerateKeyPair(input.KeySize);

            // Same order of subject fields as the self-signed certificates; empty fields are left out.
            DerObjectIdentifier[] oids = { X509Name.C, X509Name.L, X509Name.ST, X509Name.Street, X509Name.PostalCode, X509Name.O, X509Name.OU, X509Name.EmailAddress, X509Name.CN };
            // Must stay index-aligned with oids: fields[i] is the value for oids[i].
            string[] fields = { input.Country, input.City, input.State, input.Street, input.PostalCode, input.Organization, input.Department, input.Email, input.CommonName };
            var ordering = new System.Collections.ArrayList();
            var values = new System.Collections.ArrayList();
            for (int i = 0; i < oids.Length; i++)
            {
                // Null, empty or whitespace-only fields leave their attribute out; kept values are
                // trimmed.
                if (!string.IsNullOrWhiteSpace(fields[i]))
                {
                    ordering.Add(oids[i]);
                    values.Add(fields[i].Trim());
                }
            }

            // SANs (comma-separated or one per line) only for server requests.
            Asn1Set attributes = new DerSet();
            // Example: "A.com, b.com\r\nc.com" gives the DNS names a.com, b.com and c.com. If only
            // separators or spaces remain, the request carries an empty attribute set.
            if (!codeSigning && !string.IsNullOrWhiteSpace(input.Subject))
            {
                var names = input.Subject.Split(new[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => x.Trim().ToLower()).Where(x => x.Length > 0)
                    .Select(x => new GeneralName(GeneralName.DnsName, x)).ToArray();
                if (names.Length > 0)
                {
                    var extensions = new X509ExtensionsGenerator();
                    extensions.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(names));
                    attributes = new DerSet(new AttributePkcs(PkcsObjectIdentifiers.Pkcs9AtExtensionRequest, new DerSet(extensions.Generate())));
                }
            }

            // Signed with the pair's own private key, so the request proves possession of the key
            // it names.
            var request = new Pkcs10CertificationRequest("SHA256WITHRSA", new X509Name(ordering, values), keyPair.Public, attributes, keyPair.Private);
            var output = new OutputCSR { CSRPem = ToPem(request), PrivateKeyPem = ToPem(keyPair.Private) };

            // Example: "VelriDorReq-" or "VelriDorReq-CodeSign-" followed by the upper-case GUID.
            // This same string names the key container and the settings record.
            string requestId = string.Join("-", codeSigning ? "VelriDorReq-CodeSign" : "VelriDorReq", Guid.NewGuid().ToString().ToUpper());
            try
            {
                CspParameters csp = new CspParameters();
                csp.KeyContainerName = requestId;
                csp.Flags = CspProviderFlags.UseMachineKeyStore;
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(csp))
                {
                    // Under Mono, D is lengthened first (see KeyForMono) so that the stored key
                    // stays usable there.
                    rsa.ImportParameters(KeyForMono(DotNetUtilities.ToRSAParameters((RsaPrivateCrtKeyParameters)keyPair.Private)));
                    // Set after the import, so that the imported key (not a generated one) is kept.
                    rsa.PersistKeyInCsp = true;
                }
            }
            catch (Exception e)
            {
                Core.Logger.Log(e, "Failed to save the private key of " + requestId);
                // No settings record is written when the key cannot be stored, and the caller gets
                // no output.
                throw new Exception("STORE-PK");
            }

            SettingValue value = new SettingValue
            {
                RequestId = requestId,
                DomainName = input.CommonName,
                CSRContent = output.CSRPem,
                RecordStamp = DateTime.Now,
                CertificateType = codeSigning ? "CS" : "SSL",
                CertificateStatus = "CSR Generated",
                CommonName = input.CommonName,
                Organization = input.Organization,
                Department = input.Department,
                City = input.City,
                State = input.State,
                Email = input.Email,
                Street = input.Street,
                PostalCode = input.PostalCode,
                Country = input.Country
            };
            // If the record cannot be added, its key container is removed so no key is left
            // without a request, and nothing is returned.
            if (!Settings.AddSetting(value))
            {
                RemoveKeyFromStore(requestId);
                throw new Exception("SETTINGS-KCN");
            }

            return output;
        }

        /// <summary>
        /// True when the PEM text (or the file it names) holds a request whose signature verifies.
        /// </summary>
        public static bool IsValidCSR(string pemOrPath)
        {
            try
            {
                // An existing file of that name wins over the text. PEM holding anything other
                // than a request reads as null and gives false.
                Pkcs10CertificationRequest request = ReadCSR(pemOrPath);
                return request != null && request.Verify();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike IsValidCSR, nothing is caught and the signature is not checked. Text that holds
        /// no request throws here.
        /// </summary>
        public static DecodedCSR DecodeCSR(string csr)
        {
            Pkcs10CertificationRequest request = ReadCSR(csr);
            DecodedCSR decoded = ParseCSRInfo(request.GetCertificationRequestInfo());
            byte[] der = request.GetDerEncoded();
            decoded.Algorithm = request.SignatureAlgorithm.Algorithm.Id;
            // Both thumbprints cover the whole DER request, in upper-case hex without dashes: 32
            // characters for MD5, 40 for SHA-1.
            decoded.MD5Thumbprint = BitConverter.ToString(MD5.Create().ComputeHash(der)).Replace("-", "");
            decoded.SHA1Thumbprint = BitConverter.ToString(SHA1.Create().ComputeHash(der)).Replace("-", "");
            return decoded;
        }

        /// <summary>
        /// The subject fields, key size, SANs (one per line) and challenge password of a request.
        /// </summary>
        public static DecodedCSR ParseCSRInfo(CertificationRequestInfo info)
        {
            X509Name subject = info.Subject;
            DecodedCSR decoded = new DecodedCSR
            {
                CommonName = GetName(subject, X509Name.CN),
                Organization = GetName(subject, X509Name.O),
                Department = GetName(subject, X509Name.OU),
                City = GetName(subject, X509Name.L),
                State = GetName(subject, X509Name.ST),
                Email = GetName(subject, X509Name.EmailAddress),
                Street = GetName(subject, X509Name.Street),
                PostalCode = GetName(subject, X509Name.PostalCode),
                Country = GetName(subject, X509Name.C),
                SAN = string.Empty,
                ChallengePassword = string.Empty
            };
            RsaKeyParameters key = PublicKeyFactory.CreateKey(info.SubjectPublicKeyInfo) as RsaKeyParameters;
            // A 2048-bit modulus gives 2048. A key that is not RSA gives 0.
            decoded.KeySize = key == null ? 0 : key.Modulus.BitLength;

            if (info.Attributes != null)
            {
                foreach (Asn1Encodable item in info.Attributes)
                {
                    AttributePkcs attribute = AttributePkcs.GetInstance(item);
                    if (attribute.AttrType.Equals(PkcsObjectIdentifiers.Pkcs9AtChallengePassword))
                    {
                        // Only the first value is read, and it must be an ASN.1 string, or the
                        // cast throws to the caller.
                        decoded.ChallengePassword = ((IAsn1String)attribute.AttrValues[0]).GetString();
                    }
                    else if (attribute.AttrType.Equals(PkcsObjectIdentifiers.Pkcs9AtExtensionRequest))
                    {
                        var san = X509Extensions.GetInstance(attribute.AttrValues[0]).GetExtension(X509Extensions.SubjectAlternativeName);
                        if (san != null)
                        {
                            // SANs are joined with CRLF, for example "a.com\r\nb.com". Only the
                            // first extension-request value is read.
                            decoded.SAN = string.Join("\r\n", GeneralNames.GetInstance(Asn1Object.FromByteArray(san.Value.GetOctets())).GetNames().Select(n => n.Name.ToString()));
                        }
                    }
                }
            }
            return decoded;
        }

        /// <summary>
        /// The RSA modulus length in bits; 0 for no key or a key that is not RSA.
        /// </summary>
        public static int GetKeySize(AsymmetricCipherKeyPair keyPair)
        {
            RsaKeyParameters key = keyPair == null ? null : keyPair.Public as RsaKeyParameters;
            return key == null ? 0 : key.Modulus.BitLength;
        }

        /// <summary>
        /// Reads an RSA private key (PKCS#1 or PKCS#8 PEM) from the file named, or else from the text
        /// itself; null when there is none.
        /// </summary>
        public static AsymmetricCipherKeyPair LoadKeyPairFromFileOrString(string keyOrPath)
        {
            try
            {
                object obj = new PemReader(new IO.StringReader(IO.File.Exists(keyOrPath) ? IO.File.ReadAllText(keyOrPath) : keyOrPath)).ReadObject();
                RsaPrivateCrtKeyParameters key = obj as RsaPrivateCrtKeyParameters;
                if (key != null)
                {
                    // A PKCS#8 block reads as the private parameters alone, so the public key is
                    // rebuilt from their modulus and public exponent.
                    return new AsymmetricCipherKeyPair(new RsaKeyParameters(false, key.Modulus, key.PublicExponent), key);
                }
                // A PKCS#1 block already reads as a pair. Any other PEM object gives null.
                return obj as AsymmetricCipherKeyPair;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A new RSA key pair. Mono pads DP, DQ and InverseQ to half the modulus' length when it hands a
        /// key to BoringSSL, which refuses the leading zero byte that a shorter one then has, and no other
        /// value stands for them (KeyForMono mends D): under Mono such a key is left for another.
        /// </summary>
        public static AsymmetricCipherKeyPair GenerateKeyPair(int keySize)
        {
            // The loop only repeats under Mono. For a 2048-bit key the bound is 2048/2 - 8 = 1016
            // bits: a value with fewer bits has a zero top byte in its 128-byte padded form.
            RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), keySize));
            AsymmetricCipherKeyPair keyPair;
            RsaPrivateCrtKeyParameters key;
            do
            {
                keyPair = generator.GenerateKeyPair();
                key = (RsaPrivateCrtKeyParameters)keyPair.Private;
            }
            while (Type.GetType("Mono.Runtime") != null && new[] { key.DP, key.DQ, key.QInv }.Any(value => value.BitLength < keySize / 2 - 8));
            return keyPair;
        }

        /// <summary>
        /// Writes the request's key from the machine key store to the file as PEM. Throws when the
        /// store holds no such key; false when the file cannot be written.
        /// </summary>
        public static bool ExportPrivateKeyFromCSR(string requestId, string path)
        {
            CspParameters csp = new CspParameters();
            csp.KeyContainerName = requestId;
            // UseExistingKey makes the constructor throw for an unknown requestId instead of
            // creating a key to export.
            csp.Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseExistingKey;
            string pem;
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(csp))
            {
                // true exports the private parameters as well, which the PEM needs.
                pem = ToPem(DotNetUtilities.GetRsaKeyPair(rsa.ExportParameters(true)).Private);
            }

            try
            {
                IO.File.WriteAllText(path, pem);
                return true;
            }
            catch (Exception e)
            {
                Core.Logger.Log(e, "Failed to export the private key to " + path);
                return false;
            }
        }

        /// <summary>
        /// Installs the certificate in a .cer/.p7b file with the key of the request it was issued for
        /// (found by public key); the completed request leaves the list.
        /// </summary>
        public static bool CompleteCSR(string path)
        {
            try
            {
                // A .p7b may hold several certificates. Only the first one that matches a pending
                // request is installed, and the method returns right after it.
                System.Collections.ICollection certificates = new X509CertificateParser().ReadCertificates(IO.File.ReadAllBytes(path));
                var settings = Settings.Load();
                foreach (Org.BouncyCastle.X509.X509Certificate certificate in certificates)
                {
                    byte[] publicKey = certificate.CertificateStructure.SubjectPublicKeyInfo.GetDerEncoded();
                    // Matched by comparing the DER SubjectPublicKeyInfo of request and
                    // certificate. Records without request text, or whose request does not verify,
                    // never match.
                    SettingValue setting = settings.Find(x => x.CSRContent != null && IsValidCSR(x.CSRContent)
                        && ReadCSR(x.CSRContent).GetCertificationRequestInfo().SubjectPublicKeyInfo.GetDerEncoded().SequenceEqual(publicKey));
                    if (setting == null)
                        continue;

                    if (!MergeCertificateWithPrivateKey(new X509Certificate2(certificate.GetEncoded()), setting))
                    {
                        Core.Logger.Log(null, accessDeniedMessage ?? "Failed to install the certificate for " + setting.DomainName);
                        return false;
                    }

                    // The request is complete: its record goes (as the request list's "delete checked"
                    // does it), its key stays with the installed certificate.
                    settings.RemoveAll(x => x.RequestId == setting.RequestId);
                    // The result is the save's result; the certificate is already in the store
                    // either way.
                    return Settings.Save(settings);
                }
                // Also reached when the file holds no certificates at all.
                Core.Logger.Log(null, "No pending certificate request matches " + path);
            }
            catch (Exception e)
            {
                Core.Logger.Log(e, "Failed to complete the certificate request from " + path);
            }
            return false;
        }

        /// <summary>
        /// Mono's X509Store drops the key of a certificate it adds, and gives a stored certificate
        /// the key in the container named by the hex hash (the hash of its signature algorithm) of
        /// its to-be-signed part, in the machine key store for LocalMachine. This puts the key there.
        /// Windows keeps the key with the certificate itself.
        /// </summary>
        public static void KeepKeyForMono(X509Certificate2 certificate, StoreLocation location)
        {
            // Nothing to do outside Mono, or for a certificate that carries no private key.
            if (Type.GetType("Mono.Runtime") == null || !certificate.HasPrivateKey)
                return;
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(MonoKeyContainer(certificate, location)))
            {
                rsa.ImportParameters(KeyForMono(((RSA)certificate.PrivateKey).ExportParameters(true)));
                rsa.PersistKeyInCsp = true;
            }
        }

        /// <summary>
        /// Mono hands a key to BoringSSL with D padded to the modulus' length, and BoringSSL refuses
        /// the leading zero byte that a short D then has, so the certificate gets no key: D plus a
        /// multiple of lcm(p-1, q-1), kept below the modulus, is the same key at full length.
        /// Elsewhere the key is left as it is.
        /// </summary>
        public static RSAParameters KeyForMono(RSAParameters key)
        {
            if (Type.GetType("Mono.Runtime") == null)
                return key;
            BigInteger modulus = new BigInteger(1, key.Modulus), d = new BigInteger(1, key.D);
            BigInteger p1 = new BigInteger(1, key.P).Subtract(BigInteger.One), q1 = new BigInteger(1, key.Q).Subtract(BigInteger.One);
            // lambda = lcm(p-1, q-1). Adding multiples of it keeps e·D ≡ 1 mod lambda, so the key
            // still works.
            BigInteger lambda = p1.Multiply(q1).Divide(p1.Gcd(q1));
            // The largest d + k·lambda below n. Example: p=5, q=11, n=55, lambda=20, e=3, d=7:
            // (55-7-1)/20 = 2, so D = 7 + 40 = 47, and 3·47 = 141 = 7·20 + 1. DP, DQ and InverseQ
            // are kept as they are.
            key.D = d.Add(modulus.Subtract(d).Subtract(BigInteger.One).Divide(lambda).Multiply(lambda)).ToByteArrayUnsigned();
            return key;
        }

        /// <summary>
        /// Gets a LocalMachine certificate's key where Mono keeps it: Mono's X509Store hands out its
        /// certificates without their keys (KeepKeyForMono and certmgr -importKey put them there).
        /// On Windows cert.PrivateKey holds it.
        /// </summary>
        public static AsymmetricAlgorithm StoredPrivateKey(X509Certificate2 certificate)
        {
            // Always looks in the machine key store. UseExistingKey makes this throw when no key
            // was put there. The caller owns and disposes the provider it gets.
            CspParameters csp = MonoKeyContainer(certificate, StoreLocation.LocalMachine);
            csp.Flags |= CspProviderFlags.UseExistingKey;
            return new RSACryptoServiceProvider(csp);
        }

        /// <summary>
        /// The key container where Mono's store looks for a certificate's key: named by the hex
        /// hash (with its signature's digest) of the certificate's to-be-signed part.
        /// </summary>
        private static CspParameters MonoKeyContainer(X509Certificate2 certificate, StoreLocation location)
        {
            Org.BouncyCastle.X509.X509Certificate bcCert = DotNetUtilities.FromX509Certificate(certificate);
            // "SHA256WITHRSA" gives "SHA256". A name without "with" makes Substring throw.
            string digest = bcCert.SigAlgName.Substring(0, bcCert.SigAlgName.IndexOf("with", StringComparison.OrdinalIgnoreCase));
            CspParameters csp = new CspParameters();
            // Upper-case hex of the digest without dashes, for example 64 characters for SHA-256.
            csp.KeyContainerName = BitConverter.ToString(DigestUtilities.CalculateDigest(digest, bcCert.GetTbsCertificate())).Replace("-", "");
            // For CurrentUser the flags stay at their default, the user key store.
            if (location == StoreLocation.LocalMachine)
                csp.Flags = CspProviderFlags.UseMachineKeyStore;
            return csp;
        }

        private static Pkcs10CertificationRequest ReadCSR(string pemOrPath)
        {
            // An existing file of that name wins over the text. PEM holding another kind of object
            // gives null.
            string pem = IO.File.Exists(pemOrPath) ? IO.File.ReadAllText(pemOrPath) : pemOrPath;
            return new PemReader(new IO.StringReader(pem)).ReadObject() as Pkcs10CertificationRequest;
        }

        private static string GetName(X509Name name, DerObjectIdentifier oid)
        {
            var values = name.GetValueList(oid);
            // Only the first value is returned, for example the first of several OUs. An absent
            // field gives an empty string.
            return values.Count > 0 ? (string)values[0] : string.Empty;
        }

        private static string ToPem(object obj)
        {
            IO.StringWriter writer = new IO.StringWriter();
            PemWriter pem = new PemWriter(writer);
            pem.WriteObject(obj);
            // Flushed before ToString so that all of PemWriter's output is in the text.
            pem.Writer.Flush();
            return writer.ToString();
        }
    }
}

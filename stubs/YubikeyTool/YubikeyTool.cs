// Stand-in for the YubiKey device library (YubikeyToolImpl, KeyType, SlotType, SampleKeyCollector,
// KeyConverter): a software PIV token. The device is one state file, yubikey.txt, in the folder
// that the environment variable YUBIKEY_DEVICE_DIR names; no file means no device plugged in.
// `mono YubikeyTool.exe init [folder]` makes a factory-fresh device there (PIN 123456, 3 retries,
// the factory management key, its own attestation key and certificate). Slots 9a and 9c hold the
// key pairs it generates and the certificates imported into them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;

namespace YubikeyTool
{
    public enum KeyType { RSA2048, ECCP256, ECCP384 }

    public enum SlotType { DigitalSignature, EVCodeSigning }

    public class YubikeyToolImpl
    {
        private Func<int, string> pinProvider;
        private bool pinVerified;
        private byte[] mgrKey;

        private static string StateFile
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("YUBIKEY_DEVICE_DIR");
                return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, "yubikey.txt");
            }
        }

        public static int CheckDevice()
        {
            return StateFile != null && File.Exists(StateFile) ? 1 : 0;
        }

        public static string GetKeyTypeDisplayName(KeyType keyType)
        {
            switch (keyType)
            {
                case KeyType.ECCP256: return "ECC P-256";
                case KeyType.ECCP384: return "ECC P-384";
                default: return "RSA 2048";
            }
        }

        public void SetPinProvider(Func<int, string> provider)
        {
            pinProvider = provider;
        }

        public List<KeyType> GetSupportedKeyTypes()
        {
            Load();
            return Enum.GetValues(typeof(KeyType)).Cast<KeyType>().ToList();
        }

        public KeyType GetDefaultKeyType()
        {
            return KeyType.RSA2048;
        }

        /// <summary>Takes the management key as hex; a plugged-in device refuses a wrong one.</summary>
        public void SetMgrKey(string key)
        {
            byte[] value = Hex.Decode(key);
            if (CheckDevice() == 1 && Hex.ToHexString(value) != Load()["management-key"])
            {
                throw new UnauthorizedAccessException("Wrong management key");
            }
            mgrKey = value;
        }

        public bool CheckKeyExist(SlotType slot)
        {
            return Load().ContainsKey(SlotId(slot) + "-key");
        }

        public bool GenerateKeypair(SlotType slot, KeyType keyType)
        {
            var state = Load();
            Authenticate(state);
            IAsymmetricCipherKeyPairGenerator generator;
            if (keyType == KeyType.RSA2048)
            {
                generator = new RsaKeyPairGenerator();
                generator.Init(new RsaKeyGenerationParameters(BigInteger.ValueOf(65537), new SecureRandom(), 2048, 80));
            }
            else
            {
                generator = new ECKeyPairGenerator();
                generator.Init(new ECKeyGenerationParameters(keyType == KeyType.ECCP256 ? SecObjectIdentifiers.SecP256r1 : SecObjectIdentifiers.SecP384r1, new SecureRandom()));
            }
            AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
            state[SlotId(slot) + "-key"] = Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo(pair.Private).GetDerEncoded());
            state[SlotId(slot) + "-public"] = Convert.ToBase64String(SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(pair.Public).GetDerEncoded());
            Save(state);
            return true;
        }

        public void ClearPin()
        {
            pinVerified = false;
        }

        public List<X509Certificate2> GetCertificates()
        {
            var certs = new List<X509Certificate2>();
            if (CheckDevice() == 0)
            {
                return certs;
            }
            var state = Load();
            foreach (SlotType slot in new[] { SlotType.EVCodeSigning, SlotType.DigitalSignature })
            {
                if (state.ContainsKey(SlotId(slot) + "-cert"))
                {
                    certs.Add(new X509Certificate2(Convert.FromBase64String(state[SlotId(slot) + "-cert"])));
                }
            }
            return certs;
        }

        /// <summary>A certificate for the slot's public key, signed by the device's attestation key.</summary>
        public X509Certificate2 CreateAttestationStatement(SlotType slot)
        {
            var state = Load();
            if (!state.ContainsKey(SlotId(slot) + "-public"))
            {
                throw new InvalidOperationException("No key pair in slot " + SlotId(slot));
            }
            var issuer = new X509CertificateParser().ReadCertificate(Convert.FromBase64String(state["attestation-cert"]));
            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(new BigInteger(64, new SecureRandom()));
            gen.SetIssuerDN(issuer.SubjectDN);
            gen.SetSubjectDN(new X509Name("CN=YubiKey PIV Attestation " + SlotId(slot)));
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(issuer.NotAfter);
            gen.SetPublicKey(PublicKeyFactory.CreateKey(Convert.FromBase64String(state[SlotId(slot) + "-public"])));
            // Yubico's device serial number extension.
            gen.AddExtension("1.3.6.1.4.1.41482.3.7", false, new DerInteger(int.Parse(state["serial"])));
            // The statement built above carries the serial number extension alone; YubiKey
            // attestation statements also carry Yubico extensions for the firmware version and for
            // the PIN and touch policy.
            var signer = new Asn1SignatureFactory("SHA256WITHRSA", PrivateKeyFactory.CreateKey(Convert.FromBase64String(state["attestation-key"])));
            return new X509Certificate2(gen.Generate(signer).GetEncoded());
        }

        /// <summary>The device's attestation certificate, the issuer of every attestation statement.</summary>
        public X509Certificate2 GetAttestationCertificate()
        {
            return new X509Certificate2(Convert.FromBase64String(Load()["attestation-cert"]));
        }

        public void ImportCertificate(SlotType slot, X509Certificate2 certificate)
        {
            var state = Load();
            Authenticate(state);
            state[SlotId(slot) + "-cert"] = Convert.ToBase64String(certificate.RawData);
            Save(state);
        }

        /// <summary>Writes need the management key set and the PIN; a wrong PIN costs a retry.</summary>
        private void Authenticate(Dictionary<string, string> state)
        {
            if (mgrKey == null)
            {
                throw new UnauthorizedAccessException("Management key not set");
            }
            // The PIN is demanded here for key generation and certificate import as well, whereas
            // a YubiKey's PIV application needs only the management key for those writes.
            while (!pinVerified)
            {
                int retries = int.Parse(state["pin-retries"]);
                if (retries == 0)
                {
                    throw new UnauthorizedAccessException("PIN is blocked");
                }
                string pin = pinProvider(retries);
                pinVerified = pin == state["pin"];
                // A right PIN resets the count to a fixed 3; a YubiKey resets it to its configured
                // retry limit, which can be set to other values.
                state["pin-retries"] = pinVerified ? "3" : (retries - 1).ToString();
                Save(state);
            }
        }

        private static string SlotId(SlotType slot)
        {
            return slot == SlotType.EVCodeSigning ? "9a" : "9c";
        }

        private static Dictionary<string, string> Load()
        {
            if (CheckDevice() == 0)
            {
                throw new IOException("Yubikey device not found");
            }
            return File.ReadAllLines(StateFile).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        }

        private static void Save(Dictionary<string, string> state)
        {
            File.WriteAllLines(StateFile, state.Select(p => p.Key + "=" + p.Value));
        }

        /// <summary>Makes a factory-fresh device in the folder.</summary>
        internal static void Init(string folder)
        {
            Environment.SetEnvironmentVariable("YUBIKEY_DEVICE_DIR", folder);
            Directory.CreateDirectory(folder);
            var generator = new RsaKeyPairGenerator();
            generator.Init(new RsaKeyGenerationParameters(BigInteger.ValueOf(65537), new SecureRandom(), 2048, 80));
            AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
            int serial = new Random().Next(10000000, 99999999);
            var name = new X509Name("CN=Yubico PIV Attestation (stand-in " + serial + ")");
            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(BigInteger.ValueOf(serial));
            // The attestation certificate is self-signed here; a YubiKey's own attestation
            // certificate, in slot f9, is issued by Yubico's PIV CA, so statements from this
            // device chain to no Yubico root.
            gen.SetIssuerDN(name);
            gen.SetSubjectDN(name);
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddYears(20));
            gen.SetPublicKey(pair.Public);
            gen.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(true));
            var cert = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private));
            Save(new Dictionary<string, string>
            {
                ["serial"] = serial.ToString(),
                ["pin"] = "123456",
                ["pin-retries"] = "3",
                ["management-key"] = Hex.ToHexString(SampleKeyCollector.GetDefaultValue("01 02 ... 08 three times")),
                ["attestation-key"] = Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo(pair.Private).GetDerEncoded()),
                ["attestation-cert"] = Convert.ToBase64String(cert.GetEncoded()),
            });
        }
    }

    public static class SampleKeyCollector
    {
        /// <summary>The factory default named by its description.</summary>
        public static byte[] GetDefaultValue(string name)
        {
            if (name == "01 02 ... 08 three times")
            {
                return Hex.Decode("010203040506070801020304050607080102030405060708");
            }
            throw new ArgumentException("No default value for " + name);
        }
    }

    public static class KeyConverter
    {
        public static string ByteArrayToString(byte[] value)
        {
            return Hex.ToHexString(value).ToUpperInvariant();
        }
    }

    public static class Program
    {
        /// <summary>`init [folder]` plugs in a new device (folder: YUBIKEY_DEVICE_DIR if left out).</summary>
        public static int Main(string[] args)
        {
            if (args.Length == 0 || args[0] != "init")
            {
                Console.Error.WriteLine("usage: YubikeyTool.exe init [folder]");
                return 1;
            }
            YubikeyToolImpl.Init(args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("YUBIKEY_DEVICE_DIR"));
            Console.WriteLine("Yubikey stand-in device created in " + Environment.GetEnvironmentVariable("YUBIKEY_DEVICE_DIR"));
            return 0;
        }
    }
}

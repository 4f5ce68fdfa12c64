using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace LanneVex.Tests
{
    /// <summary>Self-signed certificates, a fresh working folder and a free port for the tests' own input.</summary>
    public static class TestCerts
    {
        /// <summary>A new temporary folder, made the current one.</summary>
        public static string Fresh(string prefix)
        {
            string dir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            return dir;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A key as the app makes one (CSR.GenerateKeyPair), so that Mono can carry it, and with D as long
        /// as the modulus: the tests write their keys raw into the PFX and PEM files they make, past the
        /// CSR.KeyForMono that mends D on the app's own keys, and Mono's PFX export loses a key with a short D.
        /// </summary>
        public static AsymmetricCipherKeyPair NewKey(int bits = 2048)
        {
            AsymmetricCipherKeyPair key;
            do
                key = CSR.GenerateKeyPair(bits);
            while (((RsaPrivateCrtKeyParameters)key.Private).Exponent.BitLength <= bits - 8);
            return key;
        }

        /// <summary>A certificate valid for a year with its key, which goes through CSR.KeyForMono as the app's keys do.</summary>
        public static X509Certificate2 WithKey(string cn, params KeyPurposeID[] usages)
        {
            var key = NewKey();
            var rsa = new RSACryptoServiceProvider();
            rsa.ImportParameters(CSR.KeyForMono(DotNetUtilities.ToRSAParameters((RsaPrivateCrtKeyParameters)key.Private)));
            return Make(cn, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), key, usages).CopyWithPrivateKey(rsa);
        }

        public static X509Certificate2 Make(string cn, DateTime notBefore, DateTime notAfter, params KeyPurposeID[] usages)
        {
            return Make(cn, notBefore, notAfter, NewKey(), usages);
        }

        public static X509Certificate2 Make(string cn, DateTime notBefore, DateTime notAfter, AsymmetricCipherKeyPair key, params KeyPurposeID[] usages)
        {
            var gen = new X509V3CertificateGenerator();
            var name = new X509Name("CN=" + cn);
            gen.SetSerialNumber(BigInteger.ProbablePrime(64, new Random()));
            gen.SetIssuerDN(name);
            gen.SetSubjectDN(name);
            gen.SetNotBefore(notBefore);
            gen.SetNotAfter(notAfter);
            gen.SetPublicKey(key.Public);
            if (usages.Length > 0)
                gen.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(usages));
            return new X509Certificate2(DotNetUtilities.ToX509Certificate(gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", key.Private))));
        }
    }
}

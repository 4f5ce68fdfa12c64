using System;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace LanneVex.Tests
{
    /// <summary>Self-signed certificates for the tests' own input.</summary>
    public static class TestCerts
    {
        public static AsymmetricCipherKeyPair NewKey(int bits = 2048)
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), bits));
            return generator.GenerateKeyPair();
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

// Stand-in for an RFC 3161 timestamp authority (the public TSAs in CodeSignForm's list): answers
// timestamp queries posted over HTTP on 127.0.0.1 with tokens signed by its own TSA key, using
// BouncyCastle's TSP classes. The key and its self-signed certificate (critical timeStamping EKU)
// are made at first start and kept in its folder as tsa.key / tsa.crt.
// Run: TsaServer.exe <port> [folder]
using System;
using System.IO;
using System.Net;
using System.Threading;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;

namespace TsaServer
{
    public class TimestampAuthority : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly TimeStampResponseGenerator generator;
        private long serial = DateTime.UtcNow.Ticks;

        /// <summary>The TSA certificate (PEM), for verifiers that must trust it.</summary>
        public string CertificatePath { get; }

        public TimestampAuthority(string folder)
        {
            CertificatePath = Path.Combine(folder, "tsa.crt");
            string keyPath = Path.Combine(folder, "tsa.key");
            if (!File.Exists(CertificatePath) || !File.Exists(keyPath))
                MakeKeyAndCertificate(keyPath);

            AsymmetricCipherKeyPair key;
            X509Certificate cert;
            using (var reader = File.OpenText(keyPath))
                key = (AsymmetricCipherKeyPair)new PemReader(reader).ReadObject();
            using (var reader = File.OpenText(CertificatePath))
                cert = (X509Certificate)new PemReader(reader).ReadObject();

            var tokens = new TimeStampTokenGenerator(key.Private, cert, TspAlgorithms.Sha256, "1.2.3.4.1");
            tokens.SetCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(new[] { cert })));
            generator = new TimeStampResponseGenerator(tokens, TspAlgorithms.Allowed);
        }

        private void MakeKeyAndCertificate(string keyPath)
        {
            var keys = new RsaKeyPairGenerator();
            keys.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair key = keys.GenerateKeyPair();

            var gen = new X509V3CertificateGenerator();
            var name = new X509Name("CN=LanneVex Test TSA");
            gen.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            gen.SetIssuerDN(name);
            gen.SetSubjectDN(name);
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddYears(10));
            gen.SetPublicKey(key.Public);
            gen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature));
            gen.AddExtension(X509Extensions.ExtendedKeyUsage, true, new ExtendedKeyUsage(KeyPurposeID.IdKPTimeStamping));
            X509Certificate cert = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", key.Private));

            using (var writer = File.CreateText(keyPath))
                new PemWriter(writer).WriteObject(key);
            using (var writer = File.CreateText(CertificatePath))
                new PemWriter(writer).WriteObject(cert);
        }

        public void Start(int port)
        {
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }

                using (HttpListenerResponse response = context.Response)
                {
                    try
                    {
                        var body = new MemoryStream();
                        context.Request.InputStream.CopyTo(body);
                        var request = new TimeStampRequest(body.ToArray());
                        byte[] reply = generator.Generate(request, BigInteger.ValueOf(Interlocked.Increment(ref serial)), DateTime.UtcNow).GetEncoded();
                        response.ContentType = "application/timestamp-reply";
                        response.OutputStream.Write(reply, 0, reply.Length);
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine(ex.Message);
                        // A request that fails here gets HTTP 400 and an empty body, while RFC
                        // 3161 has a TSA answer with a TimeStampResp whose status is rejection,
                        // such as badDataFormat.
                        response.StatusCode = 400;
                    }
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main(string[] args)
        {
            string folder = args.Length > 1 ? args[1] : Directory.GetCurrentDirectory();
            using (var tsa = new TimestampAuthority(folder))
            {
                tsa.Start(int.Parse(args[0]));
                Console.WriteLine("TSA on http://127.0.0.1:{0}/ (certificate {1})", args[0], tsa.CertificatePath);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

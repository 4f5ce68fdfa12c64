// Stand-in for the certificate lookup page of www.ssltools.com
// (GET http://www.ssltools.com/certificate_lookup/<host>), which the app's SSL Diagnostics
// (DiagnosticsForm through HTMLParser) reads. It looks the host up for real: it resolves the name,
// connects to the host over TLS, takes the certificate chain the server sends and whether the
// server offers secure renegotiation, checks the name and the chain on this machine, and answers in
// the HTML shape the app reads. It listens on 127.0.0.1 on the port it is given; the TLS port it
// connects to is given too (443 for a real site). A port in the looked-up name is the site's HTTP
// port, which the app checks itself, and is dropped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using BcCertificate = Org.BouncyCastle.X509.X509Certificate;

namespace SslLookup
{
    public class LookupServer : IDisposable
    {
        private const string Path = "/certificate_lookup/";
        private readonly HttpListener listener = new HttpListener();
        private readonly int tlsPort;

        public LookupServer(int port, int tlsPort)
        {
            this.tlsPort = tlsPort;
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            int tlsPort = args.Length > 1 ? int.Parse(args[1]) : 443;
            new LookupServer(port, tlsPort);
            Console.WriteLine("SslLookup: http://127.0.0.1:{0}{1}<host> looks hosts up on TLS port {2}", port, Path, tlsPort);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                byte[] page = new byte[0];
                if (path.StartsWith(Path))
                {
                    page = Encoding.UTF8.GetBytes(Lookup(Uri.UnescapeDataString(path.Substring(Path.Length))));
                    context.Response.ContentType = "text/html; charset=utf-8";
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            }
        }

        private string Lookup(string name)
        {
            string host = name.Split(':')[0];
            StringBuilder html = new StringBuilder("<html><head><title>SSL Certificate Lookup</title></head><body>\n");
            IPAddress ip = null;
            try
            {
                ip = Dns.GetHostAddresses(host).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            }
            catch (SocketException)
            {
            }

            if (ip == null)
            {
                html.AppendFormat("Invalid Domain Name {0}<br>\n", host);
            }
            else
            {
                html.AppendFormat("Valid Domain Name IP Resolves To {0}<br>\n", ip);
                Probe probe = new Probe(host);
                try
                {
                    using (TcpClient tcp = new TcpClient())
                    {
                        tcp.Connect(ip, tlsPort);
                        TlsClientProtocol tls = new TlsClientProtocol(tcp.GetStream(), new SecureRandom());
                        tls.Connect(probe);
                        tls.Close();
                    }
                }
                catch (Exception)
                {
                }

                if (probe.Chain.Count == 0)
                {
                    html.AppendFormat("Can not find SSL Certificate on {0} port {1}.<br>\n", host, tlsPort);
                }
                else
                {
                    Describe(html, host, probe);
                }
            }
            html.Append("<form action=\"/certificate_lookup/\" method=\"get\"><input type=\"text\" name=\"host\"><input type=\"submit\" value=\"Lookup\"></form>\n</body></html>\n");
            return html.ToString();
        }

        private static void Describe(StringBuilder html, string host, Probe probe)
        {
            BcCertificate leaf = probe.Chain[0];
            X509Certificate2 leaf2 = new X509Certificate2(leaf.GetEncoded());
            List<string> names = new List<string>();
            if (leaf.GetSubjectAlternativeNames() != null)
            {
                // Addresses come as "#" and their bytes in hex.
                foreach (IList entry in leaf.GetSubjectAlternativeNames())
                {
                    string value = entry[1].ToString();
                    names.Add((int)entry[0] == 7 ? new IPAddress(Hex.Decode(value.Substring(1))).ToString() : value);
                }
            }
            string commonName = leaf2.GetNameInfo(X509NameType.SimpleName, false);
            bool nameListed = (names.Count > 0 ? names : new List<string> { commonName }).Any(n => NameMatches(n, host));

            RsaKeyParameters rsa = leaf.GetPublicKey() as RsaKeyParameters;
            int keyLength = rsa != null ? rsa.Modulus.BitLength : ((ECPublicKeyParameters)leaf.GetPublicKey()).Parameters.Curve.FieldSize;
            int days = (int)Math.Floor((leaf.NotAfter - DateTime.UtcNow).TotalDays);

            X509Chain chain = new X509Chain();
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            foreach (BcCertificate cert in probe.Chain)
            {
                chain.ChainPolicy.ExtraStore.Add(new X509Certificate2(cert.GetEncoded()));
            }
            bool trusted = chain.Build(leaf2);

            html.AppendFormat("Common Name : {0}<br>\n", commonName);
            html.AppendFormat("Subject Alternative Names : {0}<br>\n", string.Join(", ", names));
            html.AppendFormat("Issuer Name : {0}<br>\n", leaf2.GetNameInfo(X509NameType.SimpleName, true));
            html.AppendFormat("Serial Number : {0}<br>\n", leaf.SerialNumber.ToString(16));
            html.AppendFormat("SHA1 Thumbprint : {0}<br>\n", leaf2.Thumbprint);
            html.AppendFormat("Key Length : {0} bit<br>\n", keyLength);
            html.AppendFormat("Signature Algorithm : {0}<br>\n", leaf.SigAlgName);
            html.AppendFormat("Secure Renegotiation: {0}<br>\n", probe.SecureRenegotiation ? "Supported" : "Not supported");
            html.AppendFormat("<br>This certificate {0}.<br>\n", days >= 0 ? string.Format("expires in {0} days", days) : string.Format("expired {0} days ago", -days));
            html.AppendFormat("<br>{0} : The hostname ({1}) {2} listed in the certificate.<br>\n", nameListed ? "Correct" : "Incorrect", host, nameListed ? "is" : "is not");
            html.AppendFormat("<br>{0} : The certificate chain {1} trusted on this machine.<br>\n", trusted ? "Correct" : "Incorrect", trusted ? "is" : "is not");
            foreach (BcCertificate cert in probe.Chain)
            {
                X509Certificate2 cert2 = new X509Certificate2(cert.GetEncoded());
                html.Append("<img src=\"/images/generic-server-cert.gif\" alt=\"certificate\"><br>\n");
                html.AppendFormat("Subject : {0}<br>\n", cert2.GetNameInfo(X509NameType.SimpleName, false));
                html.AppendFormat("Issuer Name : {0}", cert2.GetNameInfo(X509NameType.SimpleName, true));
                html.AppendFormat("<br>Valid from {0:MMMM d, yyyy} to {1:MMMM d, yyyy}<br>\n", cert2.NotBefore, cert2.NotAfter);
            }
            html.AppendFormat("<br>SSL Certificate {0}.<br>\n", nameListed && trusted && days >= 0 ? "is installed correctly" : "is not installed correctly");
        }

        private static bool NameMatches(string name, string host)
        {
            if (name.StartsWith("*."))
            {
                int dot = host.IndexOf('.');
                return dot > 0 && string.Equals(name.Substring(1), host.Substring(dot), StringComparison.OrdinalIgnoreCase);
            }
            return string.Equals(name, host, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A TLS client that keeps the chain the server sends and whether it offers secure
        /// renegotiation; it needs no trust to do so.
        /// </summary>
        private class Probe : DefaultTlsClient, TlsAuthentication
        {
            private readonly string host;
            public readonly List<BcCertificate> Chain = new List<BcCertificate>();
            public bool SecureRenegotiation;

            public Probe(string host)
            {
                this.host = host;
            }

            public override IDictionary GetClientExtensions()
            {
                IDictionary extensions = TlsExtensionsUtilities.EnsureExtensionsInitialised(base.GetClientExtensions());
                IPAddress address;
                if (!IPAddress.TryParse(host, out address))
                {
                    TlsExtensionsUtilities.AddServerNameExtension(extensions, new ServerNameList(new ArrayList { new ServerName(NameType.host_name, host) }));
                }
                return extensions;
            }

            public override TlsAuthentication GetAuthentication()
            {
                return this;
            }

            public override void NotifySecureRenegotiation(bool secureRenegotiation)
            {
                SecureRenegotiation = secureRenegotiation;
            }

            public void NotifyServerCertificate(Certificate serverCertificate)
            {
                foreach (var structure in serverCertificate.GetCertificateList())
                {
                    Chain.Add(new BcCertificate(structure));
                }
            }

            public TlsCredentials GetClientCredentials(Org.BouncyCastle.Crypto.Tls.CertificateRequest certificateRequest)
            {
                return null;
            }
        }
    }
}

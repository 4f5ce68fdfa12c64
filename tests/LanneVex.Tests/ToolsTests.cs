/*
 * Tests the app's certificate tools with xUnit, using a throwaway CA root and a "localhost" leaf
 * built with BouncyCastle and written out as PFX, PEM, PKCS#7 or CSR text. Each test gives the app
 * forms input, calls their event handlers by name, then checks the expected message texts, the
 * files written and the certificate stores. The static keys, Root and Leaf are shared by every
 * test, so all tests see the same chain. Tests that add to a store remove their additions in
 * finally blocks. The nested Site class serves plain and TLS HTTP on loopback for the diagnostics
 * and server-certificate tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using SslLookup;
using Xunit;

namespace LanneVex.Tests
{
    /// <summary>The certificate tools: import, export, convert, merge, match, intermediates,
    /// diagnostics, server certificates, CSR view, auto-install and Fiddler clean-up.</summary>
    public class ToolsTests
    {
        /// <summary>
        /// Static initializers run in textual order, so these keys must stay declared before Root
        /// and Leaf, whose initializers read RootKey and LeafKey.
        /// </summary>
        static readonly AsymmetricCipherKeyPair RootKey = TestCerts.NewKey(), LeafKey = TestCerts.NewKey(), OtherKey = TestCerts.NewKey();
        /// <summary>
        /// The GUID in the common name gives the root a new subject on each run. A null issuer
        /// makes Issue self-sign it as a CA.
        /// </summary>
        static readonly X509Certificate2 Root = Issue("i5 tools root " + Guid.NewGuid().ToString("N"), RootKey, null, null);
        /// <summary>
        /// Leaf is signed with RootKey and names Root as issuer, so the two form a two-link chain;
        /// "localhost" fits the loopback Site that serves it.
        /// </summary>
        static readonly X509Certificate2 Leaf = Issue("localhost", LeafKey, Root, RootKey);

        /// <summary>
        /// Builds a one-year certificate that started a day ago. With a null issuer it is a
        /// self-signed CA; otherwise it is an end-entity certificate signed by issuerKey.
        /// </summary>
        static X509Certificate2 Issue(string cn, AsymmetricCipherKeyPair key, X509Certificate2 issuer, AsymmetricCipherKeyPair issuerKey)
        {
            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(BigInteger.ProbablePrime(64, new Random()));
            // Copying the issuer's subject DN, not rebuilding "CN=" + name, keeps the issuer field
            // byte-equal to the root's subject, which chain building compares.
            gen.SetIssuerDN(issuer == null ? new X509Name("CN=" + cn) : DotNetUtilities.FromX509Certificate(issuer).SubjectDN);
            gen.SetSubjectDN(new X509Name("CN=" + cn));
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddYears(1));
            gen.SetPublicKey(key.Public);
            // Only the self-issued root gets the critical BasicConstraints with CA true. Leaves
            // instead carry their common name as a DNS subject alternative name, which TLS
            // host-name checks use.
            if (issuer == null)
                gen.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(true));
            else
                gen.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(new GeneralName(GeneralName.DnsName, cn)));
            // issuerKey ?? key picks the signing key: a root signs itself, a leaf is signed by its
            // issuer. Round-tripping through the DER encoding yields a plain X509Certificate2
            // without a private key.
            return new X509Certificate2(gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", (issuerKey ?? key).Private)).GetEncoded());
        }

        /// <summary>
        /// Writes a PKCS#12 holding one key entry, alias "site", whose chain is Leaf then Root.
        /// This is why the import test expects 2 of 2 certificates and why loading the bytes as one
        /// X509Certificate2 gives the leaf.
        /// </summary>
        static byte[] Pfx(string password)
        {
            var store = new Pkcs12Store();
            store.SetKeyEntry("site", new AsymmetricKeyEntry(LeafKey.Private), new[] { Leaf, Root }.Select(c => new X509CertificateEntry(DotNetUtilities.FromX509Certificate(c))).ToArray());
            var stream = new MemoryStream();
            store.Save(stream, password.ToCharArray(), new SecureRandom());
            return stream.ToArray();
        }

        /// <summary>
        /// PemWriter only takes BouncyCastle objects, so an X509Certificate2 is converted first.
        /// Keys, key pairs and certification requests are written as they are.
        /// </summary>
        static string Pem(object o)
        {
            var text = new StringWriter();
            new PemWriter(text).WriteObject(o is X509Certificate2 c ? DotNetUtilities.FromX509Certificate(c) : o);
            return text.ToString();
        }

        static string Csr(string cn)
        {
            // The request carries CN plus O=I5 Tools and is signed with LeafKey. That is why the
            // viewer can show "I5 Tools" and 2048 bits, and why the matcher pairs it with Leaf.
            return Pem(new Pkcs10CertificationRequest("SHA256WITHRSA", new X509Name("CN=" + cn + ",O=I5 Tools"), LeafKey.Public, null, LeafKey.Private));
        }

        static string Fresh()
        {
            return TestCerts.Fresh("i5-tools-");
        }

        /// <summary>Types the password and presses OK once the handler has returned, so that a
        /// message box OK opens is answered too.</summary>
        static void Password(Ui ui, PfxPasswordForm form, string password)
        {
            // The text is set at once, but the OK handler is deferred, as the summary above says.
            Ui.Field<TextBox>(form, "txPassword").Text = password;
            ui.Later(form, () => Ui.Call(form, "btnOK_Click", null, EventArgs.Empty));
        }

        static void Click(Form form, string handler)
        {
            Ui.Call(form, handler, null, EventArgs.Empty);
        }

        static X509Certificate2 Find(StoreName name, StoreLocation location, string thumbprint, bool remove)
        {
            // The store is opened ReadWrite even for a plain lookup because the same call may
            // remove the match.
            var store = new X509Store(name, location);
            store.Open(OpenFlags.ReadWrite);
            // Passing validOnly false lets untrusted, self-signed test certificates be found.
            var found = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false).Cast<X509Certificate2>().FirstOrDefault();
            // The certificate found is returned even after removal, so one call can both test
            // presence and clean up.
            if (found != null && remove) store.Remove(found);
            store.Close();
            return found;
        }

        [Fact]
        public void ImportPutsAPfxAndItsChainIntoTheChosenStoreAfterAWrongPassword()
        {
            // Fresh makes the temporary folder current, so relative names such as "site.pfx" here
            // and in the assertions resolve inside it.
            string dir = Fresh();
            File.WriteAllBytes("site.pfx", Pfx("secret"));
            try
            {
                using (var ui = new Ui())
                using (var form = new MainForm())
                {
                    // The first password form gets a wrong password and the second the right one.
                    // The store form takes entry 0 of both combo boxes and closes with OK.
                    ui.File(Path.Combine(dir, "site.pfx"))
                      .On<PfxPasswordForm>(f => Password(ui, f, "wrong"))
                      .On<PfxPasswordForm>(f => Password(ui, f, "secret"))
                      .On<Wizard.StoreForm>(f => { Ui.Field<ComboBox>(f, "cbStoreName").SelectedIndex = 0; Ui.Field<ComboBox>(f, "cbStoreLoc").SelectedIndex = 0; f.DialogResult = DialogResult.OK; });
                    Click(form, "tsClassic_Click");
                    // The expected texts are the rejection of the wrong password followed by the
                    // import report for both PFX certificates.
                    Assert.Equal(new[] { "The specified password is not correct!", "The import was successful: 2 of 2 certificates added." }, ui.Messages);
                }
                // Entry 0 of both combo boxes must map to AddressBook under CurrentUser for these
                // lookups to succeed.
                Assert.NotNull(Find(StoreName.AddressBook, StoreLocation.CurrentUser, Leaf.Thumbprint, false));
                Assert.NotNull(Find(StoreName.AddressBook, StoreLocation.CurrentUser, Root.Thumbprint, false));
            }
            finally
            {
                // With the key Mono keeps for the imported certificate (CSR.KeepKeyForMono).
                RequestTests.Remove(new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser), Leaf.Thumbprint);
                // Both thumbprints are removed in finally, so a failed assertion still leaves the
                // store as it was.
                RequestTests.Remove(new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser), Root.Thumbprint);
            }
        }

        [Fact]
        public void ExportWritesAPfxWithTheKeyOrACerWithout()
        {
            string dir = Fresh();
            // Exportable is needed so the wizard can write the private key back out into a PFX.
            var cert = new X509Certificate2(Pfx("x"), "x", X509KeyStorageFlags.Exportable);
            using (var ui = new Ui())
            {
                // The first run answers Yes and expects a PFX protected by "exported". The second
                // run answers No and expects a bare CER.
                ui.Answer(DialogResult.Yes).File(Path.Combine(dir, "out.pfx")).On<PfxPasswordForm>(f => Password(ui, f, "exported"));
                Wizard.InvokeExportWizard(cert);
                ui.Answer(DialogResult.No).File(Path.Combine(dir, "out.cer"));
                Wizard.InvokeExportWizard(cert);
                // Only the message of the second export is checked here. The first export is
                // verified through the file it wrote.
                Assert.Equal("Certificate was successfully exported!\nFile saved as out.cer.", ui.Messages.Last());
            }
            var pfx = new X509Certificate2(Path.Combine(dir, "out.pfx"), "exported");
            Assert.True(pfx.HasPrivateKey);
            Assert.Equal(Leaf.Thumbprint, pfx.Thumbprint);
            // A CER written without the key holds only the DER bytes of the PFX's key certificate,
            // which is Leaf.
            Assert.Equal(Leaf.RawData, File.ReadAllBytes("out.cer"));
        }

        /// <summary>Picks the source (a PFX: a wrong password first, then the right one), the
        /// format and the target (a PFX: with its new password) in the form.</summary>
        static void ConvertFile(Ui ui, ConvertForm form, string source, string format, string target, string sourcePassword = null, string targetPassword = null)
        {
            // Clearing first keeps inputs left from a previous call in the same form from reaching
            // this one.
            ui.Forget();
            ui.File(source);
            if (sourcePassword != null)
                ui.On<PfxPasswordForm>(f => Password(ui, f, "wrong")).On<PfxPasswordForm>(f => Password(ui, f, sourcePassword));
            Click(form, "btnBrowse_Click");
            var formats = Ui.Field<ComboBox>(form, "cbFormat");
            // The format is chosen by name prefix, and Single throws unless exactly one listed
            // CertType name starts with it. For example, "PEM" must begin exactly one name.
            formats.SelectedItem = formats.Items.Cast<CertType>().Single(t => t.Name.StartsWith(format));
            ui.Forget();
            ui.File(target);
            if (targetPassword != null)
                ui.On<PfxPasswordForm>(f => Password(ui, f, targetPassword));
            // The target file and any new PFX password are set up before the convert handler runs.
            Click(form, "btnConvert_Click");
        }

        [Fact]
        public void ConvertTurnsAPfxIntoPemAndPemIntoPfxPkcs7AndDer()
        {
            string dir = Fresh();
            File.WriteAllBytes("site.pfx", Pfx("secret"));
            using (var ui = new Ui())
            using (var form = new ConvertForm())
            {
                form.Show();
                // The PFX-to-PEM step also walks the wrong-then-right password path. The later
                // steps all read the PEM it produces.
                ConvertFile(ui, form, Path.Combine(dir, "site.pfx"), "PEM", Path.Combine(dir, "site.pem"), "secret");
                ConvertFile(ui, form, Path.Combine(dir, "site.pem"), "PFX", Path.Combine(dir, "again.pfx"), null, "again");
                ConvertFile(ui, form, Path.Combine(dir, "site.pem"), "PKCS#7", Path.Combine(dir, "site.p7b"));
                ConvertFile(ui, form, Path.Combine(dir, "site.pem"), "DER", Path.Combine(dir, "site.der"));
                // Five texts in all are expected across the four conversions, with the DER
                // conversion reporting last.
                Assert.Equal(5, ui.Messages.Count);
                Assert.Equal("Certificate was successfully converted!\nFile saved as site.der.", ui.Messages.Last());
            }
            // The PEM holds, in order, the leaf certificate, the root certificate and the key
            // pair, so the three reads below depend on that order.
            var reader = new PemReader(new StringReader(File.ReadAllText("site.pem")));
            Assert.Equal(Leaf.RawData, ((Org.BouncyCastle.X509.X509Certificate)reader.ReadObject()).GetEncoded());
            Assert.Equal(Root.RawData, ((Org.BouncyCastle.X509.X509Certificate)reader.ReadObject()).GetEncoded());
            // The key is compared by modulus because the parsed key pair is a different object
            // from LeafKey.
            Assert.Equal(((RsaKeyParameters)LeafKey.Private).Modulus, ((RsaKeyParameters)((AsymmetricCipherKeyPair)reader.ReadObject()).Private).Modulus);
            var pfx = new X509Certificate2(Path.Combine(dir, "again.pfx"), "again");
            Assert.True(pfx.HasPrivateKey);
            Assert.Equal(Leaf.Thumbprint, pfx.Thumbprint);
            // The PKCS#7 bundle must hold both chain certificates. GetMatches(null) returns every
            // certificate in the collection.
            Assert.Equal(2, new CmsSignedData(File.ReadAllBytes("site.p7b")).GetCertificates("Collection").GetMatches(null).Count);
            Assert.Equal(Leaf.RawData, File.ReadAllBytes("site.der"));
        }

        [Fact]
        public void ConvertRefusesAFileItCannotReadAndAPfxWithoutItsPassword()
        {
            string dir = Fresh();
            // A text file that is no certificate in any format drives the first rejection.
            File.WriteAllText("notes.txt", "not a certificate");
            File.WriteAllBytes("site.pfx", Pfx("secret"));
            using (var ui = new Ui())
            using (var form = new ConvertForm())
            {
                form.Show();
                ui.File(Path.Combine(dir, "notes.txt"));
                Click(form, "btnBrowse_Click");
                ui.Forget();
                // Cancelling the password form leaves the PFX unreadable, which gives the second
                // rejection.
                ui.File(Path.Combine(dir, "site.pfx")).On<PfxPasswordForm>(f => Ui.Field<Button>(f, "btnCancel").PerformClick());
                Click(form, "btnBrowse_Click");
                Assert.Equal(new[] { "Please select a valid certificate for conversion!", "Selected certificate cannot be opened without a correct password!" }, ui.Messages);
                // After both failed loads the convert button must still be disabled.
                Assert.False(Ui.Field<Button>(form, "btnConvert").Enabled);
            }
        }

        [Fact]
        public void MergeRefusesAnotherKeyAndWritesTheMatchingOneIntoAPfxBesideTheCertificate()
        {
            string dir = Fresh();
            File.WriteAllText("site.crt", Pem(Leaf));
            // OtherKey is a valid RSA key that belongs to no test certificate, so merging it with
            // Leaf must fail.
            File.WriteAllText("other.key", Pem(OtherKey.Private));
            File.WriteAllText("site.key", Pem(LeafKey.Private));
            using (var ui = new Ui())
            using (var form = new CertMergeForm())
            {
                form.Show();
                Application.DoEvents();
                ui.File(Path.Combine(dir, "site.crt"));
                Click(form, "btnLoad_Click");
                ui.Forget();
                ui.File(Path.Combine(dir, "other.key"));
                Click(form, "btnLoadPayload_Click");
                Click(form, "btnMerge_Click");
                ui.Forget();
                ui.File(Path.Combine(dir, "site.key")).On<PfxPasswordForm>(f => Password(ui, f, "merged"));
                Click(form, "btnLoadPayload_Click");
                Click(form, "btnMerge_Click");
                // The output name site.pfx is the certificate's file name with its extension
                // changed, written beside it in the same folder.
                Assert.Equal(new[] { "Private key does not correspond to public key in certificate", "Certificate and Private Key were successfully merged!\nFile saved as site.pfx." }, ui.Messages);
            }
            var pfx = new X509Certificate2(Path.Combine(dir, "site.pfx"), "merged");
            Assert.True(pfx.HasPrivateKey);
            Assert.Equal(Leaf.Thumbprint, pfx.Thumbprint);
        }

        [Fact]
        public void MergeOfABundleWithTheRootFirstPutsTheKeysCertificateFirst()
        {
            string dir = Fresh();
            var cms = new CmsSignedDataGenerator();
            // The bundle lists Root before Leaf on purpose. The merge must still put the key's own
            // certificate first.
            cms.AddCertificates(Org.BouncyCastle.X509.Store.X509StoreFactory.Create("Certificate/Collection",
                new Org.BouncyCastle.X509.Store.X509CollectionStoreParameters(new[] { Root, Leaf }.Select(DotNetUtilities.FromX509Certificate).ToList())));
            // The certificates-only PKCS#7 has empty content and is wrapped in PEM armour, with
            // the base64 broken into lines.
            File.WriteAllText("site.p7b", "-----BEGIN PKCS7-----\n" + Convert.ToBase64String(cms.Generate(new CmsProcessableByteArray(new byte[0])).GetEncoded(), Base64FormattingOptions.InsertLineBreaks) + "\n-----END PKCS7-----\n");
            File.WriteAllText("site.key", Pem(LeafKey.Private));
            using (var ui = new Ui())
            using (var form = new CertMergeForm())
            {
                form.Show();
                Application.DoEvents();
                ui.File(Path.Combine(dir, "site.p7b"));
                Click(form, "btnLoad_Click");
                ui.Forget();
                ui.File(Path.Combine(dir, "site.key")).On<PfxPasswordForm>(f => Password(ui, f, "merged"));
                Click(form, "btnLoadPayload_Click");
                Click(form, "btnMerge_Click");
                Assert.Equal(new[] { "Certificate and Private Key were successfully merged!\nFile saved as site.pfx." }, ui.Messages);
            }
            using (var file = File.OpenRead(Path.Combine(dir, "site.pfx")))
            {
                var pfx = new Pkcs12Store(file, "merged".ToCharArray());
                // Single fails unless the merged PFX has exactly one key entry.
                string alias = pfx.Aliases.Cast<string>().Single(pfx.IsKeyEntry);
                // The key entry's certificate must be Leaf even though the bundle started with the
                // root. Its chain must still have both certificates.
                Assert.Equal(Leaf.RawData, pfx.GetCertificate(alias).Certificate.GetEncoded());
                Assert.Equal(2, pfx.GetCertificateChain(alias).Length);
            }
        }

        [Fact]
        public void MergeRefusesAnEcKeyAndOneCutShort()
        {
            string dir = Fresh();
            var ec = new Org.BouncyCastle.Crypto.Generators.ECKeyPairGenerator();
            // A 256-bit EC key is made because the merge accepts RSA keys only.
            ec.Init(new KeyGenerationParameters(new SecureRandom(), 256));
            File.WriteAllText("ec.key", Pem(ec.GenerateKeyPair().Private));
            using (var ui = new Ui())
            using (var form = new CertMergeForm())
            {
                form.Show();
                Application.DoEvents();
                ui.File(Path.Combine(dir, "ec.key"));
                Click(form, "btnLoadPayload_Click");
                // The certificate and key boxes are filled directly, bypassing the loaders, so the
                // merge handler sees the EC key itself.
                Ui.Field<TextBox>(form, "txCert").Text = Pem(Leaf);
                Ui.Field<TextBox>(form, "txPrivateKey").Text = File.ReadAllText("ec.key");
                Click(form, "btnMerge_Click");
                string rsa = Pem(TestCerts.NewKey().Private);
                // Cutting the text just before "-----END" drops the PEM footer, leaving a
                // truncated RSA key.
                Ui.Field<TextBox>(form, "txPrivateKey").Text = rsa.Substring(0, rsa.IndexOf("-----END"));
                Click(form, "btnMerge_Click");
                // The same text is expected three times, once per attempt: loading the EC file,
                // merging the pasted EC key and merging the truncated RSA key.
                Assert.Equal(Enumerable.Repeat("Invalid private key object", 3), ui.Messages);
            }
        }

        [Fact]
        public void MatcherTellsAMatchingKeyFromAnotherOffersTheMergeAndMatchesACsr()
        {
            using (var ui = new Ui())
            {
                // This matcher starts with Leaf preset as its certificate and compares pasted
                // private keys against it.
                using (var form = new CertMatcherForm(new ToolStripMenuItem("Certificate and Private Key"), Leaf))
                {
                    form.Show();
                    Application.DoEvents();
                    Ui.Field<TextBox>(form, "txPayload").Text = Pem(OtherKey.Private);
                    Click(form, "btnMatch_Click");
                    Ui.Field<TextBox>(form, "txPayload").Text = Pem(LeafKey.Private);
                    // Answering No declines the merge the matcher offers after a match, so no
                    // merge form opens.
                    ui.Answer(DialogResult.No);
                    Click(form, "btnMatch_Click");
                }
                using (var form = new CertMatcherForm(new ToolStripMenuItem("Certificate and CSR"), null))
                {
                    form.Show();
                    Application.DoEvents();
                    Ui.Field<TextBox>(form, "txCert").Text = Pem(Leaf);
                    // The CSR is signed with LeafKey, so its public key equals Leaf's and the
                    // match succeeds.
                    Ui.Field<TextBox>(form, "txPayload").Text = Csr("match.i5.test");
                    Click(form, "btnMatch_Click");
                }
                Assert.Equal(new[] { "The Certificate and Private Key do not match!", "The Certificate and Private Key match!\nDo you want to merge them into a single certificate?", "The Certificate and CSR match!" }, ui.Messages);
            }
        }

        [Fact]
        public void IntermediatesAreAddedOnceWithALogAndThenReportedUpToDateFromTheWindowMenu()
        {
            Fresh();
            // Every static byte[] property of the app's resources is treated as a bundled
            // intermediate certificate. Only their thumbprints are kept.
            var bundled = typeof(MainForm).Assembly.GetType("LanneVex.Properties.Resources").GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
                .Where(p => p.PropertyType == typeof(byte[])).Select(p => new X509Certificate2((byte[])p.GetValue(null)).Thumbprint).ToList();
            // Bundled intermediates already in the LocalMachine CA store are removed first so the
            // install has something to add. The list records which ones were there.
            var present = bundled.Where(t => Find(StoreName.CertificateAuthority, StoreLocation.LocalMachine, t, true) != null).ToList();
            try
            {
                using (var ui = new Ui())
                using (var form = new MainForm())
                {
                    ui.Answer(DialogResult.Yes);
                    Click(form, "tsInstallIntermediateCerts_Click");
                    // Every bundled thumbprint must be in the store after the install.
                    Assert.All(bundled, t => Assert.NotNull(Find(StoreName.CertificateAuthority, StoreLocation.LocalMachine, t, false)));
                    // The window menu's update command (CustomCtxMenu) arrives as WM_SYSCOMMAND.
                    Ui.Call(form, "WndProc", Message.Create(form.Handle, 0x112, (IntPtr)0x1000, IntPtr.Zero));
                    // Index 1 holds the install log naming each added certificate, and index 2 the
                    // report that nothing is left to add.
                    Assert.Equal(3, ui.Messages.Count);
                    Assert.Contains("- added DormeNix DV CA 2", ui.Messages[1]);
                    Assert.Equal("This computer has the latest certificates installed.", ui.Messages[2]);
                }
            }
            finally
            {
                // Only certificates that were absent before the test are removed. Those found
                // present were reinstalled by the app, so the store ends as it began.
                bundled.Except(present).ToList().ForEach(t => Find(StoreName.CertificateAuthority, StoreLocation.LocalMachine, t, true));
            }
        }

        /// <summary>An HTTP and an HTTPS listener on 127.0.0.1 answering every request with 200
        /// and a Server header.</summary>
        sealed class Site : IDisposable
        {
            /// <summary>
            /// Port 0 lets the OS pick a free port. The properties read the port actually bound,
            /// which is only known after Start.
            /// </summary>
            readonly TcpListener http = new TcpListener(IPAddress.Loopback, 0), https = new TcpListener(IPAddress.Loopback, 0);
            public int HttpPort => ((IPEndPoint)http.LocalEndpoint).Port;
            public int HttpsPort => ((IPEndPoint)https.LocalEndpoint).Port;

            public Site()
            {
                // The HTTP listener answers in plain text. The HTTPS one presents the certificate
                // loaded from the test PFX together with its key.
                Serve(http, null);
                Serve(https, new X509Certificate2(Pfx("x"), "x"));
            }

            void Serve(TcpListener listener, X509Certificate2 cert)
            {
                listener.Start();
                // A background thread does not keep the test process alive. Its accept loop ends
                // when Dispose stops the listener and AcceptTcpClient throws.
                new Thread(() =>
                {
                    while (true)
                    {
                        TcpClient client;
                        try { client = listener.AcceptTcpClient(); } catch { return; }
                        // Each connection is handled on the thread pool, so a slow TLS handshake
                        // does not hold up the next accept.
                        ThreadPool.QueueUserWorkItem(_ =>
                        {
                            try
                            {
                                using (client)
                                {
                                    Stream stream = client.GetStream();
                                    if (cert != null)
                                    {
                                        var ssl = new SslStream(stream);
                                        ssl.AuthenticateAsServer(cert);
                                        stream = ssl;
                                    }
                                    var reader = new StreamReader(stream);
                                    // Request lines are read until the blank line ending the
                                    // headers. A null at end of stream also stops the loop.
                                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                                    // Content-Length 0 with Connection: close lets a client finish
                                    // reading at once. The Server header is what diagnostics
                                    // reports.
                                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nServer: i5-site\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                                    stream.Write(answer, 0, answer.Length);
                                    stream.Flush();
                                }
                            }
                            catch { }
                        });
                    }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Stopping both listeners ends their accept threads. Connections already being
            /// answered finish on their own.
            /// </summary>
            public void Dispose()
            {
                http.Stop();
                https.Stop();
            }
        }

        [Fact]
        public void DiagnosticsShowsTheLookedUpCertificateChainAndServerAndRefusesADeadAddress()
        {
            // The port is taken and released again, so nothing listens on it and connecting to it
            // fails.
            int dead = TestCerts.FreePort();
            using (var site = new Site())
            using (new LookupServer(18550, site.HttpsPort))
            using (var ui = new Ui())
            using (var form = new DiagnosticsForm())
            {
                form.Show();
                var tree = Ui.Field<TreeView>(form, "tvResults");
                Ui.Field<TextBox>(form, "txURL").Text = "localhost:" + site.HttpPort;
                Click(form, "btnGet_Click");
                TreeNode root = tree.Nodes[0];
                // The root node shows the entered address with the IP it resolved to. Its five
                // children are fixed in the order asserted next.
                Assert.Equal("localhost:" + site.HttpPort + " (IP resolves to 127.0.0.1)", root.Text);
                Assert.Equal(new[] { "General", "Security", "Other", "Certificate chain", "Status" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("Common Name: localhost", root.Nodes[0].Nodes[0].Text);
                Assert.Equal("SHA1 Thumbprint: " + Leaf.Thumbprint, root.Nodes[1].Nodes[1].Text);
                Assert.Equal(Root.GetNameInfo(X509NameType.SimpleName, false), root.Nodes[3].Nodes[0].Text);
                Assert.Equal("Subject: localhost", root.Nodes[3].Nodes[0].Nodes[0].Text);
                // The last status entry names the web server from the Server header Site sends.
                Assert.Equal("Web server is i5-site", root.Nodes[4].Nodes.Cast<TreeNode>().Last().Text);
                Ui.Field<TextBox>(form, "txURL").Text = "localhost:" + dead;
                Click(form, "btnGet_Click");
                // After the dead address the results tree is empty and one error text is expected.
                Assert.Empty(tree.Nodes);
                Assert.Equal(new[] { "Please make sure that the entered server address is valid!" }, ui.Messages);
            }
        }

        [Fact]
        public void ServerCertificatesListsTheChainAndSavesOneAsCer()
        {
            string dir = Fresh();
            // Mono's TLS trusts the hashed roots in new-certs/Trust; its chain builder, the Root store.
            string rootPem = Path.Combine(dir, "root.pem");
            File.WriteAllText(rootPem, Pem(Root));
            // openssl prints the root's subject hash. The root is saved as hash plus ".0", the
            // name format of OpenSSL hashed certificate directories.
            var openssl = Process.Start(new ProcessStartInfo("openssl", "x509 -hash -noout -in " + rootPem) { RedirectStandardOutput = true, UseShellExecute = false });
            string trusted = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust");
            Directory.CreateDirectory(trusted);
            trusted = Path.Combine(trusted, openssl.StandardOutput.ReadLine().Trim() + ".0");
            File.Copy(rootPem, trusted);
            var roots = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            roots.Open(OpenFlags.ReadWrite);
            // The root is also added to the CurrentUser Root store. The finally block undoes this
            // and deletes the trust file.
            roots.Add(Root);
            try
            {
                using (var site = new Site())
                using (var ui = new Ui())
                using (var form = new ServerForm())
                {
                    form.Show();
                    Ui.Field<TextBox>(form, "txURL").Text = "localhost:" + site.HttpsPort;
                    Click(form, "btnGet_Click");
                    var list = Ui.Field<ListView>(form, "lvCert");
                    // The list is expected with the root first, then the leaf.
                    Assert.Equal(new[] { Root.GetNameInfo(X509NameType.SimpleName, false), "localhost" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                    // The second row, the leaf, is selected, so the saved CER must equal Leaf's
                    // bytes.
                    list.Items[1].Selected = true;
                    ui.File(Path.Combine(dir, "server.cer"));
                    Click(form, "btnSave_Click");
                    Assert.Equal(new[] { "File successfully saved as server.cer." }, ui.Messages);
                }
                Assert.Equal(Leaf.RawData, File.ReadAllBytes("server.cer"));
            }
            finally
            {
                roots.Remove(Root);
                roots.Close();
                File.Delete(trusted);
            }
        }

        [Fact]
        public void ViewCertificateRequestDecodesAPastedCsrAndRefusesABrokenOne()
        {
            using (var ui = new Ui())
            using (var form = new ViewCSRForm())
            {
                form.Show();
                Application.DoEvents();
                string csr = Csr("view.i5.test");
                Ui.Field<TextBox>(form, "txCSR").Text = csr;
                Click(form, "btnDecode_Click");
                Assert.Equal("view.i5.test", Ui.Field<TextBox>(form, "txCommonName").Text);
                Assert.Equal("I5 Tools", Ui.Field<TextBox>(form, "txOrg").Text);
                // 2048 comes from LeafKey, which TestCerts.NewKey made with its default size.
                Assert.Equal("2048", Ui.Field<TextBox>(form, "txKeySize").Text);
                // Half the CSR text cannot be decoded. The decoded fields are expected to be
                // cleared.
                Ui.Field<TextBox>(form, "txCSR").Text = csr.Substring(0, csr.Length / 2);
                Click(form, "btnDecode_Click");
                Assert.Equal(new[] { "Please select a valid CSR file to decode!" }, ui.Messages);
                Assert.Equal("", Ui.Field<TextBox>(form, "txCommonName").Text);
            }
        }

        [Fact]
        public void AutoInstallIsOnUntilTurnedOffAndSavedAsFalse()
        {
            Fresh();
            using (var form = new AdvancedSettingsForm())
            {
                // In a fresh folder with no saved settings file the option starts checked.
                Assert.True(Ui.Field<CheckBox>(form, "chkAutoInstall").Checked);
                Ui.Field<CheckBox>(form, "chkAutoInstall").Checked = false;
                Click(form, "btnSave_Click");
            }
            // The setting is saved as the plain text of the bool, so false is written as "False".
            Assert.Equal("False", File.ReadAllText("autoInstallSettings.bin"));
            using (var form = new AdvancedSettingsForm())
                Assert.False(Ui.Field<CheckBox>(form, "chkAutoInstall").Checked);
        }

        [Fact]
        public void RemoveFiddlerCertificatesTakesThoseIssuedByFiddlersRoot()
        {
            Fresh();
            // The leaf is signed by a self-signed root with the common name given here, reusing
            // RootKey, and only the leaf goes into the My store.
            var fiddler = Issue("www.fiddler.i5.test", OtherKey, Issue("DO_NOT_TRUST_FiddlerRoot", RootKey, null, null), RootKey);
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(fiddler);
            store.Close();
            using (var ui = new Ui())
            using (var form = new MainForm())
            {
                Click(form, "tsRemoveFiddlerCerts_Click");
                // The pattern accepts any positive count, since other certificates in the store
                // with the same issuer name may be removed as well.
                Assert.Matches("^CertVendor Manager removed [1-9][0-9]* Fiddler SSL certificates!$", Assert.Single(ui.Messages));
            }
            // Find also removes the certificate if it is still there, so a failed run leaves
            // nothing behind.
            Assert.Null(Find(StoreName.My, StoreLocation.CurrentUser, fiddler.Thumbprint, true));
        }

        [Fact]
        public void DiagnosticsFindsEveryChainSubjectAtItsPlace()
        {
            // IndexOfAll is reached by reflection and invoked as a static method.
            var indexOfAll = typeof(MainForm).Assembly.GetType("LanneVex.HTMLParser").GetMethod("IndexOfAll");
            // Each start index is expected. "Subject : a<br>" is 15 characters and the newline is
            // one more, so the second match starts at 16.
            Assert.Equal(new[] { 0, 16 }, ((System.Collections.IEnumerable)indexOfAll.Invoke(null, new object[] { "Subject : a<br>\nSubject : b<br>", "Subject :" })).Cast<int>());
            // The leading "<br>\n" adds 5 characters, shifting both matches: 0 and 16 become 5 and
            // 21.
            Assert.Equal(new[] { 5, 21 }, ((System.Collections.IEnumerable)indexOfAll.Invoke(null, new object[] { "<br>\nSubject : a<br>\nSubject : b<br>", "Subject :" })).Cast<int>());
        }
    }
}

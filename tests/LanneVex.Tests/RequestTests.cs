using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LanneVex.API;
using LanneVex.Forms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using Xunit;

namespace LanneVex.Tests
{
    public class RequestTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "requests-" + Guid.NewGuid().ToString("N"));

        public RequestTests()
        {
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            Settings.protoBufFileName = Path.Combine(dir, "team.bin");
            Settings.settingsFileName = Path.Combine(dir, "team-tools.bin");
            MainForm.userLoginRequest = new UserLoginRequest { Login = "tester", Password = "pw" };
            MainForm.userLoginResponse = new UserLoginResponse { Login = "tester", AccountKey = "ak", SecretKey = "sk" };
        }

        public void Dispose()
        {
            foreach (var setting in Settings.Load()) CSR.RemoveKeyFromStore(setting.RequestId);
            MainForm.userLoginRequest = null;
            MainForm.userLoginResponse = null;
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Directory.Delete(dir, true);
        }

        private static string OpenSsl(string args)
        {
            var p = Process.Start(new ProcessStartInfo("openssl", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        private static string Generate(GenCSRForm form, string cn, string san)
        {
            if (!form.Visible) form.Show();
            Application.DoEvents();
            Ui.Field<TextBox>(form, "txCommonName").Text = cn;
            Ui.Field<TextBox>(form, "txSubject").Text = san;
            Ui.Call(form, "btnGen_Click", null, EventArgs.Empty);
            return Ui.Field<TextBox>(form, "txCSR").Text;
        }

        /// <summary>A request made as GenCSRForm makes it; its record.</summary>
        private static SettingValue Request(string cn, bool codeSigning = false)
        {
            string pem = CSR.CreateCSR(new InputCSR { CommonName = cn, Subject = codeSigning ? "" : cn, Organization = "Velri Tools", City = "Umea", Country = "SE", KeySize = 2048 }, codeSigning).CSRPem;
            return Settings.Load().Single(x => x.CSRContent == pem);
        }

        private static SettingValue Reload(SettingValue setting)
        {
            return Settings.Load().SingleOrDefault(x => x.RequestId == setting.RequestId);
        }

        /// <summary>The CA stand-in on a free port, with hostname.bin pointing at it, logged in as alice.</summary>
        private static CaApi.CaApiServer Ca()
        {
            int port = TestCerts.FreePort();
            File.WriteAllText("hostname.bin", "http://127.0.0.1:" + port);
            MainForm.userLoginResponse = new UserLoginResponse { Login = "alice", AccountKey = "ak-alice-web-7f3d", SecretKey = "sk-alice-web-91c2" };
            return new CaApi.CaApiServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ca-seed.json")).Start();
        }

        /// <summary>
        /// Acts once the form's Shown handler has run (Mono raises Shown while first showing the
        /// form, and a Shown handler that pumps events would let a Ui handler in before it ends),
        /// outside the Ui's own handler, so that the Ui answers the message boxes the action
        /// opens. The form is closed afterwards if the action left it open.
        /// </summary>
        private static Action<T> WhenShown<T>(Action<T> action) where T : Form
        {
            return f =>
            {
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) => { if (!Ui.Field<bool>(f, "shown_raised")) return; timer.Dispose(); action(f); if (!f.IsDisposed) f.Close(); };
                timer.Start();
            };
        }

        /// <summary>Sends www.shop-one.test's request to the CA on voucher co-a1001-v1 from the main list.</summary>
        private static void SendOnVoucher(Ui ui, MainForm form)
        {
            ui.On(WhenShown<SendCSRForm>(f => { Contact(f); Ui.Field<ComboBox>(f, "cbOrders").SelectedItem = "co-a1001-v1"; Ui.Call(f, "btnPlaceOrder_Click", null, EventArgs.Empty); }));
            Select(form, "www.shop-one.test");
            Ui.Call(form, "tsSendToCA_Click", null, EventArgs.Empty);
        }

        private static void Contact(Form form)
        {
            Ui.Field<TextBox>(form, "txFirstName").Text = "Ann";
            Ui.Field<TextBox>(form, "txLastName").Text = "Velri";
            Ui.Field<TextBox>(form, "txEmail").Text = "ann@shop-one.test";
            Ui.Field<TextBox>(form, "txtPhone").Text = "+46 90 123 45";
        }

        /// <summary>Signs the request's own key with a throw-away CA, as the CA does; certs-only PKCS#7, leaf first.</summary>
        private static string Issue(string csrPem, out X509Certificate2 leaf)
        {
            var ca = TestCerts.NewKey();
            var info = ((Pkcs10CertificationRequest)new PemReader(new StringReader(csrPem)).ReadObject()).GetCertificationRequestInfo();
            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(BigInteger.ProbablePrime(64, new Random()));
            gen.SetIssuerDN(new X509Name("CN=Request Tests CA"));
            gen.SetSubjectDN(info.Subject);
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddYears(1));
            gen.SetPublicKey(PublicKeyFactory.CreateKey(info.SubjectPublicKeyInfo));
            gen.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(KeyPurposeID.IdKPServerAuth, KeyPurposeID.IdKPClientAuth));
            var cert = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", ca.Private));
            leaf = new X509Certificate2(cert.GetEncoded());
            var cms = new CmsSignedDataGenerator();
            cms.AddCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(new[] { cert })));
            return Convert.ToBase64String(cms.Generate(new CmsProcessableByteArray(new byte[0])).GetEncoded());
        }

        /// <summary>Removes a certificate that a job added, and every key kept for it (Mono keeps each key in a file).</summary>
        internal static void Remove(X509Store store, string thumbprint)
        {
            store.Close();
            store.Open(OpenFlags.ReadWrite);
            foreach (var cert in store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false))
            {
                store.Remove(cert);
                string modulus = "<Modulus>" + Convert.ToBase64String(((RSA)cert.PublicKey.Key).ExportParameters(false).Modulus) + "</Modulus>";
                foreach (string keys in new[] { "/usr/share/.mono/keypairs", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/.mono/keypairs" })
                    foreach (string file in Directory.Exists(keys) ? Directory.GetFiles(keys) : new string[0])
                        if (File.ReadAllText(file).Contains(modulus)) File.Delete(file);
            }
            store.Close();
        }

        private static MainForm Main()
        {
            var form = new MainForm();
            form.Show();
            Ui.Field<ComboBox>(form, "cbStoreLoc").SelectedIndex = 1;
            Ui.Field<ComboBox>(form, "cbStoreName").SelectedIndex = 4;
            return form;
        }

        private static void Select(MainForm form, string domain)
        {
            Ui.Field<ListView>(form, "lvCert").Items.Cast<ListViewItem>().First(i => i.Text.StartsWith(domain + " (")).Selected = true;
        }

        [Fact]
        public void InstallCertificateMergesIssuedCertificateWithItsKey()
        {
            // An imported key whose D is shorter than its modulus (as about one in fifty is): under
            // Mono such a key has to reach the certificate at full length.
            var key = CSR.GenerateKeyPair(1024);
            while (((Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters)key.Private).Exponent.BitLength > 1016) key = CSR.GenerateKeyPair(1024);
            var csr = CSR.CreateCSR(new InputCSR { CommonName = "install.test", Subject = "install.test", KeySize = 1024, ImportedPrivateKey = key }, false);
            var setting = Settings.Load().Single();
            setting.Pkcs7 = Issue(csr.CSRPem, out X509Certificate2 leaf);
            setting.CertificateOrderRef = "co11aa22";
            setting.CertificateStatus = "Certificate Issued";
            Settings.UpdateSetting(setting);
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            try
            {
                using (var ui = new Ui())
                using (var form = Main())
                {
                    Select(form, "install.test");
                    Assert.Equal(leaf.NotAfter.ToShortDateString(), Ui.Field<ListView>(form, "lvCert").SelectedItems[0].SubItems[2].Text);
                    Ui.Call(form, "tsInstallCert_Click", null, EventArgs.Empty);
                    Assert.Equal("Successfully installed issued certificate to Windows key store", ui.Messages.Single());
                }
                Assert.Equal("Certificate Installed", Settings.Load().Single().CertificateStatus);
                store.Close(); store.Open(OpenFlags.ReadWrite);
                var installed = store.Certificates.Find(X509FindType.FindByThumbprint, leaf.Thumbprint, false)[0];
                Assert.True(installed.HasPrivateKey);
            }
            finally
            {
                Remove(store, leaf.Thumbprint);
            }
        }

        [Fact]
        public void GenerateSslCertificateMakesRequestKeyAndRecord()
        {
            string csrFile = Path.Combine(dir, "shop.csr");
            using (var ui = new Ui())
            using (var form = new GenCSRForm(false, false))
            {
                string shown = Generate(form, "www.shop-one.test", "www.shop-one.test,shop-two.test");
                ui.File(csrFile);
                Ui.Call(form, "SaveData", Ui.Field<ToolStripMenuItem>(form, "miCSR"), EventArgs.Empty);
                ui.File(csrFile).Answer(DialogResult.No);
                Ui.Call(form, "btnValidate_Click", null, EventArgs.Empty);
                Assert.Equal(shown, File.ReadAllText(csrFile).Trim());
                Assert.Contains(ui.Messages, m => m.StartsWith("Selected Certificate Request is valid!"));
            }
            string text = OpenSsl("req -in " + csrFile + " -noout -verify -text");
            Assert.Contains("verify OK", text);
            Assert.Contains("DNS:www.shop-one.test, DNS:shop-two.test", text);
            SettingValue setting = Settings.Load().Single();
            Assert.Equal("www.shop-one.test", setting.DomainName);
            Assert.Equal("SSL", setting.CertificateType);
            Assert.Equal("CSR Generated", setting.CertificateStatus);
            Assert.Equal(File.ReadAllText(csrFile), setting.CSRContent);
            string keyFile = Path.Combine(dir, "shop.key");
            Assert.True(CSR.ExportPrivateKeyFromCSR(setting.RequestId, keyFile));
            Assert.Equal(OpenSsl("req -in " + csrFile + " -noout -modulus"), OpenSsl("rsa -in " + keyFile + " -noout -modulus"));
        }

        [Fact]
        public void GenerateCsrOfACertificateIsPrefilledFromIt()
        {
            var cert = TestCerts.Make("renew.shop-one.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1));
            using (var ui = new Ui())
            using (var form = new GenCSRForm(cert))
            {
                form.Show();
                Generate(form, Ui.Field<TextBox>(form, "txCommonName").Text, "");
            }
            Assert.Equal("renew.shop-one.test", Settings.Load().Single().DomainName);
        }

        [Fact]
        public void GenerateCodeSigningCertificateFromTheMenu()
        {
            using (var ui = new Ui().On(WhenShown<GenCSRForm>(f => { Generate(f, "Velri Tools AB", ""); f.Close(); })))
            using (var form = Main())
                Ui.Call(form, "tsGenCodeSignCsr_Click", null, EventArgs.Empty);
            SettingValue setting = Settings.Load().Single();
            Assert.Equal("CS", setting.CertificateType);
            Assert.True(Utils.IsCodeSignRequest(setting));
            DecodedCSR decoded = CSR.DecodeCSR(setting.CSRContent);
            Assert.Equal("Velri Tools AB", decoded.CommonName);
            Assert.Equal("", decoded.SAN);
            Assert.Equal("sha256RSA", decoded.AlgorithmName);
        }

        [Fact]
        public void ImportPrivateKeyMakesTheRequestWithThatKey()
        {
            string keyFile = Path.Combine(dir, "own.key");
            OpenSsl("genrsa -out " + keyFile + " 3072");
            using (var ui = new Ui())
            using (var form = new GenCSRForm(true, false))
            {
                ui.On<ImportPrivateKeyForm>(k => { Ui.Field<TextBox>(k, "txKey").Text = File.ReadAllText(keyFile); Ui.Call(k, "btnOK_Click", null, EventArgs.Empty); });
                Generate(form, "mail.shop-one.test", "");
            }
            SettingValue setting = Settings.Load().Single();
            Assert.Equal(3072, CSR.DecodeCSR(setting.CSRContent).KeySize);
            File.WriteAllText(Path.Combine(dir, "own.csr"), setting.CSRContent);
            Assert.Equal(OpenSsl("rsa -in " + keyFile + " -noout -modulus"), OpenSsl("req -in " + Path.Combine(dir, "own.csr") + " -noout -modulus"));
        }

        [Fact]
        public void PendingRequestsAreViewedAndDeleted()
        {
            SettingValue one = Request("www.shop-one.test"), two = Request("shop-two.test", true);
            string viewed = null;
            using (var ui = new Ui())
            using (var form = new RequestForm(Settings.Load()))
            {
                form.Show();
                var list = Ui.Field<ListView>(form, "lvReq");
                Assert.Equal("shop-two.test (code signing)", list.Items[1].Text);
                list.Items[0].Selected = true;
                ui.On<ViewCSRForm>(v => { viewed = Ui.Field<TextBox>(v, "txCommonName").Text; v.Close(); });
                Ui.Call(form, "lvReq_DoubleClick", null, EventArgs.Empty);
                ui.Answer(DialogResult.Yes);
                Ui.Call(form, "btnDelete_Click", null, EventArgs.Empty);
                Assert.Equal("1 pending request found", Ui.Field<Label>(form, "lblStatus").Text);
            }
            Assert.Equal("www.shop-one.test", viewed);
            Assert.Equal(two.RequestId, Settings.Load().Single().RequestId);
            Assert.False(HasKey(one.RequestId));
        }

        private static bool HasKey(string requestId)
        {
            try { new RSACryptoServiceProvider(new CspParameters { KeyContainerName = requestId, Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseExistingKey }).Clear(); return true; }
            catch (CryptographicException) { return false; }
        }

        [Fact]
        public void ViewRequestShowsTheDecodedRequest()
        {
            Request("www.shop-one.test");
            using (var ui = new Ui())
            using (var form = Main())
            {
                Select(form, "www.shop-one.test");
                string[] shown = null;
                ui.On<ViewCSRForm>(v => { shown = new[] { "txSubject", "txOrg", "txCountry", "txKeySize" }.Select(t => Ui.Field<TextBox>(v, t).Text).ToArray(); v.Close(); });
                Ui.Call(form, "tsViewCSR_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "www.shop-one.test", "Velri Tools", "SE", "2048" }, shown);
                Assert.Empty(ui.Messages);
            }
        }

        [Fact]
        public void SendToDormeNixPlacesANewOrderAndUsesAVoucher()
        {
            SettingValue one = Request("www.shop-one.test"), two = Request("shop-two.test");
            using (Ca())
            using (var ui = new Ui())
            using (var form = Main())
            {
                ui.On(WhenShown<SendCSRForm>(f => { Contact(f); Ui.Field<RadioButton>(f, "radioNewOrder").Checked = true; Ui.Field<RadioButton>(f, "rbBasic").Checked = true; Ui.Call(f, "btnPlaceOrder_Click", null, EventArgs.Empty); }));
                Select(form, "www.shop-one.test");
                Ui.Call(form, "tsSendToCA_Click", null, EventArgs.Empty);
                ui.On(WhenShown<SendCSRForm>(f => { Contact(f); Ui.Field<ComboBox>(f, "cbOrders").SelectedItem = "co-a1001-v1"; Ui.Call(f, "btnPlaceOrder_Click", null, EventArgs.Empty); }));
                Select(form, "shop-two.test");
                Ui.Call(form, "tsSendToCA_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Successfully placed the order to DormeNix", "Successfully submitted CSR against order co-a1001-v1 to DormeNix" }, ui.Messages);
            }
            Assert.StartsWith("co", Reload(one).CertificateOrderRef);
            Assert.Equal("co-a1001-v1", Reload(two).CertificateOrderRef);
            Assert.All(new[] { Reload(one), Reload(two) }, x => { Assert.True(x.SentToCA); Assert.Equal("DormeNix Order Submitted", x.CertificateStatus); });
        }

        [Fact]
        public void SendCodeSigningRequestToDormeNix()
        {
            SettingValue setting = Request("Velri Tools AB", true);
            using (Ca())
            using (var ui = new Ui())
            using (var form = Main())
            {
                ui.On(WhenShown<SendCSRCodeSignForm>(f => { Contact(f); Ui.Field<ComboBox>(f, "cbOrders").SelectedItem = "co-a1001-v2"; Ui.Call(f, "btnPlaceOrder_Click", null, EventArgs.Empty); }));
                Select(form, "Velri Tools AB");
                Ui.Call(form, "tsSendToCA_Click", null, EventArgs.Empty);
                Assert.Equal("Successfully submitted CSR against order co-a1001-v2 to DormeNix", ui.Messages.Single());
            }
            Assert.Equal("co-a1001-v2", Reload(setting).CertificateOrderRef);
            Assert.Equal("DormeNix Order Submitted", Reload(setting).CertificateStatus);
        }

        [Fact]
        public void ValidationInformationListsMethodsAndValidateMovesTheOrderOn()
        {
            SettingValue setting = Request("www.shop-one.test");
            using (Ca())
            using (var ui = new Ui())
            using (var form = Main())
            {
                SendOnVoucher(ui, form);
                string methods = null;
                ui.On(WhenShown<ValidationInfoForm>(v =>
                {
                    methods = Ui.Field<ComboBox>(v, "cbDomain").Text + " " + string.Join(" ", Ui.Field<ListBox>(v, "listBox1").Items.Cast<object>()) + " " + Ui.Field<TextBox>(v, "txHttp").Text;
                    Ui.Call(v, "button1_Click", null, EventArgs.Empty);
                }));
                Select(form, "www.shop-one.test");
                Ui.Call(form, "tsValidationInfo_Click", null, EventArgs.Empty);
                Assert.StartsWith("www.shop-one.test ", methods);
                Assert.Contains(" admin@www.shop-one.test ", methods);
                Assert.Contains(" http://www.shop-one.test/.well-known/pki-validation/", methods);
                Assert.Equal("issued", ui.Messages.Last());
            }
            Assert.Equal("Domain Validation Triggered", Reload(setting).CertificateStatus);
            Assert.Equal("HTTP_CSR_HASH", Reload(setting).lastDcvMethod);
        }

        [Fact]
        public void ExportPrivateKeyMatchesTheIssuedCertificate()
        {
            SettingValue setting = Request("www.shop-one.test");
            Issue(setting.CSRContent, out X509Certificate2 leaf);
            string keyFile = Path.Combine(dir, "exported.key"), certFile = Path.Combine(dir, "issued.cer");
            File.WriteAllBytes(certFile, leaf.RawData);
            using (var ui = new Ui().File(keyFile))
            using (var form = Main())
            {
                Select(form, "www.shop-one.test");
                Ui.Call(form, "tsExportPK_Click", null, EventArgs.Empty);
                Assert.Equal("Private Key was successfully exported to exported.key.", ui.Messages.Single());
            }
            Assert.StartsWith("Modulus=", OpenSsl("x509 -inform DER -in " + certFile + " -noout -modulus"));
            Assert.Equal(OpenSsl("x509 -inform DER -in " + certFile + " -noout -modulus"), OpenSsl("rsa -in " + keyFile + " -noout -modulus"));
        }

        [Fact]
        public void RequestMenuOffersViewAndExportAgainAfterAnAttestedRequest()
        {
            Request("www.shop-one.test");
            Settings.AddSetting(new SettingValue { RequestId = "VelriDorReq-CodeSign-att", DomainName = "Yubi Org", RecordStamp = DateTime.Now, CertificateType = "EVCS", CertificateStatus = "Key Pair Attested", AttestationCert = "a", AttestationIssuerCert = "b" });
            using (var form = Main())
            {
                var list = Ui.Field<ListView>(form, "lvCert");
                var view = Ui.Field<ToolStripMenuItem>(form, "tsViewCSR");
                var export = Ui.Field<ToolStripMenuItem>(form, "tsExportPK");
                foreach (string domain in new[] { "Yubi Org", "www.shop-one.test" })
                {
                    list.SelectedItems.Clear();
                    Select(form, domain);
                    Ui.Call(form, "cmCSR_Opening", null, new System.ComponentModel.CancelEventArgs());
                    Assert.Equal(domain != "Yubi Org", view.Available);
                    Assert.Equal(domain != "Yubi Org", export.Available);
                }
            }
        }

        [Fact]
        public void DeleteRequestRemovesRecordAndKey()
        {
            SettingValue setting = Request("www.shop-one.test");
            using (var ui = new Ui().Answer(DialogResult.Yes))
            using (var form = Main())
            {
                Select(form, "www.shop-one.test");
                Ui.Call(form, "tsDelete_Click", null, EventArgs.Empty);
                Assert.DoesNotContain(Ui.Field<ListView>(form, "lvCert").Items.Cast<ListViewItem>(), i => i.Text.StartsWith("www.shop-one.test ("));
            }
            Assert.Empty(Settings.Load());
            Assert.False(HasKey(setting.RequestId));
        }

        [Fact]
        public void CompleteCertificateRequestFromP7b()
        {
            SettingValue setting = Request("www.shop-one.test");
            string p7b = Path.Combine(dir, "issued.p7b");
            File.WriteAllBytes(p7b, Convert.FromBase64String(Issue(setting.CSRContent, out X509Certificate2 leaf)));
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            try
            {
                using (var ui = new Ui().File(p7b))
                using (var form = Main())
                {
                    Ui.Call(form, "tsCompleteCsr_Click", null, EventArgs.Empty);
                    Assert.Equal("The Certificate Request was completed successfully!", ui.Messages.Single());
                }
                Assert.Empty(Settings.Load());
                store.Open(OpenFlags.ReadOnly);
                Assert.True(store.Certificates.Find(X509FindType.FindByThumbprint, leaf.Thumbprint, false)[0].HasPrivateKey);
            }
            finally
            {
                Remove(store, leaf.Thumbprint);
            }
        }

        [Fact]
        public void SelfSignedSslCertificateIsInstalled()
        {
            var my = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            var root = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            X509Certificate2 made = null;
            try
            {
                using (var ui = new Ui())
                using (var form = Main())
                {
                    var before = Thumbprints(my);
                    Ui.Call(form, "tsGenSelfSignedSSL_Click", null, EventArgs.Empty);
                    Assert.StartsWith("Self-Signed SSL certificate was generated and installed!", ui.Messages.Single());
                    my.Open(OpenFlags.ReadOnly);
                    made = my.Certificates.Cast<X509Certificate2>().Single(c => !before.Contains(c.Thumbprint) && c.Subject == "CN=DormeNix Manager");
                }
                Assert.True(made.HasPrivateKey);
                Assert.True(Utils.IsSSL(made));
                Assert.Contains("localhost", made.Extensions["2.5.29.17"].Format(false));
                root.Open(OpenFlags.ReadOnly);
                Assert.Single(root.Certificates.Find(X509FindType.FindByThumbprint, made.Thumbprint, false));
            }
            finally
            {
                if (made != null) { Remove(my, made.Thumbprint); Remove(root, made.Thumbprint); }
            }
        }

        [Fact]
        public void SelfSignedCodeSigningCertificateIsInstalled()
        {
            var my = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            var root = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            X509Certificate2 made = null;
            try
            {
                using (var ui = new Ui().On<SelfSignedNameForm>(f => { Ui.Field<TextBox>(f, "txName").Text = "Velri Signing"; Ui.Call(f, "btnOK_Click", null, EventArgs.Empty); }))
                using (var form = Main())
                {
                    Ui.Call(form, "tsGenSelfSignedCS_Click", null, EventArgs.Empty);
                    Assert.Equal("Self-Signed Code Signing certificate was generated and installed!", ui.Messages.Single());
                }
                my.Open(OpenFlags.ReadOnly);
                made = my.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, "CN=Velri Signing", false)[0];
                Assert.True(made.HasPrivateKey);
                root.Open(OpenFlags.ReadOnly);
                Assert.Single(root.Certificates.Find(X509FindType.FindByThumbprint, made.Thumbprint, false));
            }
            finally
            {
                if (made != null) { Remove(my, made.Thumbprint); Remove(root, made.Thumbprint); }
            }
        }

        private static string[] Thumbprints(X509Store store)
        {
            store.Open(OpenFlags.ReadOnly);
            var list = store.Certificates.Cast<X509Certificate2>().Select(c => c.Thumbprint).ToArray();
            store.Close();
            return list;
        }

        [Fact]
        public void PricingInfoListsThePricesAndSetsTheValidity()
        {
            using (var ui = new Ui())
            using (var form = new SendCSRForm("", false, false, false))
            {
                Ui.Field<RadioButton>(form, "rbBasic").Checked = true;
                string[] rows = null;
                ui.On<Forms.Pricing.BasicSslForm>(p =>
                {
                    var list = Ui.Field<ListView>(p, "lvPrices");
                    rows = list.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();
                    list.Items[3].Selected = true;
                    Ui.Call(p, "btnSelect_Click", null, EventArgs.Empty);
                });
                Ui.Call(form, "btnPricingInfo_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "1 year $36.75", "2 years $66.15", "3 years $91.88", "4 years $117.60", "5 years $137.81" }, rows);
                Assert.Equal("4 years", Ui.Field<ComboBox>(form, "cbValidity").SelectedItem);
            }
        }

        [Fact]
        public void GenerateRefusesEmptyCnBadEmailAndInvalidDomain()
        {
            using (var ui = new Ui())
            using (var form = new GenCSRForm(false, false))
            {
                Generate(form, " ", "");
                Ui.Field<TextBox>(form, "txEmail").Text = "ann@";
                Generate(form, "www.shop-one.test", "");
                Ui.Field<TextBox>(form, "txEmail").Text = "";
                Generate(form, "www.shop-one.test", "www.shop-one.test,shop two.test");
                Assert.Equal(new[] { "Please enter a valid Common Name!", "Please enter a valid email address!", "The following are invalid domain(s):-\r\n\r\n   - shop two.test\r\n" }, ui.Messages);
            }
            Assert.Empty(Settings.Load());
        }

        [Fact]
        public void RequestThatCannotBeSavedIsReported()
        {
            Settings.settingsFileName = Settings.protoBufFileName = null;
            using (var ui = new Ui())
            using (var form = new GenCSRForm(false, false))
            {
                Assert.Equal("", Generate(form, "www.shop-one.test", ""));
                Assert.Equal("Failed to save Key Container Name to settings file!\r\nPlease generate your CSR again.", ui.Messages.Single());
            }
        }

        [Fact]
        public void InvalidRequestsAndKeysAreRefused()
        {
            string pem = Request("www.shop-one.test").CSRContent;
            string tampered = pem.Replace(pem.Substring(100, 8), "AAAAAAAA");
            Assert.True(CSR.IsValidCSR(pem));
            Assert.False(CSR.IsValidCSR(tampered));
            Assert.False(CSR.IsValidCSR("-----BEGIN CERTIFICATE REQUEST-----\nnot a request\n-----END CERTIFICATE REQUEST-----"));
            using (var ui = new Ui())
            {
                using (var view = new ViewCSRForm(tampered))
                    Assert.Equal(DialogResult.Abort, view.DialogResult);
                using (var import = new ImportPrivateKeyForm())
                {
                    import.Show();
                    Ui.Field<TextBox>(import, "txKey").Text = "-----BEGIN RSA PRIVATE KEY-----\nAAAA\n-----END RSA PRIVATE KEY-----";
                    Ui.Call(import, "btnOK_Click", null, EventArgs.Empty);
                    Assert.Null(import.PrivateKey);
                }
                Assert.Equal(2, ui.Messages.Count);
                Assert.Equal("The specified Private Key appears to be corrupt!", ui.Messages[1]);
            }
        }

        [Fact]
        public void CertificateForAnotherKeyIsNotInstalled()
        {
            SettingValue setting = Request("www.shop-one.test");
            setting.Pkcs7 = Issue(Request("other.test").CSRContent, out X509Certificate2 foreign);
            setting.CertificateStatus = "Certificate Issued";
            Settings.UpdateSetting(setting);
            SettingValue gone = Request("gone.test");
            string cer = Path.Combine(dir, "gone.cer");
            Issue(gone.CSRContent, out X509Certificate2 orphan);
            File.WriteAllBytes(cer, orphan.RawData);
            Settings.RemoveSetting(gone);
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            try
            {
                using (var ui = new Ui())
                using (var form = Main())
                {
                    Select(form, "www.shop-one.test");
                    Ui.Call(form, "tsInstallCert_Click", null, EventArgs.Empty);
                    Assert.Equal("Unable to install certificate", ui.Messages.Single());
                }
                Assert.False(CSR.CompleteCSR(cer));
                Assert.Equal("Certificate Issued", Reload(setting).CertificateStatus);
                store.Open(OpenFlags.ReadOnly);
                Assert.Empty(store.Certificates.Find(X509FindType.FindByThumbprint, foreign.Thumbprint, false));
                Assert.Empty(store.Certificates.Find(X509FindType.FindByThumbprint, orphan.Thumbprint, false));
            }
            finally
            {
                Remove(store, foreign.Thumbprint);
                Remove(store, orphan.Thumbprint);
            }
        }

        [Fact]
        public void PlaceOrderAsksForTheOrderWhenTheOrderListFailedToLoad()
        {
            Request("www.shop-one.test");
            using (Ca())
            using (var ui = new Ui())
            using (var form = Main())
            {
                MainForm.userLoginResponse = new UserLoginResponse { Login = "alice", AccountKey = "ak-revoked", SecretKey = "sk-revoked" };
                ui.On(WhenShown<SendCSRForm>(f => { Contact(f); Ui.Call(f, "btnPlaceOrder_Click", null, EventArgs.Empty); }));
                Select(form, "www.shop-one.test");
                Ui.Call(form, "tsSendToCA_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "login : account_key and secret_key do not match any account\r\n", "Please enter the required information:-\r\n\r\n   - Order No\r\n" }, ui.Messages);
            }
        }

        [Fact]
        public void ValidationInformationIsNotShownWhenTheLoginIsCancelled()
        {
            SettingValue setting = Request("www.shop-one.test");
            setting.SentToCA = true;
            setting.CertificateOrderRef = "co-a1001-v1";
            setting.CertificateStatus = "DormeNix Order Submitted";
            Settings.UpdateSetting(setting);
            MainForm.userLoginRequest = null;
            MainForm.userLoginResponse = null;
            using (var ui = new Ui())
            using (var form = Main())
            {
                ui.On<LoginRegisterForm>(f => f.Close());
                Select(form, "www.shop-one.test");
                Ui.Call(form, "tsValidationInfo_Click", null, EventArgs.Empty);
                Assert.Empty(ui.Messages);
            }
        }

        [Fact]
        public void ValidationByEmailSendsTheAddressPickedWithTheKeyboard()
        {
            SettingValue setting = Request("www.shop-one.test");
            using (Ca())
            using (var ui = new Ui())
            using (var form = Main())
            {
                SendOnVoucher(ui, form);
                ui.On(WhenShown<ValidationInfoForm>(v =>
                {
                    Ui.Field<RadioButton>(v, "radioEmail").Checked = true;
                    Ui.Field<ListBox>(v, "listBox1").SelectedIndex = 0;
                    Ui.Call(v, "button1_Click", null, EventArgs.Empty);
                }));
                Select(form, "www.shop-one.test");
                Ui.Call(form, "tsValidationInfo_Click", null, EventArgs.Empty);
                Assert.Equal("issued", ui.Messages.Last());
            }
            Assert.Equal("Domain Validation Triggered", Reload(setting).CertificateStatus);
            Assert.Equal("EMAIL", Reload(setting).lastDcvMethod);
        }

        [Fact]
        public void ViewRequestShowsARequestWithOnlyAlternativeNames()
        {
            string pem = CSR.CreateCSR(new InputCSR { Subject = "shop-one.test", Organization = "Velri Tools", Country = "SE", KeySize = 2048 }, false).CSRPem;
            using (var ui = new Ui())
            using (var form = new RequestForm(Settings.Load()))
            {
                form.Show();
                Ui.Field<ListView>(form, "lvReq").Items[0].Selected = true;
                string[] shown = null;
                ui.On(WhenShown<ViewCSRForm>(v => shown = new[] { "txSubject", "txOrg", "txCSR" }.Select(t => Ui.Field<TextBox>(v, t).Text).ToArray()));
                Ui.Call(form, "lvReq_DoubleClick", null, EventArgs.Empty);
                Assert.Equal(new[] { "shop-one.test", "Velri Tools", pem }, shown);
                Assert.Empty(ui.Messages);
            }
        }

        [Fact]
        public void GenerateTakesSansOnePerLine()
        {
            using (var ui = new Ui())
            using (var form = new GenCSRForm(false, false))
            {
                Generate(form, "www.shop-one.test", "www.shop-one.test\r\nab");
                Assert.NotEqual("", Generate(form, "www.shop-one.test", "www.shop-one.test\r\nshop-two.test"));
                Assert.Equal(new[] { "The following are invalid domain(s):-\r\n\r\n   - ab\r\n" }, ui.Messages);
            }
            Assert.Equal("www.shop-one.test", Settings.Load().Single().DomainName);
        }

        [Fact]
        public void SelfSignedCertificateNeedsNoSanAndKeepsACommaInItsOrganization()
        {
            var my = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            var before = Thumbprints(my);
            try
            {
                using (var ui = new Ui())
                {
                    SelfSigned("self-one.shop-one.test", "", "");
                    SelfSigned("self-two.shop-one.test", "self-two.shop-one.test", "Velri, Tools AB");
                    Assert.Equal(new[] { "Successfully installed the self-signed certificate", "Successfully installed the self-signed certificate" }, ui.Messages);
                }
                my.Open(OpenFlags.ReadOnly);
                var made = my.Certificates.Cast<X509Certificate2>().Where(c => !before.Contains(c.Thumbprint)).Select(DotNetUtilities.FromX509Certificate).ToList();
                Assert.Null(made.Single(c => c.SubjectDN.GetValueList(X509Name.CN).Contains("self-one.shop-one.test")).GetExtensionValue(X509Extensions.SubjectAlternativeName));
                Assert.Equal(new[] { "Velri, Tools AB" }, made.Single(c => c.SubjectDN.GetValueList(X509Name.CN).Contains("self-two.shop-one.test")).SubjectDN.GetValueList(X509Name.O).Cast<string>());
            }
            finally
            {
                foreach (string thumbprint in Thumbprints(my).Except(before)) Remove(my, thumbprint);
            }
        }

        /// <summary>Generate Self-Signed Cert in the request form, with more fields shown.</summary>
        private static void SelfSigned(string cn, string san, string organization)
        {
            using (var form = new GenCSRForm(false, false))
            {
                form.Show();
                Application.DoEvents();
                Ui.Field<CheckBox>(form, "chkMoreFields").Checked = true;
                Ui.Field<TextBox>(form, "txCommonName").Text = cn;
                Ui.Field<TextBox>(form, "txSubject").Text = san;
                Ui.Field<TextBox>(form, "txOrg").Text = organization;
                Ui.Call(form, "GenSelfSignedCert_Click", null, EventArgs.Empty);
            }
        }

        [Fact]
        public void SettingsWithoutAStatusAreLoaded()
        {
            // The old file format (BinaryFormatter), with records from before the status was kept.
            using (var file = File.Create(Settings.settingsFileName))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new System.Collections.Generic.List<SettingValue> { new SettingValue { RequestId = "old-one", DomainName = "one.test" }, new SettingValue { RequestId = "old-two", DomainName = "two.test" } });
            Assert.Equal(new[] { "old-one", "old-two" }, Settings.Load().Select(x => x.RequestId));
            Assert.True(File.Exists(Settings.protoBufFileName));
            Assert.Equal(new[] { "old-one", "old-two" }, Settings.Load().Select(x => x.RequestId));
            using (new Ui())
            using (var form = Main())
                Assert.Equal(new[] { "one.test ()", "two.test ()" }, Ui.Field<ListView>(form, "lvCert").Items.Cast<ListViewItem>().Take(2).Select(i => i.Text));
        }

        [Fact]
        public void OldestSettingsOfRequestIdsAreConverted()
        {
            // The oldest file format: a list of the request ids alone.
            using (var file = File.Create(Settings.settingsFileName))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new System.Collections.Generic.List<string> { "old-one", "old-two" });
            Assert.Equal(new[] { "old-one", "old-two" }, Settings.Load().Select(x => x.RequestId));
            Assert.Equal(new[] { "old-one", "old-two" }, Settings.Load().Select(x => x.RequestId));
        }

        [Fact]
        public void UnreadableSettingsAreNotOverwritten()
        {
            Request("www.shop-one.test");
            byte[] saved = File.ReadAllBytes(Settings.protoBufFileName);
            byte[] cut = saved.Take(saved.Length - 1).ToArray();
            File.WriteAllBytes(Settings.protoBufFileName, cut);
            using (var ui = new Ui())
            using (var form = new GenCSRForm(false, false))
            {
                Assert.Equal("", Generate(form, "shop-two.test", ""));
                Assert.Equal("Failed to save Key Container Name to settings file!\r\nPlease generate your CSR again.", ui.Messages.Single());
            }
            Assert.Equal(cut, File.ReadAllBytes(Settings.protoBufFileName));
            File.WriteAllBytes(Settings.protoBufFileName, saved);
            Assert.Equal("www.shop-one.test", Settings.Load().Single().DomainName);
        }

        [Fact]
        public void CertificateWhoseRequestKeyIsGoneMakesNoKey()
        {
            SettingValue setting = Request("www.shop-one.test");
            string cer = Path.Combine(dir, "issued.cer");
            Issue(setting.CSRContent, out X509Certificate2 leaf);
            File.WriteAllBytes(cer, leaf.RawData);
            CSR.RemoveKeyFromStore(setting.RequestId);
            Assert.False(CSR.CompleteCSR(cer));
            Assert.False(HasKey(setting.RequestId));
        }

        [Fact]
        public void ServerAuthenticationCertificateGoesToTheMachineStore()
        {
            SettingValue setting = Request("www.shop-one.test");
            var info = ((Pkcs10CertificationRequest)new PemReader(new StringReader(setting.CSRContent)).ReadObject()).GetCertificationRequestInfo();
            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(BigInteger.ProbablePrime(64, new Random()));
            gen.SetIssuerDN(new X509Name("CN=Request Tests CA"));
            gen.SetSubjectDN(info.Subject);
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddYears(1));
            gen.SetPublicKey(PublicKeyFactory.CreateKey(info.SubjectPublicKeyInfo));
            gen.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(KeyPurposeID.IdKPServerAuth));
            var leaf = new X509Certificate2(gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", TestCerts.NewKey().Private)).GetEncoded());
            string cer = Path.Combine(dir, "issued.cer");
            File.WriteAllBytes(cer, leaf.RawData);
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            try
            {
                Assert.True(CSR.CompleteCSR(cer));
                store.Open(OpenFlags.ReadOnly);
                Assert.True(store.Certificates.Find(X509FindType.FindByThumbprint, leaf.Thumbprint, false)[0].HasPrivateKey);
            }
            finally
            {
                Remove(store, leaf.Thumbprint);
                Remove(new X509Store(StoreName.My, StoreLocation.CurrentUser), leaf.Thumbprint);
            }
        }
    }
}

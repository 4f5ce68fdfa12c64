using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LanneVex.API;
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
            form.Show();
            Ui.Field<TextBox>(form, "txCommonName").Text = cn;
            Ui.Field<TextBox>(form, "txSubject").Text = san;
            Ui.Call(form, "btnGen_Click", null, EventArgs.Empty);
            return Ui.Field<TextBox>(form, "txCSR").Text;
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

        /// <summary>Removes a certificate that a job added, and the key that Mono keeps for it (CSR.KeepKeyForMono).</summary>
        private static void Remove(X509Store store, string thumbprint)
        {
            store.Close();
            store.Open(OpenFlags.ReadWrite);
            foreach (var cert in store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false))
            {
                var bc = DotNetUtilities.FromX509Certificate(cert);
                string digest = bc.SigAlgName.Substring(0, bc.SigAlgName.IndexOf("with", StringComparison.OrdinalIgnoreCase));
                var csp = new CspParameters { KeyContainerName = BitConverter.ToString(DigestUtilities.CalculateDigest(digest, bc.GetTbsCertificate())).Replace("-", "") };
                if (store.Location == StoreLocation.LocalMachine) csp.Flags = CspProviderFlags.UseMachineKeyStore;
                using (var key = new RSACryptoServiceProvider(csp)) { key.PersistKeyInCsp = false; key.Clear(); }
                store.Remove(cert);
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
            var csr = CSR.CreateCSR(new InputCSR { CommonName = "install.test", Subject = "install.test", KeySize = 2048 }, false);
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
    }
}

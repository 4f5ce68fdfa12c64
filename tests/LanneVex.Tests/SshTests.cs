/*
 * Starts a local sshd once for the whole test class, then drives the app's SSH deployment forms
 * and menu handlers by calling their private members by name. The tests create, update, delete,
 * bind and deploy SSH actions against that server and check the results. Because the server runs
 * on a loopback address, the remote paths are on this machine, so the tests read the deployed
 * files directly and compare them with openssl and BouncyCastle. Each test gets its own temporary
 * directory, which becomes the current directory, and the static Settings file names point into
 * it, so every test starts with no saved actions or requests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using LanneVex.DTO;
using LanneVex.Forms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509.Store;
using Xunit;

namespace LanneVex.Tests
{
    /// <summary>
    /// Debian's sshd, started by tests/ssh/start-sshd.sh on Host:22 (the app's SSH port) with a key
    /// made for it, and stopped after the tests.
    /// </summary>
    public sealed class SshServer : IDisposable
    {
        /// <summary>
        /// A 127.x.x.x address is loopback, so the server is reached only from this machine.
        /// </summary>
        public const string Host = "127.0.0.2";
        /// <summary>
        /// Field initializers run before the constructor body, so Dir is already unique and set
        /// when it is passed to the start script.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "sshd-" + Guid.NewGuid().ToString("N"));

        public SshServer()
        {
            // Climbs four levels from the test binaries' directory to reach
            // tests/ssh/start-sshd.sh.
            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../ssh/start-sshd.sh"));
            // Both paths are quoted so directories with spaces reach the script as single
            // arguments. WaitForExit waits only for the script, so the daemon may still be
            // starting, which is why the port is polled next.
            Process.Start(new ProcessStartInfo("sh", $"\"{script}\" \"{Dir}\" {Host}") { UseShellExecute = false }).WaitForExit();
            // Retries the connection every 100 ms. Attempts 0 to 49 swallow SocketException; at i
            // == 50 the filter is false, so the exception escapes and the fixture fails after
            // about five seconds.
            for (int i = 0; ; i++)
            {
                try { new TcpClient(Host, 22).Close(); return; }
                catch (SocketException) when (i < 50) { Thread.Sleep(100); }
            }
        }

        /// <summary>
        /// Read from disk on each use. This is the PEM client key the script left in Dir, and
        /// Action writes it into txtSshKey by default.
        /// </summary>
        public string Key => File.ReadAllText(Path.Combine(Dir, "user_key"));

        public void Dispose()
        {
            // Must run before Dir is deleted, because the pid file lives inside it. Trim drops the
            // trailing newline so kill gets a bare pid.
            Process.Start("kill", File.ReadAllText(Path.Combine(Dir, "sshd.pid")).Trim()).WaitForExit();
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// xUnit builds one SshServer for the class but a new SshTests for each test, so the
    /// constructor and Dispose below run around every test. Tests in one class run one after
    /// another, which the shared static Settings fields require.
    /// </summary>
    public class SshTests : IClassFixture<SshServer>, IDisposable
    {
        private readonly SshServer sshd;
        private readonly string tmp = Path.Combine(Path.GetTempPath(), "ssh-" + Guid.NewGuid().ToString("N"));

        public SshTests(SshServer sshd)
        {
            this.sshd = sshd;
            Directory.CreateDirectory(tmp);
            // Relative paths used during a test resolve inside tmp.
            Directory.SetCurrentDirectory(tmp);
            // Settings keeps these names in static fields, so each test points them at its own
            // files and starts from empty settings.
            Settings.settingsFileName = Path.Combine(tmp, "s-tools.bin");
            Settings.protoBufFileName = Path.Combine(tmp, "s.bin");
        }

        public void Dispose()
        {
            // The working directory is moved out of tmp before tmp is deleted.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Settings.settingsFileName = Settings.protoBufFileName = null;
            Directory.Delete(tmp, true);
        }

        /// <summary>Fills DeploySshForm in its CREATE mode and presses Ok.</summary>
        private void Action(string name, string dir, string pre = "", string post = "", string key = null)
        {
            // The form is never shown. Its text boxes are set by private field name, and the Ok
            // handler is invoked directly with the Ok button as sender. The certificate goes to
            // dir/site.crt and the key to dir/site.key.
            using (var form = new DeploySshForm("CREATE"))
            {
                var texts = new Dictionary<string, string> { ["txtActionName"] = name, ["txtHostname"] = SshServer.Host, ["txtUsername"] = "root",
                    ["txtSshKey"] = key ?? sshd.Key, ["txtPreDeployCommands"] = pre, ["txtCopyCertLoc"] = dir + "/site.crt",
                    ["txtCopyKeyLoc"] = dir + "/site.key", ["txtPostDeployCommands"] = post };
                foreach (var text in texts) Ui.Field<TextBox>(form, text.Key).Text = text.Value;
                Ui.Call(form, "btnOk_Click", Ui.Field<Button>(form, "btnOk"), EventArgs.Empty);
            }
        }

        /// <summary>Presses Ok once the form's handler has returned, so the message box it opens is answered too.</summary>
        private static void Ok(Ui ui, Form form, Action after = null)
        {
            // The optional after action runs right after the click, as the deploy test does with
            // Close.
            ui.Later(form, () => { Ui.Field<Button>(form, "btnOk").PerformClick(); after?.Invoke(); });
        }

        private static List<DeploySsh> Actions()
        {
            // Reads the saved actions through reflection on a static method, hence the null
            // target. Callers rely on the order of the returned list, using Single and Last.
            return (List<DeploySsh>)typeof(MainForm).Assembly.GetType("LanneVex.Helpers.DeploySshSettings").GetMethod("LoadSshSettings").Invoke(null, null);
        }

        /// <summary>An SSL certificate with its key.</summary>
        private static X509Certificate2 SslCert(string cn)
        {
            // The certificate carries both the server and client authentication key usages.
            return TestCerts.WithKey(cn, KeyPurposeID.IdKPServerAuth, KeyPurposeID.IdKPClientAuth);
        }

        private static string Openssl(string args)
        {
            // Standard output is read to the end before WaitForExit, so a full pipe can't block
            // the child. The text is returned untrimmed, including openssl's trailing newline.
            var p = Process.Start(new ProcessStartInfo("openssl", args) { UseShellExecute = false, RedirectStandardOutput = true });
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        /// <summary>
        /// The remote certificate is the one deployed and the remote key is its key, as openssl reads
        /// them; a strict reader (BouncyCastle, like Go's or Java's) finds the key's numbers positive.
        /// </summary>
        private static void AssertDeployed(string dir, X509Certificate2 cert)
        {
            // openssl prints "Modulus=" followed by uppercase hex. BitConverter.ToString also
            // gives uppercase byte pairs joined by dashes, so removing the dashes yields the same
            // text.
            string modulus = Openssl($"x509 -noout -modulus -in {dir}/site.crt");
            Assert.Equal("Modulus=" + BitConverter.ToString(((RSA)cert.PublicKey.Key).ExportParameters(false).Modulus).Replace("-", ""), modulus.Trim());
            // Both outputs keep their trailing newline, so they are compared untrimmed.
            Assert.Equal(modulus, Openssl($"rsa -noout -modulus -in {dir}/site.key"));
            var key = (AsymmetricCipherKeyPair)new PemReader(File.OpenText(dir + "/site.key")).ReadObject();
            // BigInteger.ToString(16) gives lowercase hex, hence ToUpper. A modulus stored with
            // its top bit set but without a leading zero byte would be read as negative and start
            // with "-", which fails this check.
            Assert.Equal(modulus.Trim(), "Modulus=" + ((RsaKeyParameters)key.Private).Modulus.ToString(16).ToUpper());
        }

        [Fact]
        public void ActionsAreCreatedUpdatedAndDeletedFromTheSshDeploymentsMenu()
        {
            using (var ui = new Ui())
            using (var form = new MainForm())
            {
                var update = Ui.Field<ToolStripMenuItem>(form, "updateActionToolStripMenuItem");
                var delete = Ui.Field<ToolStripMenuItem>(form, "deleteActionToolStripMenuItem");
                Ui.Call(form, "sSHDeploymentsToolStripMenuItem_Click", null, EventArgs.Empty);
                // With no saved actions, both Update and Delete stay disabled.
                Assert.False(update.Enabled || delete.Enabled);

                Action("web1", "/srv/one", "service nginx stop", "service nginx start");
                Action("web2", "/srv/two");
                Ui.Call(form, "sSHDeploymentsToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.True(update.Enabled && delete.Enabled);

                // Update picks web2 and changes only the key location. The certificate path
                // checked below must stay unchanged.
                ui.On<SshActionsForm>(f => { Ui.Field<ComboBox>(f, "cbActions").SelectedItem = "web2"; Ok(ui, f); })
                  .On<DeploySshForm>(f => { Ui.Field<TextBox>(f, "txtCopyKeyLoc").Text = "/srv/three/site.key"; Ok(ui, f); });
                Ui.Call(form, "updateActionToolStripMenuItem_Click", null, EventArgs.Empty);
                ui.On<SshActionsForm>(f => { Ui.Field<ComboBox>(f, "cbActions").SelectedItem = "web1"; Ok(ui, f); });
                Ui.Call(form, "deleteActionToolStripMenuItem_Click", null, EventArgs.Empty);

                DeploySsh left = Actions().Single();
                Assert.Equal(new[] { "web2", "/srv/two/site.crt", "/srv/three/site.key" }, new[] { left.ActionName, left.CopyCertLocation, left.CopyKeyLocation });
                // One message each for the two saves, the update and the delete, in that order.
                Assert.Equal(new[] { "SSH deployment settings saved successfully", "SSH deployment settings saved successfully",
                    "SSH deployment settings updated successfully", "web1 deleted successfully" }, ui.Messages);
            }
        }

        [Fact]
        public void ARequestIsBoundToAnActionAndUnbound()
        {
            using (var ui = new Ui())
            {
                Action("web", "/srv/web");
                Action("api", "/srv/api");
                // This is the only request, so it becomes Items[0] in lvCert below.
                Settings.AddSetting(new SettingValue { RequestId = "ssh-bind-request", DomainName = "bind.test", CertificateType = "SSL", CertificateStatus = "CSR Generated", RecordStamp = DateTime.Now });
                using (var form = new MainForm())
                {
                    form.Show();
                    Ui.Field<ListView>(form, "lvCert").Items[0].Selected = true;
                    ui.On<SshBindingForm>(f => { Ui.Field<ComboBox>(f, "cbActions").SelectedItem = "api"; Ok(ui, f); });
                    Ui.Call(form, "tsBindSsh_Click", null, EventArgs.Empty);
                    Assert.Equal("api", Settings.Load().Single().SshAction);

                    // Unbinding just confirms the form without changing its selection.
                    ui.On<SshBindingForm>(f => Ok(ui, f));
                    Ui.Call(form, "tsUnbindSsh_Click", null, EventArgs.Empty);
                }
                // Checked after the form is disposed, from the saved settings.
                Assert.Null(Settings.Load().Single().SshAction);
                // The first two messages come from the two Action saves.
                Assert.Equal(new[] { "SSH action api bound successfully", "SSH action api unbound successfully" }, ui.Messages.Skip(2));
            }
        }

        [Fact]
        public void DeployUsingSshFromTheCertificateMenuRunsTheCommandsAndCopiesKeyAndCertificate()
        {
            string dir = Path.Combine(tmp, "remote");
            var cert = SslCert("ssh-menu.test");
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            store.Add(cert);
            // The test uses both the LocalMachine store and KeepKeyForMono, and the finally block
            // removes the certificate from the store even if an assertion fails.
            CSR.KeepKeyForMono(cert, StoreLocation.LocalMachine);
            try
            {
                using (var ui = new Ui())
                {
                    Action("web", dir, "mkdir -p " + dir, "ls " + dir);
                    using (var form = new MainForm())
                    {
                        form.Show();
                        // Column 3 of the list holds the serial number, which picks out this
                        // test's certificate.
                        Ui.Field<ListView>(form, "lvCert").Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == cert.SerialNumber).Selected = true;
                        // Raising Opening before the click fills tsDeploySsh with one entry per
                        // action, keyed by action name.
                        Ui.Call(form, "cmOptions_Opening", null, new CancelEventArgs());
                        ui.On<DeploySshForm>(f => Ok(ui, f, f.Close));
                        Ui.Field<ToolStripMenuItem>(form, "tsDeploySsh").DropDownItems["web"].PerformClick();
                    }
                    // Messages[0] is the save message from Action. Line endings are mixed: the app
                    // writes \r\n, while the remote ls output keeps Unix \n between file names,
                    // and mkdir prints nothing.
                    Assert.Equal("Pre Command : mkdir -p " + dir + "\r\nResult : \r\n\nUploaded private key file to : " + dir + "/site.key\r\nUploaded certificate file to : "
                        + dir + "/site.crt\r\n\nPost Command : ls " + dir + "\r\nResult : site.crt\nsite.key\r\n", ui.Messages[1]);
                    AssertDeployed(dir, cert);
                }
            }
            finally
            {
                RequestTests.Remove(store, cert.Thumbprint);
            }
        }

        [Fact]
        public void InstallingTheCertificateOfABoundRequestDeploysItToTheAction()
        {
            // The folder is created here because this action has no pre-command to make it.
            string dir = Directory.CreateDirectory(Path.Combine(tmp, "remote")).FullName;
            var keyPair = TestCerts.NewKey();
            // The same key pair backs both the imported CSR key and the certificate, so the issued
            // certificate matches the stored request's key.
            var cert = TestCerts.Make("ssh-install.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), keyPair, KeyPurposeID.IdKPServerAuth, KeyPurposeID.IdKPClientAuth);
            using (var ui = new Ui())
            {
                Action("web", dir, post: "ls " + dir);
                CSR.CreateCSR(new InputCSR { CommonName = "ssh-install.test", ImportedPrivateKey = keyPair }, false);
                SettingValue setting = Settings.Load().Single();
                var pkcs7 = new CmsSignedDataGenerator();
                pkcs7.AddCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(new[] { DotNetUtilities.FromX509Certificate(cert) })));
                // Without signers and with empty content, the generator produces a
                // certificates-only PKCS#7, stored as base64 the way an issued certificate would
                // be.
                setting.Pkcs7 = Convert.ToBase64String(pkcs7.Generate(new CmsProcessableByteArray(new byte[0])).GetEncoded());
                setting.CertificateStatus = "Certificate Issued";
                Settings.UpdateSetting(setting);
                string keyFile = Path.Combine(tmp, "exported.key");
                try
                {
                    using (var form = new MainForm())
                    {
                        form.Show();
                        Ui.Field<ListView>(form, "lvCert").Items[0].Selected = true;
                        ui.On<SshBindingForm>(f => { Ui.Field<ComboBox>(f, "cbActions").SelectedItem = "web"; Ok(ui, f); });
                        Ui.Call(form, "tsBindSsh_Click", null, EventArgs.Empty);
                        ui.File(keyFile);
                        Ui.Call(form, "tsExportPK_Click", null, EventArgs.Empty);
                        Ui.Call(form, "tsInstallCert_Click", null, EventArgs.Empty);
                    }
                    // The skipped first message is the save from Action.
                    Assert.Equal(new[] { "SSH action web bound successfully", "Private Key was successfully exported to exported.key.",
                        "Successfully installed issued certificate and also deployed to SSH server" }, ui.Messages.Skip(1));
                    Assert.Equal("Certificate Deployed", Settings.Load().Single().CertificateStatus);
                    AssertDeployed(dir, cert);
                    // The key exported from the request must match the deployed certificate, which
                    // ties the deployed files back to that request.
                    Assert.Equal(Openssl($"x509 -noout -modulus -in {dir}/site.crt"), Openssl($"rsa -noout -modulus -in {keyFile}"));
                }
                finally
                {
                    RequestTests.Remove(new X509Store(StoreName.My, StoreLocation.LocalMachine), cert.Thumbprint);
                    CSR.RemoveKeyFromStore(setting.RequestId);
                }
            }
        }

        [Fact]
        public void DeployReportsABadKeyARefusedKeyAndAMissingRemoteFolder()
        {
            var cert = SslCert("ssh-fault.test");
            // A freshly generated key in valid PEM that the server was never given, so
            // authentication must be refused.
            var stranger = new StringWriter();
            new PemWriter(stranger).WriteObject(TestCerts.NewKey().Private);
            // The random suffix keeps the remote folder from existing.
            string missing = "/nonexistent-" + Guid.NewGuid().ToString("N");
            using (var ui = new Ui())
            {
                // The first two actions upload into tmp, which exists, so only the key differs.
                // Only nofolder points at a missing folder.
                Action("badkey", tmp, key: "not a key");
                Action("stranger", tmp, key: stranger.ToString());
                Action("nofolder", missing);
                foreach (string action in new[] { "badkey", "stranger", "nofolder" })
                {
                    using (var form = new DeploySshForm(action, "DEPLOY") { SslCert = cert })
                        Ui.Call(form, "btnOk_Click", Ui.Field<Button>(form, "btnOk"), EventArgs.Empty);
                }
                DeploySsh nofolder = Actions().Last();
                // Calls the static deploy directly with empty pre- and post-commands and expects
                // false for the missing folder.
                Assert.False(MainForm.deploy(nofolder.ActionName, nofolder.Hostname, nofolder.Username, nofolder.SshKey, "", nofolder.CopyCertLocation, nofolder.CopyKeyLocation, "", null, cert));
                // The three skipped messages are the saves; then one error per form deploy,
                // followed by the message from the direct call.
                Assert.Equal(new[] { "Invalid private key", "Unable to authenticate. Please check your credentials and try again", "Invalid key path",
                    "Action - nofolderError - Invalid key path" }, ui.Messages.Skip(3));
            }
        }
    }
}

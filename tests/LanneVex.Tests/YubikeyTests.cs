/*
 * Drives the YubiKey forms end to end against a device kept as files in a temp folder. Each test
 * points the tool at a fresh folder, queues on a Ui the answers for the PIN prompts and follow-up
 * forms it expects, and invokes the forms' click handlers by reflection. It then checks both the
 * recorded message-box texts and the device state read back from yubikey.txt. Pump tries only the
 * head of the handler queue against each new window, so handlers must be queued in the order their
 * windows appear. The last test also runs a local CA server to order, issue and install a
 * certificate for the attested key.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LanneVex.Forms;
using Org.BouncyCastle.Security;
using Xunit;
using YubikeyTool;

namespace LanneVex.Tests
{
    public class YubikeyTests
    {
        /// <summary>Plugs a factory-fresh stand-in device in a new temp folder (or none) and returns the folder.</summary>
        private static string Device(bool present = true)
        {
            // The GUID in "N" format (32 hex digits, no dashes) gives each call its own folder, so
            // tests never share device state.
            string dir = Path.Combine(Path.GetTempPath(), "yk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The variable is process-wide, so the most recent Device call decides which folder
            // every later form and YubikeyToolImpl uses. With present false the folder stays
            // empty, which the next test expects to be reported as "Yubikey device not found".
            Environment.SetEnvironmentVariable("YUBIKEY_DEVICE_DIR", dir);
            if (present) YubikeyTool.Program.Main(new[] { "init", dir });
            return dir;
        }

        private static string State(string dir, string key)
        {
            // Returns the text after "key=", or null when no line has that key. For
            // "pin-retries=3" and key "pin-retries", Substring(12) gives "3". SingleOrDefault
            // throws if the key appears twice.
            return File.ReadAllLines(Path.Combine(dir, "yubikey.txt")).Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1)).SingleOrDefault();
        }

        private static Ui Pin(Ui ui, string pin, Action<string> retries = null)
        {
            // Returns the same Ui for chaining, so Pin(Pin(ui, a), b) queues a for the first
            // prompt and b for the second.
            return ui.On<YubikeyPinForm>(f =>
            {
                // Read before typing, so each callback gets the retry count shown before that
                // attempt.
                retries?.Invoke(Ui.Field<Label>(f, "lblRetries").Text);
                Ui.Field<TextBox>(f, "txtPin").Text = pin;
                // A null PIN presses Cancel instead of OK.
                if (pin == null) Ui.Field<Button>(f, "btnCancel").PerformClick(); else Ui.Field<Button>(f, "btnOK").PerformClick();
            });
        }

        /// <summary>Fills the generation form (default management key, the purpose), presses Generate and tells whether the form stays open.</summary>
        private static bool Generate(bool document, string mgmtKey = null)
        {
            using (var form = new GenEvKeyPairYubiKeyForm())
            {
                form.Show();
                // Document selects slot 9c and EV slot 9a, as the state checks in these tests
                // assert.
                Ui.Field<RadioButton>(form, document ? "radioDocument" : "radioEV").Checked = true;
                Ui.Field<CheckBox>(form, "useDefaultKeyMgr").Checked = true;
                if (mgmtKey != null) Ui.Field<TextBox>(form, "txtMgmtKey").Text = mgmtKey;
                // Called directly with a null sender. The modal PIN prompts and message boxes it
                // opens are answered by the Ui's timer while this call is still running.
                Ui.Call(form, "btnGenKeyPair_Click", null, EventArgs.Empty);
                // Read before the using block disposes the form: false means the handler closed
                // it.
                return form.Visible;
            }
        }

        /// <summary>Clicks after the Ui handler returns, so that the dialogs the click opens are answered too.</summary>
        private static void Later(Ui ui, Form form, string handler)
        {
            // The click runs after the Ui handler has returned, so the timer can still answer the
            // windows the click opens.
            ui.Later(form, () => Ui.Call(form, handler, null, EventArgs.Empty));
        }

        [Fact]
        public void GenerateKeyPairAsksThePinAgainAfterAWrongOneAndOffersTheNextStep()
        {
            string dir = Device();
            var prompts = new System.Collections.Generic.List<string>();
            string route = null;
            using (var ui = new Ui())
            {
                // The wrong PIN is queued first and the right one second. Both callbacks store the
                // retry label shown on their prompt.
                Pin(Pin(ui, "000000", prompts.Add), "123456", prompts.Add)
                    .On<AttestationRouteForm>(f => { route = Ui.Field<Label>(f, "lblKeyPair").Text; f.Close(); });
                Assert.False(Generate(document: true));
                Assert.Equal(new[] { "Key pair generated successfully inside YubiKey device" }, ui.Messages);
            }
            Assert.StartsWith("3 tries", prompts[0]);
            Assert.StartsWith("2 tries", prompts[1]);
            Assert.Contains("slot 9c", route);
            Assert.NotNull(State(dir, "9c-key"));
            Assert.Null(State(dir, "9a-key"));
            Assert.Equal("3", State(dir, "pin-retries"));
        }

        [Fact]
        public void GenerateKeyPairRefusesWithoutDeviceManagementKeyOrPin()
        {
            Device(present: false);
            using (var ui = new Ui())
            {
                Generate(document: false);
                // A single Generate with no device yields the same message twice.
                Assert.Equal(new[] { "Yubikey device not found", "Yubikey device not found" }, ui.Messages);
            }

            string dir = Device();
            using (var ui = new Ui())
            {
                // No PIN handler is queued before this call, so it must fail on the management key
                // without prompting. Otherwise Pump would fail the unexpected prompt.
                Generate(document: false, mgmtKey: "0102030405060708010203040506070801020304050607FF");
                Pin(ui, null);
                Generate(document: false);
                // Three wrong PINs use up the three retries, leaving pin-retries at 0 and no key
                // in slot 9a.
                Pin(Pin(Pin(ui, "1"), "2"), "3");
                Generate(document: false);
                Assert.Equal(new[]
                {
                    "Management Key Invalid",
                    "YubiKey PIN was not provided - key pair was not generated",
                    "Unable to generate key pair inside Yubikey device - PIN is blocked",
                }, ui.Messages);
            }
            Assert.Null(State(dir, "9a-key"));
            Assert.Equal("0", State(dir, "pin-retries"));
        }

        [Fact]
        public void KeyPairAttestationShowsTheSlotKeysCertificateSignedByTheDevice()
        {
            string dir = Device();
            using (var ui = new Ui())
            {
                // EV purpose, so the key lands in slot 9a, which the attestation below is checked
                // against.
                Pin(ui, "123456").On<AttestationRouteForm>(f => f.Close());
                Generate(document: false);
            }
            string attestation = null, issuer = null;
            using (var ui = new Ui())
            using (var form = new AttestOnlyForm())
            {
                // Captures both text boxes: the attestation certificate and the certificate of its
                // issuer.
                ui.On<ViewAttCertsForm>(f => { attestation = Ui.Field<TextBox>(f, "attCertText").Text; issuer = Ui.Field<TextBox>(f, "attCertIssuerText").Text; f.Close(); });
                form.Show();
                Ui.Call(form, "btnAttest_Click", null, EventArgs.Empty);
                Assert.Empty(ui.Messages);
            }
            // The text boxes hold certificate text, which is parsed from its ASCII bytes.
            var statement = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(System.Text.Encoding.ASCII.GetBytes(attestation));
            var device = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(System.Text.Encoding.ASCII.GetBytes(issuer));
            // Verify throws if the attestation was not signed by the issuer's key, which fails the
            // test.
            statement.Verify(device.GetPublicKey());
            Assert.Equal(State(dir, "9a-public"), Convert.ToBase64String(statement.CertificateStructure.SubjectPublicKeyInfo.GetDerEncoded()));
            // The issuer shown must be byte for byte the device's stored attestation certificate.
            Assert.Equal(Convert.FromBase64String(State(dir, "attestation-cert")), device.GetEncoded());
        }

        [Fact]
        public void ImportCertificateWritesTheFileIntoTheChosenSlot()
        {
            Device();
            var cert = TestCerts.Make("yubikey-import.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1));
            string file = Path.Combine(Path.GetTempPath(), "yubikey-import.cer");
            File.WriteAllBytes(file, cert.RawData);
            using (var ui = new Ui())
            using (var form = new ImportEvCodeSignCertYubiKeyForm())
            {
                form.Show();
                Ui.Field<RadioButton>(form, "radioDocument").Checked = true;
                Ui.Field<TextBox>(form, "txtFile").Text = file;
                // With the default-key box unchecked, the key "00" is rejected and nothing is
                // written, as the next line checks.
                Ui.Field<TextBox>(form, "txtMgmtKey").Text = "00";
                Ui.Call(form, "btnImport_Click", null, EventArgs.Empty);
                Assert.Empty(new YubikeyToolImpl().GetCertificates());
                Ui.Field<CheckBox>(form, "useDefaultKeyMgr").Checked = true;
                // The PIN handler is queued only now, so the first import must have ended without
                // a PIN prompt.
                Pin(ui, "123456");
                Ui.Call(form, "btnImport_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Management Key Invalid", "Certificate imported successfully into Yubikey device slot 9c" }, ui.Messages);
            }
            // Exactly one certificate is on the device, and it is the imported file.
            Assert.Equal(cert.Thumbprint, new YubikeyToolImpl().GetCertificates().Single().Thumbprint);
        }
        [Fact]
        public void OrderCertificateForTheAttestedKeyThenInstallItOnTheDevice()
        {
            string dir = Device();
            using (var ui = new Ui())
            {
                Pin(ui, "123456").On<AttestationRouteForm>(f => f.Close());
                Generate(document: false);
            }
            string work = TestCerts.Fresh("yk-order-");
            int port = TestCerts.FreePort();
            // Written to the current directory, this file gives the form the local server's
            // address on a port found free.
            File.WriteAllText("hostname.bin", "http://127.0.0.1:" + port);
            // Static login and settings paths are set for the form to use. The finally block sets
            // them back to null.
            MainForm.userLoginRequest = new API.UserLoginRequest { Login = "alice", Password = "alice-pass-1" };
            MainForm.userLoginResponse = new API.UserLoginResponse { AccountKey = "ak-alice-web-7f3d", SecretKey = "sk-alice-web-91c2" };
            Settings.protoBufFileName = Path.Combine(work, "team.bin");
            Settings.settingsFileName = Path.Combine(work, "team-tools.bin");
            try
            {
                using (new CaApi.CaApiServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ca-seed.json")).Start())
                using (var ui = new Ui())
                using (var form = new MainForm())
                {
                    form.Show();
                    var list = Ui.Field<ListView>(form, "lvCert");
                    // Finds the single list item with this text and selects it, so the following
                    // menu actions act on that item.
                    Func<string, ListViewItem> select = text => { var i = list.Items.Cast<ListViewItem>().Single(x => x.Text == text); i.Selected = true; return i; };
                    string org = null, attestation = null;
                    // Queued in the order the windows open: attestation form, request view,
                    // certificate view, then the order form.
                    ui.On<KeyPairAttestationForm>(f =>
                    {
                        foreach (var field in new[] { "txFirstName", "txLastName", "txPhone", "txOrganization", "txStreetAddress1", "txLocality", "txStateorProvince", "txPostalCode" })
                            f.Controls.Find(field, true)[0].Text = field == "txOrganization" ? "Yubi Org Ltd" : "x1";
                        f.Controls.Find("txEmailAddress", true)[0].Text = "yubi@example.com";
                        Later(ui, f, "btnAttest_Click");
                    })
                    .On<ViewAttestationRequestForm>(f => { org = Ui.Field<TextBox>(f, "txtOrg").Text; f.Close(); })
                    .On<ViewAttCertsForm>(f => { attestation = Ui.Field<TextBox>(f, "attCertText").Text; f.Close(); })
                    .On<SendCSRCodeSignForm>(f =>
                    {
                        Ui.Field<RadioButton>(f, "radioNewOrder").Checked = true;
                        Ui.Field<TextBox>(f, "txFirstName").Text = Ui.Field<TextBox>(f, "txLastName").Text = Ui.Field<TextBox>(f, "txtPhone").Text = "x1";
                        Ui.Field<TextBox>(f, "txEmail").Text = "yubi@example.com";
                        Later(ui, f, "btnPlaceOrder_Click");
                    });
                    // Attesting the key creates a pending request, whose item the next line
                    // selects.
                    Ui.Call(form, "orderCertificateToolStripMenuItem_Click", null, EventArgs.Empty);
                    Assert.StartsWith("Pending Certificate Requests", select("Yubi Org Ltd (Key Pair Attested)").Group.Header);
                    Ui.Call(form, "tsViewCSR_Click", null, EventArgs.Empty);
                    Ui.Call(form, "tsViewAttCerts_Click", null, EventArgs.Empty);
                    Assert.Equal("Yubi Org Ltd", org);
                    // The attestation shown must equal the one saved in the settings file.
                    Assert.Equal(Settings.Load().Single().AttestationCert, attestation);
                    Ui.Call(form, "tsSendToCA_Click", null, EventArgs.Empty);
                    // After refresh the same request is listed as issued, and is selected for
                    // installing.
                    Ui.Call(form, "btnRefresh_Click", null, EventArgs.Empty);
                    select("Yubi Org Ltd (Certificate Issued)");
                    // The import form is queued before the PIN, because it opens first and its
                    // delayed Import click opens the prompt.
                    Pin(ui.On<ImportCodeSignCertYubiKeyForm>(f =>
                    {
                        Ui.Field<CheckBox>(f, "useDefaultKeyMgr").Checked = true;
                        Later(ui, f, "btnImport_Click");
                    }), "123456");
                    Ui.Call(form, "tsInstallCert_Click", null, EventArgs.Empty);
                    // Once installed, the certificate appears under the device group, and the
                    // header counts one.
                    Assert.Equal("Certificates on Yubikey Device (1)", list.Items.Cast<ListViewItem>().Single(x => x.Text == "Yubi Org Ltd").Group.Header);
                    Assert.Equal(new[]
                    {
                        "Key pair attested successfully. Use Send to DormeNix on the pending request to order the certificate.",
                        "Successfully placed the order to DormeNix", "Refresh process completed successfully",
                        "Certificate imported successfully into Yubikey device slot 9a",
                    }, ui.Messages);
                }
                var installed = new YubikeyToolImpl().GetCertificates().Single();
                // The installed certificate carries the public key generated in slot 9a at the
                // start.
                Assert.Equal(State(dir, "9a-public"), Convert.ToBase64String(DotNetUtilities.FromX509Certificate(installed).CertificateStructure.SubjectPublicKeyInfo.GetDerEncoded()));
                var setting = Settings.Load().Single();
                Assert.Equal("Certificate Installed", setting.CertificateStatus);
                // Both the settings entry and the device's certificate record must be marked
                // installed for the same order.
                Assert.True(Core.YubikeyFileUtils.LoadCerts().Single(c => c.OderId == setting.CertificateOrderRef).IsInstalled);
            }
            finally
            {
                MainForm.userLoginRequest = null;
                MainForm.userLoginResponse = null;
                Settings.protoBufFileName = Settings.settingsFileName = null;
                // Removes the file the install leaves in the base directory.
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "YubikeyIssuedCert.txt"));
            }
        }
    }
}

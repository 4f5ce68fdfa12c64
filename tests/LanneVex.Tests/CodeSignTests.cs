/*
 * Drives the code-signing, TSA-list and USB-token import screens by setting their private controls
 * and calling their click handlers through the Ui helper. Each test then checks the messages the
 * Ui captured and, for signing, verifies the output with osslsigncode. Fresh gives each test a new
 * folder. Pfx writes a code-signing PKCS#12 plus a matching ca.pem there, Sign copies the test
 * assembly as the file to sign and presses Sign, and Verify checks the result against ca.pem. The
 * token tests first call Token, which points SOFTHSM2_CONF at a new token folder and links a
 * PKCS#11 module as eToken.dll in the test folder. ImportToToken then runs MainForm's import menu.
 * PATH, SOFTHSM2_CONF and the current directory are process-wide, so tests that change them
 * restore them or set them afresh.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using TsaServer;
using Xunit;

namespace LanneVex.Tests
{
    /// <summary>
    /// Sign &amp; Timestamp Code Package (osslsigncode, the TSA stand-in started here), the TSA
    /// list, and Import Certificate - USB Token against SoftHSM2. The USB tests need the test
    /// folder on LD_LIBRARY_PATH: dlopen finds "eToken.dll" only there.
    /// </summary>
    public class CodeSignTests
    {
        /// <summary>
        /// SoftHSM2's PKCS#11 module, which Token links as eToken.dll for the import tests.
        /// </summary>
        private const string SoftHsm = "/usr/lib/softhsm/libsofthsm2.so";
        /// <summary>
        /// Folder of the test assembly: the eToken.dll link is created here, and ImportToToken
        /// makes it the current directory before the form loads the library.
        /// </summary>
        private static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Adds a TSA through the list editor, signs with it, and checks that the timestamp
        /// verifies against the certificate of the TSA started here.
        /// </summary>
        [Fact]
        public void SignsWithAPfxAndATimestampFromATsaAddedInTheList()
        {
            string dir = Fresh();
            var key = TestCerts.NewKey();
            string pfx = Pfx(dir, key, "secret");
            // The port is taken before the server starts so the same number can be typed into the
            // TSA address below.
            int port = TestCerts.FreePort();
            using (var tsa = new TimestampAuthority(dir))
            using (var ui = new Ui())
            using (var form = Open())
            {
                tsa.Start(port);
                // Index 0 of comboBoxTsa makes btnOk open an empty TsaForm, which the "added"
                // message confirms; Single then requires exactly one such form to be open.
                Ui.Field<ComboBox>(form, "comboBoxTsa").SelectedIndex = 0;
                Ui.Call(form, "btnOk_Click", null, EventArgs.Empty);
                var add = Application.OpenForms.OfType<TsaForm>().Single();
                Ui.Field<TextBox>(add, "txName").Text = "Local TSA";
                Ui.Field<TextBox>(add, "txAddress").Text = "http://127.0.0.1:" + port + "/";
                Ui.Call(add, "btnOK_Click", null, EventArgs.Empty);
                // After OK the new entry must be the selected timestamping server, so the
                // following Sign uses it.
                Assert.Equal("Local TSA", ((TimeStampingServer)Ui.Field<ComboBox>(form, "cbTimeStampingServer").SelectedItem).Name);

                // Path handed to the file dialog the form opens next; the signed copy is written
                // here.
                ui.File(Path.Combine(dir, "signed.exe"));
                Sign(form, Path.Combine(dir, "app.exe"), pfx, "secret");

                // Both messages in order: the add from the TSA form, then the sign with timestamp.
                Assert.Equal(new[] { "Timestamp authority added successfully", "The file was successfully signed and timestamped!" }, ui.Messages);
                // -TSA-CAfile trusts the TSA's own certificate, so osslsigncode can check the
                // timestamp's signature as well as the code signature chained to ca.pem.
                string report = Verify(dir, "signed.exe", "-TSA-CAfile \"" + tsa.CertificatePath + "\"");
                Assert.Contains("Timestamp Server Signature verification: ok", report);
            }
        }

        /// <summary>
        /// Signs with a certificate taken from the CurrentUser My store, with no PFX selected, and
        /// expects only a signature with no timestamp.
        /// </summary>
        [Fact]
        public void SignsWithAStoreCertificateByThumbprintWithoutTimestamp()
        {
            string dir = Fresh();
            var cert = TestCerts.WithKey("codesign-store.test", KeyPurposeID.IdKPCodeSigning);
            // ca.pem holds this certificate so Verify can chain the signature to it.
            File.WriteAllText(Path.Combine(dir, "ca.pem"), Pem(cert));
            // The store stays open for the whole test and is handed to RequestTests.Remove in
            // finally, so the certificate leaves the user's store even when an assertion fails.
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(cert);
            CSR.KeepKeyForMono(cert, StoreLocation.CurrentUser);
            try
            {
                using (var ui = new Ui())
                using (var form = Open())
                {
                    // Looks the certificate up by thumbprint in a separate store instance;
                    // found[0] is then written into the form's private storeCertificate, in place
                    // of choosing it on screen.
                    var found = CodeSign.FindInStores(new[] { new X509Store(StoreName.My, StoreLocation.CurrentUser) }, X509FindType.FindByThumbprint, cert.Thumbprint, false);
                    typeof(CodeSignForm).GetField("storeCertificate", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, found[0]);
                    // The test assembly itself serves as a real PE file to sign.
                    File.Copy(typeof(CodeSignTests).Assembly.Location, Path.Combine(dir, "app.dll"));
                    Ui.Field<OpenFileDialog>(form, "dlgOpenFile").FileName = Path.Combine(dir, "app.dll");
                    ui.File(Path.Combine(dir, "signed.dll"));
                    Ui.Call(form, "btnSign_Click", null, EventArgs.Empty);

                    Assert.Equal(new[] { "The file was successfully signed!" }, ui.Messages);
                    Assert.Contains("Timestamp is not available", Verify(dir, "signed.dll", ""));
                }
            }
            finally
            {
                RequestTests.Remove(store, cert.Thumbprint);
            }
        }

        /// <summary>
        /// Starts from the form's default TSA list: index 1 is edited and index 2 deleted, and both
        /// changes must survive reopening the form.
        /// </summary>
        [Fact]
        public void EditedAndDeletedTsasAreKeptInTheStoredList()
        {
            // Only the setup done by TestCerts.Fresh is wanted here; the returned path is not
            // used.
            Fresh();
            using (var ui = new Ui())
            {
                using (var form = Open())
                {
                    var servers = Ui.Field<ComboBox>(form, "cbTimeStampingServer");
                    servers.SelectedIndex = 1;
                    // In comboBoxTsa, index 1 leads btnOk to open the selected server for editing
                    // and index 2 to delete it, as the messages checked at the end show.
                    Ui.Field<ComboBox>(form, "comboBoxTsa").SelectedIndex = 1;
                    Ui.Call(form, "btnOk_Click", null, EventArgs.Empty);
                    var edit = Application.OpenForms.OfType<TsaForm>().Single();
                    // The edit form must open filled with the selected server's current address.
                    Assert.Equal("http://ts.dormenix", Ui.Field<TextBox>(edit, "txAddress").Text);
                    Ui.Field<TextBox>(edit, "txAddress").Text = "http://ts2.dormenix";
                    Ui.Call(edit, "btnOK_Click", null, EventArgs.Empty);

                    // The server list is reselected before the delete, so the delete acts on entry
                    // 2.
                    servers.SelectedIndex = 2;
                    Ui.Field<ComboBox>(form, "comboBoxTsa").SelectedIndex = 2;
                    Ui.Call(form, "btnOk_Click", null, EventArgs.Empty);
                }
                // A second form reads the list back from storage, so the checks prove that the
                // edit and delete were saved and not only shown in the first form.
                using (var form = Open())
                {
                    var names = Ui.Field<ComboBox>(form, "cbTimeStampingServer").Items.Cast<TimeStampingServer>().ToList();
                    Assert.Equal("http://ts2.dormenix", names[1].Address);
                    // One entry fewer than the form started with, and none of the remaining names
                    // begins with "Comodo".
                    Assert.Equal(4, names.Count);
                    Assert.DoesNotContain(names, t => t.Name.StartsWith("Comodo"));
                }
                Assert.Equal(new[] { "Timestamp authority updated successfully", "Timestamp authority deleted successfully" }, ui.Messages);
            }
        }

        /// <summary>
        /// Two faults on one form: a wrong PFX password, then a TSA that cannot be reached. In both
        /// cases no signed copy may be left.
        /// </summary>
        [Fact]
        public void SigningFaultsAreReportedAndLeaveNoCopy()
        {
            string dir = Fresh();
            string pfx = Pfx(dir, TestCerts.NewKey(), "secret");
            using (var ui = new Ui())
            using (var form = Open())
            {
                // Mono's PKCS#12 error does not name the password (.NET's does), so the form
                // reports a wrong password as an invalid certificate file.
                Sign(form, Path.Combine(dir, "app.exe"), pfx, "wrong");
                // Single: the bad password gives exactly one message, reported as a certificate
                // problem.
                Assert.StartsWith("The specified certificate", ui.Messages.Single());

                // Replaces the server list with one entry on a free port that nothing listens on,
                // so the timestamp request fails after signing has begun.
                Ui.Field<ComboBox>(form, "cbTimeStampingServer").DataSource = new List<TimeStampingServer> {
                    new TimeStampingServer { Name = "Down", Address = "http://127.0.0.1:" + TestCerts.FreePort() + "/" } };
                ui.File(Path.Combine(dir, "signed.exe"));
                Sign(form, Path.Combine(dir, "app.exe"), pfx, "secret");
                // Messages[1] is the second message, the one from the timestamp failure, and it
                // must carry osslsigncode's own text.
                Assert.StartsWith("An error occured while signing the file!", ui.Messages[1]);
                Assert.Contains("timestamping failed", ui.Messages[1]);
                Assert.False(File.Exists(Path.Combine(dir, "signed.exe")));
            }
        }

        /// <summary>
        /// Makes osslsigncode fail with exit code 1 and no output, and checks that the form reports
        /// a generic error, is enabled again and writes no output file.
        /// </summary>
        [Fact]
        public void SigningThatFailsWithoutAReportIsReportedAndFreesTheForm()
        {
            string dir = Fresh();
            string pfx = Pfx(dir, TestCerts.NewKey(), "secret");
            // An osslsigncode that fails and says nothing.
            File.WriteAllText(Path.Combine(dir, "osslsigncode"), "#!/bin/sh\ncat >/dev/null\nexit 1\n");
            Run("chmod", "+x \"" + Path.Combine(dir, "osslsigncode") + "\"");
            string path = Environment.GetEnvironmentVariable("PATH");
            // The test folder is put first on PATH so this script is found before the real
            // osslsigncode; PATH is process-wide, so finally restores it.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                using (var ui = new Ui())
                using (var form = Open())
                {
                    ui.File(Path.Combine(dir, "signed.exe"));
                    Sign(form, Path.Combine(dir, "app.exe"), pfx, "secret");
                    Assert.Equal(new[] { "An error occured while signing the file!" }, ui.Messages);
                    // The form must be enabled again after the failure.
                    Assert.True(form.Enabled);
                    Assert.False(File.Exists(Path.Combine(dir, "signed.exe")));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        /// <summary>
        /// Initialises a SoftHSM2 token, imports a certificate-only .cer file through MainForm, and
        /// checks with pkcs11-tool that the subject is now stored on the token.
        /// </summary>
        [Fact]
        public void ImportsACertificateIntoTheUsbToken()
        {
            Token(SoftHsm, true);
            var cert = TestCerts.Make("usb-token.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), KeyPurposeID.IdKPCodeSigning);
            string file = Path.Combine(Fresh(), "token.cer");
            File.WriteAllBytes(file, cert.RawData);
            Assert.Equal(new[] { "Code Signing Certificate imported successfully" }, ImportToToken(file));
            // SOFTHSM2_CONF set by Token is still in force, so pkcs11-tool reads the same token
            // folder the import wrote to.
            Assert.Contains("CN=usb-token.test", Run("pkcs11-tool", "--module " + SoftHsm + " --list-objects"));
        }

        /// <summary>
        /// Three faults in order: a slot with no initialised token, a module with no token at all,
        /// and no eToken.dll in the test folder.
        /// </summary>
        [Fact]
        public void UsbTokenFaultsAreReported()
        {
            string file = Path.Combine(Fresh(), "token.cer");
            File.WriteAllBytes(file, TestCerts.Make("usb-fault.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1)).RawData);

            // SoftHSM2 always shows a free slot; its token is present but not initialised.
            Token(SoftHsm, false);
            Assert.Equal(new[] { "Error : Method C_OpenSession returned CKR_TOKEN_NOT_RECOGNIZED" }, ImportToToken(file));
            // OpenSC's module with no reader attached: a library with no token in it.
            Token(new[] { "aarch64", "x86_64" }.Select(a => "/usr/lib/" + a + "-linux-gnu/opensc-pkcs11.so").First(File.Exists), false);
            Assert.Equal(new[] { "Token not connected" }, ImportToToken(file));
            // Removing the link leaves no library named eToken.dll to load.
            File.Delete(Path.Combine(Here, "eToken.dll"));
            Assert.StartsWith("eToken.dll library not found.", ImportToToken(file).Single());
        }

        /// <summary>
        /// Runs the MainForm menu that imports a certificate into the USB token, with file as the
        /// chosen file, and returns every message shown.
        /// </summary>
        private static List<string> ImportToToken(string file)
        {
            Directory.SetCurrentDirectory(Here);
            using (var ui = new Ui())
            using (var form = new MainForm())
            {
                ui.File(file);
                Ui.Call(form, "importCertificateUSBTokenToolStripMenuItem_Click", null, EventArgs.Empty);
                return ui.Messages;
            }
        }

        /// <summary>eToken.dll links to the module; SoftHSM2 gets its own token folder.</summary>
        private static void Token(string module, bool initialise)
        {
            // Each call gets an empty token folder, so tokens from earlier calls are never seen.
            string dir = Fresh();
            Directory.CreateDirectory(Path.Combine(dir, "tokens"));
            File.WriteAllText(Path.Combine(dir, "softhsm2.conf"), "directories.tokendir = " + Path.Combine(dir, "tokens") + "\n");
            Environment.SetEnvironmentVariable("SOFTHSM2_CONF", Path.Combine(dir, "softhsm2.conf"));
            // --free takes the first free slot, which is then initialised with the given SO PIN
            // and user PIN.
            if (initialise)
                Run("softhsm2-util", "--init-token --free --label LanneVex --so-pin 12345678 --pin 1234");
            // -sf replaces any link left by an earlier call.
            Run("ln", "-sf " + module + " \"" + Path.Combine(Here, "eToken.dll") + "\"");
        }

        /// <summary>
        /// Show followed by DoEvents lets the form finish loading before a test reads or sets its
        /// controls.
        /// </summary>
        private static CodeSignForm Open()
        {
            var form = new CodeSignForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static void Sign(CodeSignForm form, string file, string pfx, string password)
        {
            // Overwrites file with the test assembly each time, so Sign can be called repeatedly
            // with the same path.
            File.Copy(typeof(CodeSignTests).Assembly.Location, file, true);
            Ui.Field<OpenFileDialog>(form, "dlgOpenFile").FileName = file;
            Ui.Field<OpenFileDialog>(form, "dlgOpenCert").FileName = pfx;
            Ui.Field<TextBox>(form, "txPass").Text = password;
            Ui.Call(form, "btnSign_Click", null, EventArgs.Empty);
        }

        /// <summary>A code signing PFX; its certificate is also written as ca.pem to trust it.</summary>
        private static string Pfx(string dir, AsymmetricCipherKeyPair key, string password)
        {
            // Valid from yesterday to a year ahead, with key as its key pair; ca.pem is rewritten
            // with it on every call.
            var cert = TestCerts.Make("codesign-pfx.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), key, KeyPurposeID.IdKPCodeSigning);
            File.WriteAllText(Path.Combine(dir, "ca.pem"), Pem(cert));
            // The store's certificate bags are encrypted with SHA and three-key Triple DES, and
            // Save protects the whole file with the password.
            var pfx = new Pkcs12StoreBuilder().SetCertAlgorithm(PkcsObjectIdentifiers.PbeWithShaAnd3KeyTripleDesCbc).Build();
            pfx.SetKeyEntry("codesign", new AsymmetricKeyEntry(key.Private), new[] { new X509CertificateEntry(DotNetUtilities.FromX509Certificate(cert)) });
            using (var file = File.Create(Path.Combine(dir, "codesign.pfx")))
                pfx.Save(file, password.ToCharArray(), new SecureRandom());
            return Path.Combine(dir, "codesign.pfx");
        }

        private static string Verify(string dir, string file, string extra)
        {
            // Runs osslsigncode verify with ca.pem as the trusted CA; extra adds options such as
            // -TSA-CAfile.
            string report = Run("osslsigncode", "verify -CAfile \"" + Path.Combine(dir, "ca.pem") + "\" " + extra + " -in \"" + Path.Combine(dir, file) + "\"");
            // Every caller needs a successful verify, so it is asserted here and callers check
            // only the details in the report.
            Assert.Contains("Succeeded", report);
            return report;
        }

        private static string Pem(X509Certificate2 cert)
        {
            // InsertLineBreaks wraps the Base64 at 76 characters, as PEM expects.
            return "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(cert.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n";
        }

        private static string Run(string program, string args)
        {
            // Both streams are redirected and returned together, standard output first. The exit
            // code is not read, so callers judge only by the text.
            var info = new ProcessStartInfo(program, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        private static string Fresh()
        {
            return TestCerts.Fresh("codesign-");
        }
    }
}

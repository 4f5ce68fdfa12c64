/*
 * Runs the background agent's Service.Run once per test over the user, team and settings files the
 * app would keep for alice's team A1001. A CaApiServer on a free local port serves the requests
 * and saves its state to ca.json in the test directory. Helpers place orders with the server
 * directly, either validated so the server issues them or left waiting, and mark the matching
 * settings as submitted. After each run the tests reload the settings and check the status, the
 * LocalMachine My store, the deployed files or the server's monitored list. Dispose removes the
 * keys, and any installed certificates, for every setting left in the team file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LanneVex.API;
using LanneVex.Core;
using LanneVex.DTO;
using Microsoft.Web.Administration;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Xunit;
using Agent = LanneVexAgent;

namespace LanneVex.Tests
{
    /// <summary>
    /// The agent's runs (Service.Run) over the files the app keeps for a logged-in team, against the
    /// CA stand-in: alice's team A1001 of stubs/CaApi/seed.json.
    /// </summary>
    public class AgentTests : IDisposable
    {
        /// <summary>
        /// Team A1001's key pair; Ca adds both to every request, while SaveTeam writes Key together
        /// with whichever secret it is given.
        /// </summary>
        private const string Key = "ak-alice-web-7f3d", Secret = "sk-alice-web-91c2";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "agent-" + Guid.NewGuid().ToString("N"));
        private readonly string host;
        private readonly CaApi.CaApiServer ca;

        public AgentTests()
        {
            // With dir as the working directory, relative files such as hostname.bin and
            // autoInstallSettings.bin are read from it.
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            int port = TestCerts.FreePort();
            host = "http://127.0.0.1:" + port;
            File.WriteAllText("hostname.bin", host);
            // The third path is where the server writes its state, which Monitored reads back.
            ca = new CaApi.CaApiServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ca-seed.json"), Path.Combine(dir, "ca.json")).Start();
            Directory.CreateDirectory(dir + "/" + host + "/users");
            Directory.CreateDirectory(dir + "/" + host + "/teams");
            // The user file under dir/host/users gives the agent the team's keys, and the two
            // Settings file names point the app code at the same team files.
            SaveTeam(Secret);
            Settings.protoBufFileName = dir + "/" + host + "/teams/A1001.bin";
            Settings.settingsFileName = dir + "/" + host + "/teams/A1001-tools.bin";
            Agent.Service.folder = dir;
        }

        public void Dispose()
        {
            ca.Dispose();
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            // Every setting left in the team file has its stored key removed; only installed or
            // deployed ones also have a certificate in the store, found by the thumbprint of the
            // certificate in their Pkcs7.
            foreach (var setting in Settings.Load())
            {
                CSR.RemoveKeyFromStore(setting.RequestId);
                if (setting.CertificateStatus == "Certificate Installed" || setting.CertificateStatus == "Certificate Deployed")
                    RequestTests.Remove(store, Issued(setting).Thumbprint);
            }
            // Cleared so a later test doesn't read or write this test's team files.
            Settings.protoBufFileName = Settings.settingsFileName = null;
        }

        /// <summary>
        /// Rewrites alice's user file with one account and one team; passing a different secret
        /// makes the agent's calls to the server fail until it is called again with Secret.
        /// </summary>
        private void SaveTeam(string secret)
        {
            var team = new Team { AccountNumber = "A1001", CompanyName = "Alice Web Shop", AccountKey = Key, SecretKey = secret };
            Agent.UserSettings.Save(new List<Account> { new Account { UserName = "alice", Password = "alice-pass-1", Teams = new List<Team> { team } } }, dir + "/" + host + "/users/alice.bin");
        }

        /// <summary>
        /// Sets team A1001's keys on the body, which is changed in place, sends it as JSON and
        /// returns the parsed answer; an error status from the server surfaces as a WebException
        /// from WebClient.
        /// </summary>
        private JObject Ca(string method, string path, JObject body)
        {
            body["account_key"] = Key;
            body["secret_key"] = Secret;
            using (var web = new WebClient())
            {
                web.Headers["Content-Type"] = "application/json";
                return JObject.Parse(web.UploadString(host + "/" + path, method, body.ToString()));
            }
        }

        /// <summary>A request made as the app makes it and sent to the CA; validated, the CA issues it.</summary>
        private SettingValue Ordered(string cn, bool validated = true)
        {
            // CreateCSR also saves a setting for the common name, which is looked up below by
            // CommonName.
            string csr = CSR.CreateCSR(new InputCSR { CommonName = cn, KeySize = 2048 }, false).CSRPem;
            string orderRef = (string)Ca("POST", "certificates", new JObject { ["product"] = "106", ["csr"] = csr })["ref"];
            // The PUT that sets the domain's HTTP_CSR_HASH check lets the server issue the order;
            // without it the order stays waiting, which
            // RunLeavesOrdersAsTheyWereOnACaErrorAnswerOrWhileNotIssued relies on.
            if (validated)
                Ca("PUT", "certificate/" + orderRef, new JObject { ["domains"] = new JObject { [cn] = new JObject { ["dcv"] = "HTTP_CSR_HASH" } } });
            var setting = Settings.Load().Single(s => s.CommonName == cn);
            setting.CertificateOrderRef = orderRef;
            setting.CertificateStatus = "DormeNix Order Submitted";
            Settings.UpdateSetting(setting);
            return setting;
        }

        private static SettingValue Reloaded(SettingValue setting)
        {
            return Settings.Load().Single(s => s.RequestId == setting.RequestId);
        }

        /// <summary>
        /// Decodes the setting's base64 Pkcs7 as CMS signed data and returns the first certificate
        /// in it, which the tests treat as the issued one; a null Pkcs7 makes FromBase64String
        /// throw.
        /// </summary>
        private static X509Certificate2 Issued(SettingValue setting)
        {
            var cms = new Org.BouncyCastle.Cms.CmsSignedData(Convert.FromBase64String(setting.Pkcs7));
            var certs = cms.GetCertificates("Collection").GetMatches(null).Cast<Org.BouncyCastle.X509.X509Certificate>();
            return new X509Certificate2(certs.First().GetEncoded());
        }

        /// <summary>
        /// Base64 of the RSA public modulus, so keys compare as strings; a certificate and a
        /// private key belong together when these are equal.
        /// </summary>
        private static string Modulus(RSA key)
        {
            return Convert.ToBase64String(key.ExportParameters(false).Modulus);
        }

        [Fact]
        public void RunInstallsAnIssuedSslCertificateWithItsKey()
        {
            // A random suffix keeps the common name unique, so Ordered's single lookup by
            // CommonName finds only this request.
            var setting = Ordered("agent-ssl-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".test");
            new Agent.Service().Run();

            setting = Reloaded(setting);
            Assert.Equal("Certificate Installed", setting.CertificateStatus);
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            var installed = store.Certificates.Find(X509FindType.FindByThumbprint, Issued(setting).Thumbprint, false).Cast<X509Certificate2>().Single();
            store.Close();
            // The private key comes from the certificate when it is attached, otherwise from
            // CSR.StoredPrivateKey; equal moduli show the installed certificate was paired with
            // the key generated for its CSR.
            Assert.Equal(Modulus((RSA)installed.PublicKey.Key), Modulus((RSA)(installed.PrivateKey ?? CSR.StoredPrivateKey(installed))));
        }

        [Fact]
        public void RunListsAnIssuedYubikeyCertificateForTheApp()
        {
            // A certificate made for the test serves as both the attestation and its issuer,
            // PEM-encoded with line breaks.
            var attestation = TestCerts.Make("Yubico PIV Attestation", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1));
            string pem = "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(attestation.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n";
            string orderRef = (string)Ca("POST", "certificates", new JObject { ["product"] = "360", ["organization"] = "Yubi Org", ["attestation_cert"] = pem, ["attestation_issuer_cert"] = pem })["ref"];
            // This order is made without a CSR, so its setting is added by hand with the EVCS type
            // and the attestation PEMs.
            var setting = new SettingValue { RequestId = "agent-yk-" + Guid.NewGuid(), DomainName = "Yubi Org", RecordStamp = DateTime.Now, CertificateType = "EVCS", CertificateStatus = "DormeNix Order Submitted", CertificateOrderRef = orderRef, AttestationCert = pem, AttestationIssuerCert = pem };
            Settings.AddSetting(setting);
            try
            {
                new Agent.Service().Run();

                setting = Reloaded(setting);
                // For this EVCS order the run records Certificate Issued without installing, and
                // the entry LoadCerts returns for the order ref carries the type, IsInstalled
                // false, the Pkcs7 thumbprint, the organization and the Pkcs7 itself.
                Assert.Equal("Certificate Issued", setting.CertificateStatus);
                var listed = YubikeyFileUtils.LoadCerts().Single(c => c.OderId == orderRef);
                Assert.Equal(new object[] { "EVCS", false, Issued(setting).Thumbprint, "Yubi Org", setting.Pkcs7 }, new object[] { listed.CertType, listed.IsInstalled, listed.Thumbprint, listed.IssuedTo, listed.Pkcs7 });
            }
            finally
            {
                // Removed in finally so the file goes even when the run or an assertion throws.
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "YubikeyIssuedCert.txt"));
            }
        }

        [Fact]
        public void RunDeploysAnInstalledCertificateToTheBoundSshAction()
        {
            using (var sshd = new SshServer())
            {
                // The pre-deploy command creates the target folder, and reloaded.pem only exists
                // if the post-deploy copy ran after cert.pem was written.
                var action = new DeploySsh
                {
                    ActionName = "agent-web", Hostname = SshServer.Host, Username = Environment.UserName, SshKey = sshd.Key,
                    PreDeployCommands = "mkdir -p " + dir + "/web", CopyCertLocation = dir + "/web/cert.pem", CopyKeyLocation = dir + "/web/key.pem",
                    PostDeployCommands = "cp " + dir + "/web/cert.pem " + dir + "/web/reloaded.pem"
                };
                // The action list is saved through DeploySshSettings.Save, reached by reflection
                // from MainForm's assembly.
                typeof(MainForm).Assembly.GetType("LanneVex.Helpers.DeploySshSettings").GetMethod("Save").Invoke(null, new object[] { new List<DeploySsh> { action } });
                var setting = Ordered("agent-ssh-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".test");
                // The setting names the action by its ActionName, which is what ties this order to
                // the deploy.
                setting.SshAction = "agent-web";
                Settings.UpdateSetting(setting);

                new Agent.Service().Run();

                setting = Reloaded(setting);
                Assert.Equal("Certificate Deployed", setting.CertificateStatus);
                var cert = DotNetUtilities.FromX509Certificate(Issued(setting));
                // reloaded.pem must parse to the same certificate as the one in the Pkcs7, and
                // key.pem must hold a key pair whose modulus equals that certificate's.
                Assert.Equal(cert, new PemReader(new StringReader(File.ReadAllText(dir + "/web/reloaded.pem"))).ReadObject());
                var key = (AsymmetricCipherKeyPair)new PemReader(new StringReader(File.ReadAllText(dir + "/web/key.pem"))).ReadObject();
                Assert.Equal(((RsaKeyParameters)cert.GetPublicKey()).Modulus, ((RsaKeyParameters)key.Public).Modulus);
            }
        }

        /// <summary>Binds a certificate in IIS and saves the sync schedule as the logged-in team.</summary>
        private X509Certificate2 BoundAndScheduled(Action<IisSslMonitorConfigForm> schedule)
        {
            // The IIS configuration path is set to a file in dir before ServerManager is used;
            // Unbind clears the variable again.
            Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", Path.Combine(dir, "applicationHost.config"));
            var cert = TestCerts.Make("iis-agent.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1));
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            store.Add(cert);
            store.Close();
            using (var iis = new ServerManager())
            {
                // Binds all addresses on port 443 of "Default Web Site" to the certificate's hash
                // in the My store; CommitChanges writes the binding.
                iis.Sites["Default Web Site"].Bindings.Add("*:443:", cert.GetCertHash(), "My");
                iis.CommitChanges();
            }
            // The form saves the schedule for the logged-in team, so a login for A1001 is set only
            // around the save and cleared afterwards.
            MainForm.userLoginResponse = new UserLoginResponse { Login = "alice", AccountNumber = "A1001", AccountKey = Key, SecretKey = Secret };
            using (new Ui())
            using (var form = new IisSslMonitorConfigForm())
            {
                // Sync is switched on first, and the callback can then change any control before
                // Save is invoked.
                Ui.Field<CheckBox>(form, "chkStatus").Checked = true;
                schedule(form);
                Ui.Call(form, "btnSave_Click", null, EventArgs.Empty);
            }
            MainForm.userLoginResponse = null;
            return cert;
        }

        /// <summary>
        /// Reads back the schedule file that the form saved in dir.
        /// </summary>
        private IisSslMonitorConfiguration Schedule()
        {
            return Agent.IisSslMonitorSettings.LoadIisSslMonitorSettings(Path.Combine(dir, "IisSslMonitorSettings.bin"));
        }

        private IEnumerable<string> Monitored()
        {
            // The CA stand-in writes its state after each call it answers.
            if (!File.Exists(Path.Combine(dir, "ca.json"))) return new string[0];
            // Takes the first user's first team from the server's saved state and returns the
            // thumbprints in its monitored list.
            var team = JObject.Parse(File.ReadAllText(Path.Combine(dir, "ca.json")))["users"][0]["teams"][0];
            return team["monitored"].Select(m => (string)m["thumbprint"]);
        }

        /// <summary>
        /// Removes the test certificate from the store and clears the configuration variable set by
        /// BoundAndScheduled.
        /// </summary>
        private static void Unbind(X509Certificate2 cert)
        {
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            store.Remove(cert);
            store.Close();
            Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", null);
        }

        [Fact]
        public void RunSyncsTheCertificatesBoundInIisWithTheMonitorTeamWhenDue()
        {
            // An interval of 6 with no earlier scan is enough for the first run to sync.
            var cert = BoundAndScheduled(form => Ui.Field<NumericUpDown>(form, "nudInterval").Value = 6);
            try
            {
                DateTime before = DateTime.Now;
                new Agent.Service().Run();

                // Exactly the one bound certificate is monitored, and the scan time is stamped
                // between the start and the end of the run.
                Assert.Equal(new[] { cert.Thumbprint }, Monitored());
                Assert.InRange(Schedule().lastScannedTime, before, DateTime.Now);
            }
            finally
            {
                Unbind(cert);
            }
        }

        [Fact]
        public void RunSyncsNothingWhenTheSyncIsOffOrNotDue()
        {
            // With the sync checkbox cleared, the saved schedule is off and the run sends nothing.
            var cert = BoundAndScheduled(form => Ui.Field<CheckBox>(form, "chkStatus").Checked = false);
            try
            {
                new Agent.Service().Run();
                Assert.Empty(Monitored());

                // On, but the one-time run is still to come and the interval is none.
                var config = Schedule();
                config.Status = "On";
                config.Interval = 0;
                config.oneTime = DateTime.Now.AddHours(1);
                Agent.IisSslMonitorSettings.Save(config, Path.Combine(dir, "IisSslMonitorSettings.bin"));
                new Agent.Service().Run();
                Assert.Empty(Monitored());

                // The interval has not passed since the last scan.
                config.Interval = 6;
                config.oneTime = DateTime.MinValue;
                config.lastScannedTime = DateTime.Now.AddHours(-5);
                Agent.IisSslMonitorSettings.Save(config, Path.Combine(dir, "IisSslMonitorSettings.bin"));
                new Agent.Service().Run();
                Assert.Empty(Monitored());
                // With an interval of 6 and the last scan 5 hours back, the run is not due;
                // lastScannedTime coming back exactly as saved shows the run didn't stamp it.
                Assert.Equal(config.lastScannedTime, Schedule().lastScannedTime);
            }
            finally
            {
                Unbind(cert);
            }
        }

        [Fact]
        public void RunLeavesOrdersAsTheyWereOnACaErrorAnswerOrWhileNotIssued()
        {
            // Left unvalidated, so the order is still waiting during both runs.
            var waiting = Ordered("agent-wait-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".test", validated: false);
            var issued = Ordered("agent-err-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".test");
            // With a wrong secret the first run leaves both orders submitted and stores no Pkcs7;
            // once the secret is restored only the validated order gets installed.
            SaveTeam("wrong-secret");
            new Agent.Service().Run();
            Assert.Equal(new[] { "DormeNix Order Submitted", "DormeNix Order Submitted" }, new[] { Reloaded(waiting), Reloaded(issued) }.Select(s => s.CertificateStatus));
            Assert.Null(Reloaded(issued).Pkcs7);

            SaveTeam(Secret);
            new Agent.Service().Run();
            Assert.Equal("DormeNix Order Submitted", Reloaded(waiting).CertificateStatus);
            Assert.Equal("Certificate Installed", Reloaded(issued).CertificateStatus);
        }

        [Fact]
        public void RunOnlyRecordsTheIssuedCertificateWhenAutoInstallIsOff()
        {
            // autoInstallSettings.bin in the working directory holding "False" turns installation
            // off: the run records the certificate as issued, and the machine store has no
            // certificate with its thumbprint.
            File.WriteAllText("autoInstallSettings.bin", "False");
            var setting = Ordered("agent-manual-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".test");
            new Agent.Service().Run();

            setting = Reloaded(setting);
            Assert.Equal("Certificate Issued", setting.CertificateStatus);
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            Assert.Empty(store.Certificates.Find(X509FindType.FindByThumbprint, Issued(setting).Thumbprint, false));
            store.Close();
        }
    }
}

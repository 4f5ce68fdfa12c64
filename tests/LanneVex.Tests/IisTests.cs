/*
 * Tests binding a certificate to IIS websites and saving the IIS SSL sync settings. FreshDir gives
 * each test a new folder and points IIS_APPLICATIONHOST_CONFIG at an applicationHost.config inside
 * it, where ServerManager and the forms read and write the bindings. Bind fills IISWebsitesForm
 * and presses Bind, and Https reads back the resulting https bindings as text. The settings tests
 * save through IisSslMonitorConfigForm and read the file back with the agent's
 * LoadIisSslMonitorSettings, which is reached by reflection from the LanneVexAgent assembly.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanneVex.DTO;
using Microsoft.Web.Administration;
using Org.BouncyCastle.Asn1.X509;
using Xunit;

namespace LanneVex.Tests
{
    public class IisTests
    {
        private static string FreshDir()
        {
            string dir = TestCerts.Fresh("iis-");
            Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", Path.Combine(dir, "applicationHost.config"));
            return dir;
        }

        /// <summary>
        /// One string per https binding: binding information, certificate hash and store name.
        /// BitConverter gives "AB-CD-…", and removing the dashes yields the upper-case hex of a
        /// Thumbprint, for example "*:443:shop.test ABCD… My".
        /// </summary>
        private static string[] Https(string site)
        {
            return new ServerManager().Sites[site].Bindings.Where(b => b.Protocol == "https")
                .Select(b => b.BindingInformation + " " + BitConverter.ToString(b.CertificateHash).Replace("-", "") + " " + b.CertificateStoreName).ToArray();
        }

        /// <summary>
        /// With the default IP "All Unassigned", the binding information starts with "*", as the
        /// first test below shows.
        /// </summary>
        private static void Bind(IISWebsitesForm form, string site, int port, string host = "shop.test", string ip = "All Unassigned")
        {
            Ui.Field<ComboBox>(form, "cbSites").SelectedItem = site;
            Ui.Field<ComboBox>(form, "cbIP").Text = ip;
            Ui.Field<NumericUpDown>(form, "nudPort").Value = port;
            Ui.Field<TextBox>(form, "txHostName").Text = host;
            Ui.Call(form, "btnBind_Click", null, EventArgs.Empty);
        }

        /// <summary>
        /// Each press of Bind to IIS opens a new site list for MainForm's certificate. Binding on
        /// 443 and then on 8443 must add two https bindings to Intranet and none to Default Web
        /// Site.
        /// </summary>
        [Fact]
        public void BindToWebsiteFromMainFormAddsAnHttpsBindingPerPort()
        {
            FreshDir();
            var cert = TestCerts.Make("iis-bind.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), KeyPurposeID.IdKPServerAuth);
            using (var ui = new Ui())
            using (var main = new MainForm())
            {
                // The form's private sslCert is set directly, so the menu works as if a
                // certificate were selected.
                typeof(MainForm).GetField("sslCert", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, cert);
                foreach (int port in new[] { 443, 8443 })
                {
                    Ui.Call(main, "tsBindToIIS_Click", null, EventArgs.Empty);
                    var form = Application.OpenForms.OfType<IISWebsitesForm>().Single();
                    Assert.Equal(new[] { "Default Web Site", "Intranet" }, Ui.Field<ComboBox>(form, "cbSites").Items.Cast<string>());
                    Bind(form, "Intranet", port);
                    // A successful bind closes and disposes the form, so Single finds only the
                    // form opened in the next pass.
                    Assert.True(form.IsDisposed);
                }
                Assert.Equal(new[] { "*:443:shop.test " + cert.Thumbprint + " My", "*:8443:shop.test " + cert.Thumbprint + " My" }, Https("Intranet"));
                Assert.Empty(Https("Default Web Site"));
                Assert.Equal("The certificate was bound to website \"Intranet\" on https *:8443:shop.test.", ui.Messages.Last());
            }
        }

        /// <summary>
        /// A second bind on the same IP and port, with an empty host, must leave one binding that
        /// holds the renewed certificate.
        /// </summary>
        [Fact]
        public void BindingTheSameAddressAgainReplacesItsCertificate()
        {
            FreshDir();
            var old = TestCerts.Make("iis-old.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), KeyPurposeID.IdKPServerAuth);
            var renewed = TestCerts.Make("iis-new.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), KeyPurposeID.IdKPServerAuth);
            var sites = new ArrayList { "Default Web Site", "Intranet" };
            using (new Ui())
            {
                Bind(new IISWebsitesForm(sites, old), "Default Web Site", 443, "", "10.0.0.5");
                Bind(new IISWebsitesForm(sites, renewed), "Default Web Site", 443, "", "10.0.0.5");
            }
            Assert.Equal(new[] { "10.0.0.5:443: " + renewed.Thumbprint + " My" }, Https("Default Web Site"));
        }

        /// <summary>
        /// The first Bind uses "10.0.0", which is rejected as an IP before IIS is touched. The
        /// second Bind cannot write its configuration. Each fault gives its own message and leaves
        /// the form open.
        /// </summary>
        [Fact]
        public void BindFaultsAreReportedAndLeaveIisAsItWas()
        {
            string dir = FreshDir();
            var cert = TestCerts.Make("iis-fault.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), KeyPurposeID.IdKPServerAuth);
            var form = new IISWebsitesForm(new ArrayList { "Default Web Site", "Intranet" }, cert);
            using (var ui = new Ui())
            {
                Bind(form, "Intranet", 443, "shop.test", "10.0.0");
                // The configuration cannot be written (its folder is a file): nothing is bound.
                File.WriteAllText(Path.Combine(dir, "blocked"), "");
                // "blocked" is a file, so no folder can be created at that path to hold
                // applicationHost.config.
                Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", Path.Combine(dir, "blocked", "applicationHost.config"));
                Bind(form, "Intranet", 443);
                Assert.Equal(new[] { "Please enter a valid IP address!", "Failed to bind the certificate to website \"Intranet\"!" }, ui.Messages);
            }
            Assert.False(form.IsDisposed);
            // The first folder must still hold no configuration file.
            Assert.False(File.Exists(Path.Combine(dir, "applicationHost.config")));
            form.Dispose();
            // Mono cannot read the service; without the IISInstalled setting (the tests' App.config) IIS is not there.
            Assert.False(Utils.IsIISInstalled());
        }

        /// <summary>
        /// Calls the agent's static loader by reflection and returns its result as the shared
        /// IisSslMonitorConfiguration class.
        /// </summary>
        private static IisSslMonitorConfiguration AgentReads(string file)
        {
            return (IisSslMonitorConfiguration)typeof(LanneVexAgent.Service).Assembly.GetType("LanneVexAgent.IisSslMonitorSettings")
                .GetMethod("LoadIisSslMonitorSettings").Invoke(null, new object[] { file });
        }

        /// <summary>
        /// Saves status, interval and a one-time run, checks that a new form shows them again, then
        /// checks that the agent reads the same values; times are compared by Ticks.
        /// </summary>
        [Fact]
        public void SyncSettingsAreSavedReopenedAndReadByTheAgent()
        {
            string dir = FreshDir();
            var runAt = new DateTime(2031, 5, 6, 7, 8, 0);
            using (var ui = new Ui())
            {
                var form = new IisSslMonitorConfigForm();
                // Before anything is saved, the last scan shows "Never".
                Assert.Equal("Never", Ui.Field<Label>(form, "lblLastScannedTime").Text);
                Ui.Field<CheckBox>(form, "chkStatus").Checked = true;
                Ui.Field<NumericUpDown>(form, "nudInterval").Value = 6;
                Ui.Field<DateTimePicker>(form, "dtpOneTime").Checked = true;
                Ui.Field<DateTimePicker>(form, "dtpOneTime").Value = runAt;
                Ui.Call(form, "btnSave_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "IIS SSL sync settings saved successfully" }, ui.Messages);

                form = new IisSslMonitorConfigForm();
                Assert.True(Ui.Field<CheckBox>(form, "chkStatus").Checked);
                Assert.Equal(6, Ui.Field<NumericUpDown>(form, "nudInterval").Value);
                Assert.Equal(runAt, Ui.Field<DateTimePicker>(form, "dtpOneTime").Value);
                form.Dispose();
            }
            var agent = AgentReads(Path.Combine(dir, "IisSslMonitorSettings.bin"));
            Assert.Equal("On", agent.Status);
            Assert.Equal(6, agent.Interval);
            Assert.Equal(runAt.Ticks, agent.oneTime.Ticks);
        }

        /// <summary>
        /// The agent writes a last scan time first. Saving from the form must keep that time, and a
        /// save that cannot write must be reported.
        /// </summary>
        [Fact]
        public void SavingKeepsTheAgentsLastScanOrReportsAFailure()
        {
            string dir = FreshDir();
            string file = Path.Combine(dir, "IisSslMonitorSettings.bin");
            var scanned = new DateTime(2030, 1, 2, 3, 4, 5);
            typeof(LanneVexAgent.Service).Assembly.GetType("LanneVexAgent.IisSslMonitorSettings").GetMethod("Save")
                .Invoke(null, new object[] { new IisSslMonitorConfiguration { Status = "On", Interval = 1, lastScannedTime = scanned }, file });
            using (var ui = new Ui())
            {
                var form = new IisSslMonitorConfigForm();
                // The label uses DateTime.ToString in the current culture.
                Assert.Equal(scanned.ToString(), Ui.Field<Label>(form, "lblLastScannedTime").Text);
                Ui.Field<CheckBox>(form, "chkStatus").Checked = false;
                Ui.Call(form, "btnSave_Click", null, EventArgs.Empty);
                var agent = AgentReads(file);
                Assert.Equal("Off", agent.Status);
                // With the one-time picker left unchecked, the saved one-time run is
                // DateTime.MinValue.
                Assert.Equal(DateTime.MinValue, agent.oneTime);
                Assert.Equal(scanned.Ticks, agent.lastScannedTime.Ticks);

                // The settings file cannot be written (a folder has its name): the form says so and stays open.
                Directory.CreateDirectory(Path.Combine(FreshDir(), "IisSslMonitorSettings.bin"));
                form = new IisSslMonitorConfigForm();
                Ui.Call(form, "btnSave_Click", null, EventArgs.Empty);
                Assert.Equal("Failed to save the IIS SSL sync settings!", ui.Messages.Last());
                Assert.False(form.IsDisposed);
                form.Dispose();
            }
        }
    }
}

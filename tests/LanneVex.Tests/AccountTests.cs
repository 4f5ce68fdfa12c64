/*
 * Drives the app's account features through its WinForms screens against a CaApiServer started on
 * a free local port and seeded from ca-seed.json. Each test gets a fresh temp directory as its
 * working directory, with hostname.bin pointing at the server, so the relative files the app reads
 * and writes land there. The answer for each dialog is registered with ui.On before the menu or
 * button handler that opens it is invoked. Results are checked through private fields, the static
 * login state on MainForm and Settings, and ui.Messages. Dispose resets that static state so each
 * test starts logged out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using CaApi;
using LanneVex.Forms;
using RestSharp;
using Xunit;

namespace LanneVex.Tests
{
    /// <summary>The account jobs against the CA API stand-in (stubs/CaApi) on a free port.</summary>
    public class AccountTests : IDisposable
    {
        /// <summary>
        /// One directory per test instance, named by a GUID without dashes, so tests don't share
        /// hostname.bin or team files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "account-" + Guid.NewGuid().ToString("N"));
        private readonly string url;
        private readonly CaApiServer server;
        private readonly Ui ui = new Ui();

        public AccountTests()
        {
            int port = TestCerts.FreePort();
            url = "http://127.0.0.1:" + port;
            // The server is seeded from ca-seed.json in the test binaries' folder and kept in a
            // field so Dispose can stop it.
            server = new CaApiServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ca-seed.json")).Start();
            Directory.CreateDirectory(dir);
            // With dir as the current directory, hostname.bin and the url-named users and teams
            // folders the tests check are all created inside it.
            Directory.SetCurrentDirectory(dir);
            File.WriteAllText("hostname.bin", url);
            // Settings keeps a team's records beside the program (its fallback path) under the hostname.bin text.
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, url, "teams"));
        }

        /// <summary>
        /// Clears the static login and settings file names shared through MainForm and Settings;
        /// without this a later test would start logged in or would write to this test's team file.
        /// </summary>
        public void Dispose()
        {
            ui.Dispose();
            server.Dispose();
            MainForm.userLoginRequest = null;
            MainForm.userLoginResponse = null;
            Settings.settingsFileName = Settings.protoBufFileName = null;
            // The working directory is moved back to the program folder first, since Windows won't
            // delete a directory that is a process's current directory.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Directory.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "http:", url.Substring(7)), true);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Shows the MainForm non-modally so the test can keep invoking its handlers; callers
        /// dispose it through using.
        /// </summary>
        private MainForm Main()
        {
            var form = new MainForm();
            form.Show();
            return form;
        }

        /// <summary>
        /// The answer for the LoginRegisterForm is registered before the account-login menu handler
        /// that opens it is invoked.
        /// </summary>
        private void Login(MainForm form, string login, string password)
        {
            ui.On<LoginRegisterForm>(f =>
            {
                Ui.Field<TextBox>(f, "txLogin").Text = login;
                Ui.Field<TextBox>(f, "txPassword").Text = password;
                // When the click leaves DialogResult at anything but OK the form is closed, so a
                // rejected login still hands control back to the test instead of leaving the
                // dialog open.
                ui.Later(f, () => { Ui.Call(f, "btnLogin_Click", null, EventArgs.Empty); if (f.DialogResult != DialogResult.OK) f.Close(); });
            });
            Ui.Call(form, "tsAccountLogin_Click", null, EventArgs.Empty);
        }

        /// <summary>
        /// Pending requests are the lvCert rows whose text contains "(CSR Generated)", returned as
        /// their texts in list order.
        /// </summary>
        private static string[] Pending(MainForm form)
        {
            return Ui.Field<ListView>(form, "lvCert").Items.Cast<ListViewItem>().Where(i => i.Text.Contains("(CSR Generated)")).Select(i => i.Text).ToArray();
        }

        [Fact]
        public void CustomApiUrlIsWrittenAndProductionAndTestSwitchBackUnlessLoggedIn()
        {
            // Writing "manager-api.example" before the form opens makes it start in Production
            // Mode.
            File.WriteAllText("hostname.bin", "manager-api.example");
            using (var form = Main())
            {
                var mode = Ui.Field<Label>(form, "lblLanneVexMode");
                Assert.StartsWith("Currently in Production Mode", mode.Text);
                // The URL dialog is answered with the server's url; its OK click writes that url
                // to hostname.bin and creates url-named users and teams folders in the working
                // directory.
                ui.On<ApiUrlForm>(f => { Ui.Field<TextBox>(f, "txUrl").Text = url; ui.Later(f, () => Ui.Call(f, "btnOK_Click", null, EventArgs.Empty)); });
                Ui.Call(form, "apiUrlToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(url, File.ReadAllText("hostname.bin"));
                Assert.True(Directory.Exists(Path.Combine(url, "users")) && Directory.Exists(Path.Combine(url, "teams")));
                Assert.StartsWith("Currently in Custom API Mode", mode.Text);
                // The check mark on the API menu entries is set only when the drop-down opens, so
                // the opening handler is invoked before each menu text is checked.
                Ui.Call(form, "lanneVexApiToolStripMenuItem_DropDownOpening", null, EventArgs.Empty);
                Assert.Equal("✔ SSL Manager API - Custom URL", Ui.Field<ToolStripMenuItem>(form, "apiUrlToolStripMenuItem").Text);

                // The test and production switches write fixed hosts; the test host is asserted
                // here, and the production switch then restores Production Mode.
                Ui.Call(form, "apiUrlTestToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("manager-api-test.example", File.ReadAllText("hostname.bin"));
                Assert.StartsWith("Currently in Test Mode", mode.Text);
                Ui.Call(form, "apiUrlProductionToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.Call(form, "lanneVexApiToolStripMenuItem_DropDownOpening", null, EventArgs.Empty);
                Assert.Equal("✔ SSL Manager API - Production", Ui.Field<ToolStripMenuItem>(form, "apiUrlProductionToolStripMenuItem").Text);
                Assert.StartsWith("Currently in Production Mode", mode.Text);

                // Points back at the server so the login can succeed; once logged in, switching to
                // test leaves hostname.bin unchanged and ui.Messages ends with the logout prompt.
                File.WriteAllText("hostname.bin", url);
                Login(form, "alice", "alice-pass-1");
                Ui.Call(form, "apiUrlTestToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(url, File.ReadAllText("hostname.bin"));
                Assert.StartsWith("Please logout first", ui.Messages.Last());
            }
        }

        [Fact]
        public void LoginShowsFundsAndLogoutClearsIt()
        {
            using (var form = Main())
            {
                Login(form, "alice", "alice-pass-1");
                // The title gains the team's funds, with a dollar sign, a thousands separator and
                // two decimals.
                Assert.EndsWith("- available funds $1,250.00", form.Text);
                Assert.Equal("ak-alice-web-7f3d", MainForm.userLoginResponse.AccountKey);
                // A count of 2 teams alongside a team file path of url/teams/A1001.bin shows that
                // the login made A1001 the active team; alice's user record is saved under
                // url/users.
                Assert.Equal(2, MainForm.userLoginResponse.UserTeamCount);
                Assert.Equal(url + "/teams/A1001.bin", Settings.protoBufFileName);
                Assert.True(File.Exists(url + "/users/alice.bin"));

                // Switch user opens the login dialog, and its logout clears the static login, the
                // team file name and the funds shown in the title, with no message.
                ui.On<LoginRegisterForm>(f => Ui.Call(f, "btnLogout_Click", null, EventArgs.Empty));
                Ui.Call(form, "tsAccountSwitchUser_Click", null, EventArgs.Empty);
                Assert.Null(MainForm.userLoginResponse);
                Assert.Null(Settings.protoBufFileName);
                Assert.DoesNotContain("available funds", form.Text);
                Assert.Empty(ui.Messages);
            }
        }

        [Fact]
        public void LoginFaultsAreShownAndLeaveNoLogin()
        {
            // The dialog is used alone, without MainForm, and the login click is invoked three
            // times with one input changed before each.
            using (var login = new LoginRegisterForm())
            {
                Ui.Field<TextBox>(login, "txLogin").Text = "alice";
                Ui.Field<TextBox>(login, "txPassword").Text = "wrong";
                Ui.Call(login, "btnLogin_Click", null, EventArgs.Empty);
                Ui.Field<TextBox>(login, "txPassword").Text = "";
                Ui.Call(login, "btnLogin_Click", null, EventArgs.Empty);
                // Stopping the server before the third attempt turns correct credentials into a
                // connection failure, so none of the three attempts leaves UserLoginResponseData
                // set.
                server.Dispose();
                Ui.Field<TextBox>(login, "txPassword").Text = "alice-pass-1";
                Ui.Call(login, "btnLogin_Click", null, EventArgs.Empty);
                Assert.Null(login.UserLoginResponseData);
            }
            // The first two texts are built from the server's error answers, each listing a single
            // error followed by a newline; the last one comes from the failed connection.
            Assert.Equal(new[]
            {
                "The following errors occured:" + Environment.NewLine + "- password failed because of invalid credentials" + Environment.NewLine,
                "The following errors occured:" + Environment.NewLine + "- password can't be blank" + Environment.NewLine,
                "Failed to connect to DormeNix server or request timed out"
            }, ui.Messages);
        }

        [Fact]
        public void SwitchTeamShowsEachTeamsOwnRequests()
        {
            using (var form = Main())
            {
                Login(form, "alice", "alice-pass-1");
                // This request is added while A1001 is the active team, so it goes into A1001's
                // team file.
                Settings.AddSetting(new SettingValue { RequestId = Guid.NewGuid().ToString(), DomainName = "web.a1001.test", CertificateStatus = "CSR Generated", RecordStamp = DateTime.Now });
                foreach (string team in new[] { "A1002", "A1001" })
                {
                    ui.On<TeamsForm>(f =>
                    {
                        var teams = Ui.Field<ListBox>(f, "lbTeams");
                        // Selects the entry whose text contains the team number; OK then switches
                        // the login to that team.
                        teams.SelectedIndex = teams.Items.Cast<string>().ToList().FindIndex(t => t.Contains(team));
                        Ui.Call(f, "btnOK_Click", null, EventArgs.Empty);
                    });
                    Ui.Call(form, "tsSwitchTeam_Click", null, EventArgs.Empty);
                    Assert.Equal(team, MainForm.userLoginResponse.AccountNumber);
                    // A1002 is visited first: its own account key and an empty pending list show
                    // it reads a separate file, and its request is then added to that file.
                    if (team == "A1002")
                    {
                        Assert.Equal("ak-alice-con-2b8e", MainForm.userLoginResponse.AccountKey);
                        Assert.Empty(Pending(form));
                        Settings.AddSetting(new SettingValue { RequestId = Guid.NewGuid().ToString(), DomainName = "con.a1002.test", CertificateStatus = "CSR Generated", RecordStamp = DateTime.Now });
                    }
                }
                // Back on A1001 only its own request is pending, so A1002's request did not reach
                // A1001's list.
                Assert.Equal(new[] { "web.a1001.test (CSR Generated)" }, Pending(form));
                Assert.Empty(ui.Messages);
            }
        }

        [Fact]
        public void OrdersAndVouchersListTheTeamsOrders()
        {
            using (var form = Main())
            {
                Login(form, "alice", "alice-pass-1");
                List<string> rows = null;
                ui.On<ShowOrders>(f =>
                {
                    // Pending window messages are processed before the list is read, and closing
                    // the dialog lets the menu handler return.
                    Application.DoEvents();
                    // Each row becomes "group header: text second-column", for example "Vouchers
                    // (2): co-a1001-v1 basicssl".
                    rows = Ui.Field<ListView>(f, "lvOrders").Items.Cast<ListViewItem>().Select(i => i.Group.Header + ": " + i.Text + " " + i.SubItems[1].Text).ToList();
                    f.Close();
                });
                Ui.Call(form, "tsOrdersVouchers_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Vouchers (2): co-a1001-v1 basicssl", "Vouchers (2): co-a1001-v2 code-signing" }, rows);
            }
        }

        [Fact]
        public void RefreshInstallsAnOrderOnceTheCaIssuedIt()
        {
            using (var form = Main())
            {
                Login(form, "alice", "alice-pass-1");
                // Creating the CSR also saves a setting for it, which is found again by its PEM
                // text.
                OutputCSR csr = CSR.CreateCSR(new InputCSR { CommonName = "refresh.alice.test", Country = "US", KeySize = 2048 }, false);
                SettingValue setting = Settings.Load().Single(s => s.CSRContent == csr.CSRPem);
                // The order is placed directly with the server over REST using team A1001's key
                // pair, and its "ref" is stored on the setting together with the submitted status
                // that the refresh looks for.
                var order = new RestClient(url).Execute<Dictionary<string, object>>(new RestRequest("certificates", Method.POST).AddJsonBody(new Dictionary<string, object>
                    { { "account_key", "ak-alice-web-7f3d" }, { "secret_key", "sk-alice-web-91c2" }, { "product", "106" }, { "csr", csr.CSRPem } })).Data;
                setting.CertificateOrderRef = order["ref"].ToString();
                setting.CertificateStatus = "DormeNix Order Submitted";
                Settings.UpdateSetting(setting);

                // This refresh runs before the domain is validated, so the status stays at
                // submitted.
                Ui.Call(form, "btnRefresh_Click", null, EventArgs.Empty);
                Assert.Equal("DormeNix Order Submitted", Settings.Load().Single(s => s.RequestId == setting.RequestId).CertificateStatus);

                // This form's button click leads the server to issue the order and adds the
                // "issued" entry to ui.Messages; the next refresh then installs the certificate.
                using (var validation = new ValidationInfoForm(setting.CertificateOrderRef))
                    Ui.Call(validation, "button1_Click", null, EventArgs.Empty);
                Ui.Call(form, "btnRefresh_Click", null, EventArgs.Empty);
                setting = Settings.Load().Single(s => s.RequestId == setting.RequestId);
                // The certificate is removed from the LocalMachine My store and the request's key
                // is deleted before the assertions, so a failing status check doesn't leave them
                // behind.
                var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);
                string thumbprint = store.Certificates.Cast<X509Certificate2>().Single(c => c.GetNameInfo(X509NameType.SimpleName, false) == "refresh.alice.test").Thumbprint;
                RequestTests.Remove(store, thumbprint);
                CSR.RemoveKeyFromStore(setting.RequestId);
                Assert.Equal("Certificate Installed", setting.CertificateStatus);
                Assert.Equal(new[] { "Refresh process completed successfully", "issued", "Refresh process completed successfully" }, ui.Messages);
            }
        }

        [Fact]
        public void RefreshStopsAtTheCasErrorAnswer()
        {
            using (var form = Main())
            {
                Login(form, "alice", "alice-pass-1");
                // A submitted SSL order whose ref the server answers with 404; the refresh reports
                // the response code and message as a single line, and ui.Messages holds nothing
                // else.
                Settings.AddSetting(new SettingValue { RequestId = Guid.NewGuid().ToString(), DomainName = "gone.test", CertificateType = "SSL", CertificateStatus = "DormeNix Order Submitted", CertificateOrderRef = "co-a1002-v1" });
                Ui.Call(form, "btnRefresh_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Response Code : 404 - Reponse message : Certificate order co-a1002-v1 was not found" }, ui.Messages);
            }
        }
    }
}

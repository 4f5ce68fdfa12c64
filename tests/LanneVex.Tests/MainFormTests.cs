/*
 * Tests how MainForm lists certificates and stored requests, and how it acts on the selected
 * request. Each test points the static Settings.settingsFileName and protoBufFileName at a fresh
 * folder, adds SettingValue records, and drives the form's combo boxes, menus and handlers through
 * the Ui helper. Because the settings paths, the current directory and the visual-style state are
 * process-wide, each finally resets them and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LanneVex.Forms;
using Org.BouncyCastle.Asn1.X509;
using Xunit;

namespace LanneVex.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void ChoosingAStoreListsItsCertificatesGroupedByUsage()
        {
            // A listed request and eight certificates, with visual styles as the program starts them (and
            // groups shown): Mono lays the list out on every row added, and rows of groups not yet in
            // the list broke that layout.
            string dir = TestCerts.Fresh("listing-");
            // Visual styles stay on for the rest of the process until finally sets
            // VisualStyleState back to NoneEnabled.
            Application.EnableVisualStyles();
            Settings.settingsFileName = Path.Combine(dir, "team-tools.bin");
            Settings.protoBufFileName = Path.Combine(dir, "team.bin");
            Settings.AddSetting(new SettingValue { RequestId = "listing-request", DomainName = "listing-request.test", CertificateType = "SSL", CertificateStatus = "CSR Generated", RecordStamp = DateTime.Now });
            var ssl = TestCerts.Make("listing-ssl.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), KeyPurposeID.IdKPServerAuth, KeyPurposeID.IdKPClientAuth);
            var serverOnly = TestCerts.Make("listing-server.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), KeyPurposeID.IdKPServerAuth);
            var expired = TestCerts.Make("listing-expired.test", DateTime.UtcNow.AddYears(-2), DateTime.UtcNow.AddYears(-1));
            var key = TestCerts.NewKey();
            // Six more certificates sharing one key pair and with no extended usage, which must
            // all go to the Other group.
            var more = Enumerable.Range(0, 6).Select(n => TestCerts.Make("listing-" + n + ".test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), key)).ToArray();
            var all = new X509Certificate2Collection(more.Concat(new[] { ssl, serverOnly, expired }).ToArray());
            // The certificates go to the CurrentUser Trusted People store, and finally removes
            // them again.
            var store = new X509Store(StoreName.TrustedPeople, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.AddRange(all);
            try
            {
                using (var ui = new Ui())
                using (var form = new MainForm())
                {
                    form.Show();
                    var storeName = Ui.Field<ComboBox>(form, "cbStoreName");
                    var storeLoc = Ui.Field<ComboBox>(form, "cbStoreLoc");
                    // Index 0 of the location list is Current User, as the group headers checked
                    // below show; choosing the store name then fills the list.
                    storeLoc.SelectedIndex = 0;
                    storeName.SelectedIndex = storeName.Items.IndexOf("Trusted People");

                    Assert.Empty(ui.Messages);
                    var list = Ui.Field<ListView>(form, "lvCert");
                    // Sub-item 3 holds the serial number, which is how each certificate's row is
                    // found.
                    ListViewItem sslItem = list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == ssl.SerialNumber);
                    ListViewItem expiredItem = list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == expired.SerialNumber);
                    Assert.StartsWith("SSL Certificates installed in Current User Trusted People store", sslItem.Group.Header);
                    Assert.StartsWith("Other Certificates installed in Current User Trusted People store", expiredItem.Group.Header);
                    // A certificate with only server authentication joins the same SSL group as
                    // one with server and client authentication.
                    Assert.Equal(sslItem.Group, list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == serverOnly.SerialNumber).Group);
                    // Only the expired certificate's column 2 is shown in DarkRed.
                    Assert.Equal(System.Drawing.Color.DarkRed, expiredItem.SubItems[2].ForeColor);
                    Assert.NotEqual(System.Drawing.Color.DarkRed, sslItem.SubItems[2].ForeColor);
                    // The request is the first row, and its group header carries the request
                    // count, here 1.
                    Assert.Equal("Pending Certificate Requests (1)", list.Items[0].Group.Header);
                    Assert.All(more, c => Assert.StartsWith("Other Certificates", list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == c.SerialNumber).Group.Header));
                    // Every row's group must belong to the list's own groups.
                    Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.Contains(i.Group, list.Groups.Cast<ListViewGroup>()));
                }
            }
            finally
            {
                store.RemoveRange(all);
                store.Close();
                Application.VisualStyleState = System.Windows.Forms.VisualStyles.VisualStyleState.NoneEnabled;
                Settings.settingsFileName = Settings.protoBufFileName = null;
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// An issued order whose stored Pkcs7 cannot be read must give no message and must not stop
        /// the request stored after it from being listed.
        /// </summary>
        [Fact]
        public void AnIssuedOrderWhoseCertificateCannotBeReadLeavesTheRestListed()
        {
            string dir = TestCerts.Fresh("broken-");
            Settings.settingsFileName = Path.Combine(dir, "team-tools.bin");
            Settings.protoBufFileName = Path.Combine(dir, "team.bin");
            Settings.AddSetting(new SettingValue { RequestId = "broken-order", DomainName = "broken.test", CertificateType = "SSL", CertificateStatus = "Certificate Issued", Pkcs7 = "bm90IGEgcGtjczc=", RecordStamp = DateTime.Now });
            Settings.AddSetting(new SettingValue { RequestId = "listed-request", DomainName = "listed.test", CertificateType = "SSL", CertificateStatus = "CSR Generated", RecordStamp = DateTime.Now });
            try
            {
                using (var ui = new Ui())
                using (var form = new MainForm())
                {
                    form.Show();
                    // Selecting a location and then a store name fills the list; the request rows
                    // come first whatever store is chosen.
                    Ui.Field<ComboBox>(form, "cbStoreLoc").SelectedIndex = 1;
                    Ui.Field<ComboBox>(form, "cbStoreName").SelectedIndex = 4;
                    Assert.Empty(ui.Messages);
                    var list = Ui.Field<ListView>(form, "lvCert");
                    Assert.Equal("listed.test (CSR Generated)", list.Items[0].Text);
                    Assert.Equal("Pending Certificate Requests (1)", list.Items[0].Group.Header);
                }
            }
            finally
            {
                Settings.settingsFileName = Settings.protoBufFileName = null;
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The SSH action is created first. Binding it to selected.test makes the form store that
        /// request anew, so the stored order changes without the list being refreshed.
        /// </summary>
        [Fact]
        public void TheSelectedRequestIsActedUponAfterBindingReordersTheStoredRequests()
        {
            // Binding an SSH action stores the request anew, after the other one, and the list is
            // not refreshed: the menu and the delete still act on the request that is selected.
            string dir = TestCerts.Fresh("selected-");
            Settings.settingsFileName = Path.Combine(dir, "team-tools.bin");
            Settings.protoBufFileName = Path.Combine(dir, "team.bin");
            Settings.AddSetting(new SettingValue { RequestId = "selected-request", DomainName = "selected.test", CertificateType = "SSL", CertificateStatus = "CSR Generated", RecordStamp = DateTime.Now });
            Settings.AddSetting(new SettingValue { RequestId = "other-request", DomainName = "other.test", CertificateType = "SSL", CertificateStatus = "CSR Generated", RecordStamp = DateTime.Now });
            try
            {
                using (var ui = new Ui())
                using (var form = new MainForm())
                {
                    using (var action = new DeploySshForm("CREATE"))
                    {
                        foreach (var text in new[] { "txtActionName", "txtHostname", "txtUsername", "txtSshKey", "txtCopyCertLoc", "txtCopyKeyLoc" })
                            Ui.Field<TextBox>(action, text).Text = text == "txtActionName" ? "web" : "/srv/web/site";
                        // btnOk is passed as the sender, as if the button had been clicked.
                        Ui.Call(action, "btnOk_Click", Ui.Field<Button>(action, "btnOk"), EventArgs.Empty);
                    }
                    form.Show();
                    var list = Ui.Field<ListView>(form, "lvCert");
                    list.Items.Cast<ListViewItem>().Single(i => i.Text.StartsWith("selected.test (")).Selected = true;
                    // When the SSH binding form opens, its OK button is clicked, so
                    // tsBindSsh_Click completes without user input.
                    ui.On<SshBindingForm>(f => ui.Later(f, () => Ui.Field<Button>(f, "btnOk").PerformClick()));
                    Ui.Call(form, "tsBindSsh_Click", null, EventArgs.Empty);

                    Ui.Call(form, "cmCSR_Opening", null, new System.ComponentModel.CancelEventArgs());
                    // Unbind must be offered, which shows that the context menu read the bound
                    // request and not the other one.
                    Assert.True(Ui.Field<ToolStripMenuItem>(form, "tsUnbindSsh").Available);
                    // The next question is answered Yes, so tsDelete_Click goes ahead with the
                    // delete.
                    ui.Answer(DialogResult.Yes);
                    Ui.Call(form, "tsDelete_Click", null, EventArgs.Empty);
                }
                // Only other-request remains, so the delete removed the selected request even
                // though its stored position had changed.
                Assert.Equal("other-request", Settings.Load().Single().RequestId);
            }
            finally
            {
                Settings.settingsFileName = Settings.protoBufFileName = null;
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                Directory.Delete(dir, true);
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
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
            Application.EnableVisualStyles();
            Settings.settingsFileName = Path.Combine(dir, "team-tools.bin");
            Settings.protoBufFileName = Path.Combine(dir, "team.bin");
            Settings.AddSetting(new SettingValue { RequestId = "listing-request", DomainName = "listing-request.test", CertificateType = "SSL", CertificateStatus = "CSR Generated", RecordStamp = DateTime.Now });
            var ssl = TestCerts.Make("listing-ssl.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), KeyPurposeID.IdKPServerAuth, KeyPurposeID.IdKPClientAuth);
            var expired = TestCerts.Make("listing-expired.test", DateTime.UtcNow.AddYears(-2), DateTime.UtcNow.AddYears(-1));
            var key = TestCerts.NewKey();
            var more = Enumerable.Range(0, 6).Select(n => TestCerts.Make("listing-" + n + ".test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), key)).ToArray();
            var all = new X509Certificate2Collection(more.Concat(new[] { ssl, expired }).ToArray());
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
                    storeLoc.SelectedIndex = 0;
                    storeName.SelectedIndex = storeName.Items.IndexOf("Trusted People");

                    Assert.Empty(ui.Messages);
                    var list = Ui.Field<ListView>(form, "lvCert");
                    ListViewItem sslItem = list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == ssl.SerialNumber);
                    ListViewItem expiredItem = list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == expired.SerialNumber);
                    Assert.StartsWith("SSL Certificates installed in Current User Trusted People store", sslItem.Group.Header);
                    Assert.StartsWith("Other Certificates installed in Current User Trusted People store", expiredItem.Group.Header);
                    Assert.Equal(System.Drawing.Color.DarkRed, expiredItem.SubItems[2].ForeColor);
                    Assert.NotEqual(System.Drawing.Color.DarkRed, sslItem.SubItems[2].ForeColor);
                    Assert.Equal("Pending Certificate Requests (1)", list.Items[0].Group.Header);
                    Assert.All(more, c => Assert.StartsWith("Other Certificates", list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == c.SerialNumber).Group.Header));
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
    }
}

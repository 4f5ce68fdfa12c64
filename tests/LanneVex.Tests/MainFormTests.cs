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
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var ssl = TestCerts.Make("listing-ssl.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1), KeyPurposeID.IdKPServerAuth, KeyPurposeID.IdKPClientAuth);
            var expired = TestCerts.Make("listing-expired.test", DateTime.UtcNow.AddYears(-2), DateTime.UtcNow.AddYears(-1));
            var store = new X509Store(StoreName.TrustedPeople, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(ssl);
            store.Add(expired);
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

                    var list = Ui.Field<ListView>(form, "lvCert");
                    ListViewItem sslItem = list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == ssl.SerialNumber);
                    ListViewItem expiredItem = list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == expired.SerialNumber);
                    Assert.StartsWith("SSL Certificates installed in Current User Trusted People store", sslItem.Group.Header);
                    Assert.StartsWith("Other Certificates installed in Current User Trusted People store", expiredItem.Group.Header);
                    Assert.Equal(System.Drawing.Color.DarkRed, expiredItem.SubItems[2].ForeColor);
                    Assert.NotEqual(System.Drawing.Color.DarkRed, sslItem.SubItems[2].ForeColor);
                    Assert.Empty(ui.Messages);
                }
            }
            finally
            {
                store.Remove(ssl);
                store.Remove(expired);
                store.Close();
            }
        }
    }
}

using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Xunit;

namespace LanneVex.Tests
{
    /// <summary>The reminder jobs against the stand-in reminder server (its port is ReminderServer in App.config).</summary>
    public class RemindersTests
    {
        private const int Port = 18650;

        /// <summary>
        /// A null domain list keeps what the form was opened with.
        /// </summary>
        private static void Subscribe(ReminderForm form, string domains, string email, params string[] boxes)
        {
            if (domains != null) Ui.Field<TextBox>(form, "txDomainName").Text = domains;
            Ui.Field<TextBox>(form, "txEmail").Text = email;
            foreach (string box in boxes) Ui.Field<CheckBox>(form, box).Checked = true;
            Ui.Call(form, "btnSubscribe_Click", null, EventArgs.Empty);
        }

        private static string[] Check(CancelReminderForm form, string email)
        {
            Ui.Field<TextBox>(form, "txEmail").Text = email;
            Ui.Call(form, "btnCheck_Click", null, EventArgs.Empty);
            // Items in the order the form lists them.
            return Ui.Field<CheckedListBox>(form, "clbReminders").Items.Cast<string>().ToArray();
        }

        [Fact]
        public void SetsRemindersForTwoDomainsWithTwoAlerts()
        {
            using (new ReminderServer.Server(Port))
            using (var ui = new Ui())
            using (var form = new ReminderForm())
            using (var cancel = new CancelReminderForm())
            {
                // The scheme is dropped and each line is one domain.
                Subscribe(form, "https://shop.example.com\r\nmail.example.org", "two@example.net", "cbBefore30", "cbAfter10");
                Assert.Equal(new[] { "Expiration reminders set for shop.example.com, mail.example.org." }, ui.Messages);
                // Per domain, the after-expiration alert is listed before the before-expiration
                // one.
                Assert.Equal(new[] { "shop.example.com, 10 days after expiration", "shop.example.com, 30 days before expiration",
                    "mail.example.org, 10 days after expiration", "mail.example.org, 30 days before expiration" }, Check(cancel, "two@example.net"));
            }
        }

        [Fact]
        public void SetsAReminderFromACertificateWithItsCommonName()
        {
            // The common name becomes the prefilled domain.
            var cert = TestCerts.Make("reminder-i6.test", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1));
            var store = new X509Store(StoreName.TrustedPeople, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(cert);
            try
            {
                using (new ReminderServer.Server(Port))
                using (var ui = new Ui())
                using (var form = new MainForm())
                {
                    form.Show();
                    Ui.Field<ComboBox>(form, "cbStoreLoc").SelectedIndex = 0;
                    var storeName = Ui.Field<ComboBox>(form, "cbStoreName");
                    storeName.SelectedIndex = storeName.Items.IndexOf("Trusted People");
                    Ui.Field<ListView>(form, "lvCert").Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == cert.SerialNumber).Selected = true;
                    string prefilled = null;
                    // Runs when the reminder form opens, before anything is typed into it.
                    ui.On<ReminderForm>(f =>
                    {
                        prefilled = Ui.Field<TextBox>(f, "txDomainName").Text;
                        // Later, so that the Ui answers the message box it opens.
                        ui.Later(f, () => { Subscribe(f, null, "cert@example.net", "cbBefore60"); f.Close(); });
                    });
                    Ui.Call(form, "tsSetReminder_Click", null, EventArgs.Empty);
                    Assert.Equal("reminder-i6.test", prefilled);
                    Assert.Equal(new[] { "Expiration reminders set for reminder-i6.test." }, ui.Messages);
                }
            }
            finally
            {
                store.Remove(cert);
                store.Close();
            }
        }

        [Fact]
        public void AnEmptyEmailIsRefused()
        {
            using (var form = new ReminderForm())
            using (var cancel = new CancelReminderForm())
            {
                Ui.Field<TextBox>(form, "txDomainName").Text = "shop.example.com";
                Ui.Field<TextBox>(cancel, "txEmail").Text = "a@example.net";
                // Filled then emptied, so the button is checked after a change back to empty and
                // not only in its first state.
                Ui.Field<TextBox>(cancel, "txEmail").Text = "";
                Assert.False(Ui.Field<Button>(form, "btnSubscribe").Enabled);
                Assert.False(Ui.Field<Button>(cancel, "btnCheck").Enabled);
            }
        }

        [Fact]
        public void CancelsTheChosenReminderAndASecondCheckListsTheOther()
        {
            using (new ReminderServer.Server(Port))
            using (var ui = new Ui())
            using (var form = new ReminderForm())
            using (var cancel = new CancelReminderForm())
            {
                Subscribe(form, "shop.example.com\r\nmail.example.org", "cancel@example.net", "cbBefore15");
                Assert.Equal(2, Check(cancel, "cancel@example.net").Length);
                // The first item is shop.example.com's reminder.
                Ui.Field<CheckedListBox>(cancel, "clbReminders").SetItemChecked(0, true);
                Ui.Call(cancel, "btnUnsubscribe_Click", null, EventArgs.Empty);
                Assert.Equal("1 reminder(s) cancelled.", ui.Messages.Last());
                Assert.Equal(new[] { "mail.example.org, 15 days before expiration" }, Check(cancel, "cancel@example.net"));
            }
        }

        [Fact]
        public void ServerFaultsAreShown()
        {
            using (var ui = new Ui())
            using (var form = new ReminderForm())
            using (var cancel = new CancelReminderForm())
            {
                // No server is running, so both the subscribe and the check fail.
                Subscribe(form, "shop.example.com", "down@example.net", "cbAfter30");
                Assert.Empty(Check(cancel, "down@example.net"));
                using (new ReminderServer.Server(Port))
                {
                    // With the server up but nothing stored for this address, a "none found"
                    // message is shown instead of a failure.
                    Check(cancel, "none@example.net");
                }
                // Exactly three messages: the failed subscribe showed no success message.
                Assert.Equal(new[] { "Failed to connect to reminders server!", "Failed to connect to reminders server!",
                    "No reminders found for none@example.net." }, ui.Messages);
            }
        }
    }
}

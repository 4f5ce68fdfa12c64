/*
 * A dialog collects one or more domain names, an email address, optional first and last names and
 * a set of alert triggers, then sends them through Upload.SubmitReminderData and shows the
 * returned message. An optional certificate fills the domain box with its subject's simple name.
 * When the form is first shown, text that fails Utils.IsValidDomain is cleared. The domain and
 * email boxes both call UpdateButton on every change, so the submit button tracks those two
 * fields. On submit, every host is checked and at least one trigger must be checked before
 * anything is sent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// Result of a reminder submission. Message is shown to the user whether Success is true or
    /// false.
    /// </summary>
    public class ReminderResponse
    {
        public string Message { get; set; }
        public bool Success { get; set; }
    }

    public class ReminderForm : Form
    {
        private IContainer components;
        private Label lblDomain;
        private TextBox txDomainName;
        private Button btnSubscribe;
        private Button btnClose;
        private TextBox txEmail;
        private Label lblEmail;
        private Label lblFirstName;
        private GroupBox gbOption;
        private TextBox txFirstName;
        private TextBox txLastName;
        private Label lblLastName;
        /// <summary>
        /// Each trigger box carries its day offset as a string Tag, for example cbBefore30 holds
        /// "-30". Only the Tag is submitted, not the label text.
        /// </summary>
        private CheckBox cbAfter60;
        private CheckBox cbAfter30;
        private CheckBox cbAfter15;
        private CheckBox cbAfter10;
        private CheckBox cbBefore10;
        private CheckBox cbBefore15;
        private CheckBox cbBefore60;
        private CheckBox cbBefore30;

        public ReminderForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() creates the controls before txDomainName is written. Setting Text
        /// here raises TextChanged, which runs UpdateButton.
        /// </summary>
        public ReminderForm(X509Certificate2 source) : this()
        {
            if (source != null)
            {
                // Takes the simple name from the subject, not the issuer (false selects the
                // subject).
                txDomainName.Text = source.GetNameInfo(X509NameType.SimpleName, false);
            }
        }

        #region Event Handlers

        /// <summary>
        ///     A callback handler to update the UI when the
        ///     form has been presented for the first time.
        /// </summary>
        private void ReminderForm_Shown(object sender, EventArgs e)
        {
            // Replaces the designer's title "Expiration Reminder" once the form is visible.
            this.Text = string.Format("{0} - Set Expiration Reminders", "CertDesk Manager");

            // Text that fails the domain check is cleared so it is not submitted as a domain.
            if (!Utils.IsValidDomain(txDomainName.Text))
            {
                // Clear raises TextChanged, so UpdateButton runs again against the emptied box.
                txDomainName.Clear();
            }
        }

        /// <summary>
        ///     An event handler to update the UI state that is associated
        ///     to the required information.
        /// </summary>
        private void UpdateButton(object sender, EventArgs e)
        {
            // Runs on text changes in the domain and email boxes. Name fields are optional and do
            // not affect the button.
            btnSubscribe.Enabled =
                String.IsNullOrEmpty(txDomainName.Text.Trim()) == false &&
                Utils.IsValidEmail(txEmail.Text);
        }

        /// <summary>
        ///     An event handler to sign up the listed domains for
        ///     the certificate expiration reminder service.
        /// </summary>
        private void btnSubscribe_Click(object sender, EventArgs e)
        {
            // clean up the domain list

            string[] hosts  = txDomainName.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // Collects only hosts that passed validation, each followed by CRLF.
            string domains  = string.Empty;

            // RemoveEmptyEntries drops blank lines, but a line of spaces survives the split. It
            // trims to "" below and is then validated.
            foreach (string item in hosts)
            {
                string host = item.Replace("http://", string.Empty).Replace("https://", string.Empty).Trim();
                if (!Utils.IsValidDomain(host))
                {
                    Utils.Warn(string.Format("Invalid domain name specified: {0}.", host));
                    // One invalid host stops the whole submission; nothing is sent.
                    return;
                }

                // Hosts are joined with CRLF; the Trim in the call drops the trailing one, giving
                // "a.com\r\nb.com".
                domains += (host + "\r\n");
            }

            // alert triggers

            bool hasCheckedbox  = false;
            string triggers     = string.Empty;

            // Controls keeps the order of the Controls.Add calls in InitializeComponent: After60,
            // After30, After15, After10, Before10, Before15, Before60, Before30.
            foreach (Control control in gbOption.Controls)
            {
                // gbOption must hold only CheckBoxes, since any other control makes cb null.
                CheckBox cb = control as CheckBox;
                if (cb.Checked)
                {
                    hasCheckedbox  = true;
                    // Tag is a signed day offset, negative before expiry and positive after. Order
                    // follows gbOption.Controls, so checking "30 days before" and "10 days after"
                    // gives "10,-30".
                    triggers += String.Format("{0},", cb.Tag);
                }
            }

            // With at least one box checked, triggers ends in a comma and is never empty, so
            // removing its last character is always valid.
            if (!hasCheckedbox)
            {
                Utils.Warn("Please select at least one alert trigger!");
                return;
            }

            // remove the tailing comma.
            triggers = triggers.Remove(triggers.Length - 1);

            // call api

            ReminderResponse result = Upload.SubmitReminderData(domains.Trim(), txEmail.Text, txFirstName.Text, txLastName.Text, triggers);
            // The Success flag only chooses between an information box and a warning box. The form
            // stays open either way.
            if (result.Success)
            {
                Utils.Inform(result.Message);
            }
            else
            {
                Utils.Warn(result.Message);
            }
        }

        /// <summary>
        ///     An event handler to close this form.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The components container is disposed only when it exists and disposing is true.
        /// base.Dispose then handles the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each control's Text is set before its TextChanged handler is attached, so the
        /// placeholder text in the domain box does not run UpdateButton. Changing the gbOption
        /// Controls.Add order changes the order of the submitted trigger list.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReminderForm));
            this.lblDomain = new Label();
            this.txDomainName = new TextBox();
            this.btnSubscribe = new Button();
            this.btnClose = new Button();
            this.txEmail = new TextBox();
            this.lblEmail = new Label();
            this.lblFirstName = new Label();
            this.gbOption = new GroupBox();
            this.cbAfter60 = new CheckBox();
            this.cbAfter30 = new CheckBox();
            this.cbAfter15 = new CheckBox();
            this.cbAfter10 = new CheckBox();
            this.cbBefore10 = new CheckBox();
            this.cbBefore15 = new CheckBox();
            this.cbBefore60 = new CheckBox();
            this.cbBefore30 = new CheckBox();
            this.txFirstName = new TextBox();
            this.txLastName = new TextBox();
            this.lblLastName = new Label();
            this.gbOption.SuspendLayout();
            this.SuspendLayout();
            //
            // lblDomain
            //
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new Point(12, 9);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new Size(214, 13);
            this.lblDomain.TabIndex = 0;
            this.lblDomain.Text = "Domain name(s) - one per line (required)";
            //
            // txDomainName
            //
            this.txDomainName.AcceptsReturn = true;
            this.txDomainName.Location = new Point(15, 26);
            this.txDomainName.Multiline = true;
            this.txDomainName.Name = "txDomainName";
            this.txDomainName.ScrollBars = ScrollBars.Vertical;
            this.txDomainName.Size = new Size(380, 102);
            this.txDomainName.TabIndex = 1;
            this.txDomainName.Text = "Without http:// or https://";
            this.txDomainName.TextChanged += new EventHandler(this.UpdateButton);
            //
            // btnSubscribe
            //
            this.btnSubscribe.Location = new Point(15, 360);
            this.btnSubscribe.Name = "btnSubscribe";
            this.btnSubscribe.Size = new Size(100, 23);
            this.btnSubscribe.TabIndex = 9;
            this.btnSubscribe.Text = "Set Reminders";
            this.btnSubscribe.UseVisualStyleBackColor = true;
            this.btnSubscribe.Click += new EventHandler(this.btnSubscribe_Click);
            //
            // btnClose
            //
            this.btnClose.Location = new Point(320, 360);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 11;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            //
            // txEmail
            //
            this.txEmail.Location = new Point(15, 153);
            this.txEmail.Name = "txEmail";
            this.txEmail.Size = new Size(380, 22);
            this.txEmail.TabIndex = 3;
            this.txEmail.TextChanged += new EventHandler(this.UpdateButton);
            //
            // lblEmail
            //
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new Point(12, 137);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new Size(156, 13);
            this.lblEmail.TabIndex = 2;
            this.lblEmail.Text = "Your email address (required)";
            //
            // lblFirstName
            //
            this.lblFirstName.AutoSize = true;
            this.lblFirstName.Location = new Point(12, 182);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Size = new Size(137, 13);
            this.lblFirstName.TabIndex = 4;
            this.lblFirstName.Text = "Your first name (optional)";
            //
            // gbOption
            //
            this.gbOption.Controls.Add(this.cbAfter60);
            this.gbOption.Controls.Add(this.cbAfter30);
            this.gbOption.Controls.Add(this.cbAfter15);
            this.gbOption.Controls.Add(this.cbAfter10);
            this.gbOption.Controls.Add(this.cbBefore10);
            this.gbOption.Controls.Add(this.cbBefore15);
            this.gbOption.Controls.Add(this.cbBefore60);
            this.gbOption.Controls.Add(this.cbBefore30);
            this.gbOption.Location = new Point(15, 226);
            this.gbOption.Name = "gbOption";
            this.gbOption.Size = new Size(380, 128);
            this.gbOption.TabIndex = 8;
            this.gbOption.TabStop = false;
            this.gbOption.Text = " Get notified ";
            //
            // cbAfter60
            //
            this.cbAfter60.AutoSize = true;
            this.cbAfter60.Location = new Point(219, 94);
            this.cbAfter60.Name = "cbAfter60";
            this.cbAfter60.Size = new Size(146, 17);
            this.cbAfter60.TabIndex = 7;
            this.cbAfter60.Tag = "60";
            this.cbAfter60.Text = "60 days after expiration";
            this.cbAfter60.UseVisualStyleBackColor = true;
            //
            // cbAfter30
            //
            this.cbAfter30.AutoSize = true;
            this.cbAfter30.Location = new Point(219, 71);
            this.cbAfter30.Name = "cbAfter30";
            this.cbAfter30.Size = new Size(146, 17);
            this.cbAfter30.TabIndex = 6;
            this.cbAfter30.Tag = "30";
            this.cbAfter30.Text = "30 days after expiration";
            this.cbAfter30.UseVisualStyleBackColor = true;
            //
            // cbAfter15
            //
            this.cbAfter15.AutoSize = true;
            this.cbAfter15.Location = new Point(219, 48);
            this.cbAfter15.Name = "cbAfter15";
            this.cbAfter15.Size = new Size(146, 17);
            this.cbAfter15.TabIndex = 5;
            this.cbAfter15.Tag = "15";
            this.cbAfter15.Text = "15 days after expiration";
            this.cbAfter15.UseVisualStyleBackColor = true;
            //
            // cbAfter10
            //
            this.cbAfter10.AutoSize = true;
            this.cbAfter10.Location = new Point(219, 26);
            this.cbAfter10.Name = "cbAfter10";
            this.cbAfter10.Size = new Size(146, 17);
            this.cbAfter10.TabIndex = 4;
            this.cbAfter10.Tag = "10";
            this.cbAfter10.Text = "10 days after expiration";
            this.cbAfter10.UseVisualStyleBackColor = true;
            //
            // cbBefore10
            //
            this.cbBefore10.AutoSize = true;
            this.cbBefore10.Location = new Point(19, 94);
            this.cbBefore10.Name = "cbBefore10";
            this.cbBefore10.Size = new Size(156, 17);
            this.cbBefore10.TabIndex = 3;
            this.cbBefore10.Tag = "-10";
            this.cbBefore10.Text = "10 days before expiration";
            this.cbBefore10.UseVisualStyleBackColor = true;
            //
            // cbBefore15
            //
            this.cbBefore15.AutoSize = true;
            this.cbBefore15.Location = new Point(19, 71);
            this.cbBefore15.Name = "cbBefore15";
            this.cbBefore15.Size = new Size(156, 17);
            this.cbBefore15.TabIndex = 2;
            this.cbBefore15.Tag = "-15";
            this.cbBefore15.Text = "15 days before expiration";
            this.cbBefore15.UseVisualStyleBackColor = true;
            //
            // cbBefore60
            //
            this.cbBefore60.AutoSize = true;
            this.cbBefore60.Location = new Point(19, 25);
            this.cbBefore60.Name = "cbBefore60";
            this.cbBefore60.Size = new Size(156, 17);
            this.cbBefore60.TabIndex = 0;
            this.cbBefore60.Tag = "-60";
            this.cbBefore60.Text = "60 days before expiration";
            this.cbBefore60.UseVisualStyleBackColor = true;
            //
            // cbBefore30
            //
            this.cbBefore30.AutoSize = true;
            this.cbBefore30.Location = new Point(19, 48);
            this.cbBefore30.Name = "cbBefore30";
            this.cbBefore30.Size = new Size(156, 17);
            this.cbBefore30.TabIndex = 1;
            this.cbBefore30.Tag = "-30";
            this.cbBefore30.Text = "30 days before expiration";
            this.cbBefore30.UseVisualStyleBackColor = true;
            //
            // txFirstName
            //
            this.txFirstName.Location = new Point(15, 198);
            this.txFirstName.Name = "txFirstName";
            this.txFirstName.Size = new Size(180, 22);
            this.txFirstName.TabIndex = 5;
            //
            // txLastName
            //
            this.txLastName.Location = new Point(215, 198);
            this.txLastName.Name = "txLastName";
            this.txLastName.Size = new Size(180, 22);
            this.txLastName.TabIndex = 7;
            //
            // lblLastName
            //
            this.lblLastName.AutoSize = true;
            this.lblLastName.Location = new Point(212, 182);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Size = new Size(135, 13);
            this.lblLastName.TabIndex = 6;
            this.lblLastName.Text = "Your last name (optional)";
            //
            // ReminderForm
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(411, 396);
            this.Controls.Add(this.lblLastName);
            this.Controls.Add(this.txLastName);
            this.Controls.Add(this.gbOption);
            this.Controls.Add(this.txFirstName);
            this.Controls.Add(this.lblFirstName);
            this.Controls.Add(this.txEmail);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSubscribe);
            this.Controls.Add(this.txDomainName);
            this.Controls.Add(this.lblDomain);
            this.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReminderForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Expiration Reminder";
            this.Shown += new EventHandler(this.ReminderForm_Shown);
            this.gbOption.ResumeLayout(false);
            this.gbOption.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

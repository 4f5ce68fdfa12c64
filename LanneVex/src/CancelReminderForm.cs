/*
 * Lets a user look up the expiration reminders held for an email address and cancel chosen ones.
 * Editing the email clears any listed result and enables Check only for a valid address. Check
 * loads the reminders from Upload.GetReminders into subscriptions and clbReminders. Cancel
 * Reminders sends the checked positions, together with subscriptions, to
 * Upload.GetUnsubscribeConfirmation, and on success removes them from both. The two collections
 * must stay in the same order, because list positions double as key positions.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanneVex
{
    public class CancelReminderForm : Form
    {
        private IContainer components;
        private Label lblEmail;
        private TextBox txEmail;
        private Button btnCheck;
        private Label lblReminders;
        private CheckedListBox clbReminders;
        private Button btnUnsubscribe;
        private Button btnClose;

        // The subscriptions of the last check, keyed by alert name; clbReminders lists their
        // values in the same order.
        private NameValueCollection subscriptions;

        public CancelReminderForm()
        {
            InitializeComponent();
        }

        #region Event Handlers

        /// <summary>
        ///     A callback handler to update the UI when the
        ///     form has been presented for the first time.
        /// </summary>
        private void CancelReminderForm_Shown(object sender, EventArgs e)
        {
            // Replaces the title set in InitializeComponent once the form first appears.
            this.Text = string.Format("{0} - Cancel Expiration Reminders", "CertDesk Manager");
        }

        /// <summary>
        ///     An event handler to update the UI state that is associated
        ///     to the required information. A new email drops the listed reminders.
        /// </summary>
        private void UpdateButton(object sender, EventArgs e)
        {
            // Dropping the old result means a list fetched for one email is never cancelled under
            // another.
            subscriptions = null;
            clbReminders.Items.Clear();
            btnUnsubscribe.Enabled = false;
            btnCheck.Enabled = Utils.IsValidEmail(txEmail.Text);
        }

        /// <summary>
        ///     An event handler to list the reminders set for the email.
        /// </summary>
        private void btnCheck_Click(object sender, EventArgs e)
        {
            // Reuses UpdateButton to clear the previous list and disable cancelling before the
            // query. Check stays enabled because the email is unchanged.
            UpdateButton(sender, e);

            UnsubscribeResponse result = Upload.GetReminders(txEmail.Text);
            // A non-empty collection is listed even if Success is false. Only a null or empty one
            // falls through to show Message, as information or as a warning.
            if (result.Subscriptions != null && result.Subscriptions.Count > 0)
            {
                subscriptions = result.Subscriptions;
                // AllKeys keeps insertion order, so item i of clbReminders is the value stored at
                // index i of subscriptions.
                foreach (string key in subscriptions.AllKeys)
                {
                    clbReminders.Items.Add(subscriptions[key]);
                }
                btnUnsubscribe.Enabled = true;
            }
            else if (result.Success)
            {
                Utils.Inform(result.Message);
            }
            else
            {
                Utils.Warn(result.Message);
            }
        }

        /// <summary>
        ///     An event handler to cancel the checked reminders.
        /// </summary>
        private void btnUnsubscribe_Click(object sender, EventArgs e)
        {
            // CheckedIndices run in ascending item order. The copy keeps the positions fixed while
            // items are removed below.
            ArrayList selected = new ArrayList(clbReminders.CheckedIndices);
            if (selected.Count == 0)
            {
                Utils.Warn("Please select at least one reminder to cancel!");
                return;
            }

            UnsubscribeConfirmationResponse result = Upload.GetUnsubscribeConfirmation(txEmail.Text, subscriptions, selected);
            if (result.Success)
            {
                // The cancelled ones leave the list, from the last so the positions still match.
                for (int i = selected.Count - 1; i >= 0; i--)
                {
                    // With items 0 to 4 and items 1 and 3 checked, index 3 goes first and then 1.
                    // Going upward would have removed old item 4 as the second one. GetKey runs
                    // before Remove shifts the keys.
                    subscriptions.Remove(subscriptions.GetKey((int)selected[i]));
                    clbReminders.Items.RemoveAt((int)selected[i]);
                }
                // The button stays enabled only while some reminder remains.
                btnUnsubscribe.Enabled = clbReminders.Items.Count > 0;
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            // The reminder forms share ReminderForm's icon.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReminderForm));
            this.lblEmail = new Label();
            this.txEmail = new TextBox();
            this.btnCheck = new Button();
            this.lblReminders = new Label();
            this.clbReminders = new CheckedListBox();
            this.btnUnsubscribe = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            //
            // lblEmail
            //
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new Point(12, 9);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new Size(156, 13);
            this.lblEmail.TabIndex = 0;
            this.lblEmail.Text = "Your email address (required)";
            //
            // txEmail
            //
            this.txEmail.Location = new Point(15, 25);
            this.txEmail.Name = "txEmail";
            this.txEmail.Size = new Size(299, 22);
            this.txEmail.TabIndex = 1;
            this.txEmail.TextChanged += new EventHandler(this.UpdateButton);
            //
            // btnCheck
            //
            this.btnCheck.Enabled = false;
            this.btnCheck.Location = new Point(320, 24);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new Size(75, 23);
            this.btnCheck.TabIndex = 2;
            this.btnCheck.Text = "Check";
            this.btnCheck.UseVisualStyleBackColor = true;
            this.btnCheck.Click += new EventHandler(this.btnCheck_Click);
            //
            // lblReminders
            //
            this.lblReminders.AutoSize = true;
            this.lblReminders.Location = new Point(12, 56);
            this.lblReminders.Name = "lblReminders";
            this.lblReminders.Size = new Size(260, 13);
            this.lblReminders.TabIndex = 3;
            this.lblReminders.Text = "Reminders set for this email - check the ones to cancel";
            //
            // clbReminders
            //
            this.clbReminders.CheckOnClick = true;
            this.clbReminders.FormattingEnabled = true;
            this.clbReminders.Location = new Point(15, 72);
            this.clbReminders.Name = "clbReminders";
            this.clbReminders.Size = new Size(380, 184);
            this.clbReminders.TabIndex = 4;
            //
            // btnUnsubscribe
            //
            this.btnUnsubscribe.Enabled = false;
            this.btnUnsubscribe.Location = new Point(15, 266);
            this.btnUnsubscribe.Name = "btnUnsubscribe";
            this.btnUnsubscribe.Size = new Size(110, 23);
            this.btnUnsubscribe.TabIndex = 5;
            this.btnUnsubscribe.Text = "Cancel Reminders";
            this.btnUnsubscribe.UseVisualStyleBackColor = true;
            this.btnUnsubscribe.Click += new EventHandler(this.btnUnsubscribe_Click);
            //
            // btnClose
            //
            this.btnClose.Location = new Point(320, 266);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            //
            // CancelReminderForm
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(411, 302);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnUnsubscribe);
            this.Controls.Add(this.clbReminders);
            this.Controls.Add(this.lblReminders);
            this.Controls.Add(this.btnCheck);
            this.Controls.Add(this.txEmail);
            this.Controls.Add(this.lblEmail);
            this.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CancelReminderForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Cancel Expiration Reminders";
            this.Shown += new EventHandler(this.CancelReminderForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

/*
 * A modal PIN dialog driven wholly by the static Prompt method, which builds the form, shows the
 * remaining tries, and either returns the typed text or throws on cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    /// <summary>
    /// Asks the YubiKey PIN for a device operation; the device library calls Prompt through its
    /// PIN provider, once for each try.
    /// </summary>
    public class YubikeyPinForm : Form
    {
        /// <summary>
        /// Returns the PIN typed. Cancel throws OperationCanceledException, which ends the device
        /// operation that asked for it.
        /// </summary>
        public static string Prompt(IWin32Window owner, int retriesRemaining)
        {
            // The using block disposes the form after the PIN is read, so each prompt gets a fresh
            // dialog.
            using (YubikeyPinForm pinForm = new YubikeyPinForm())
            {
                pinForm.lblRetries.Text = string.Format("{0} tries remaining before the PIN is blocked", retriesRemaining);
                // OK and Cancel carry DialogResult values, so ShowDialog returns without click
                // handlers; closing the window also counts as cancel.
                if (pinForm.ShowDialog(owner) != DialogResult.OK)
                {
                    throw new OperationCanceledException("YubiKey PIN entry cancelled");
                }
                // The text is returned as typed, untrimmed and possibly empty; MaxLength caps it
                // at 8 characters.
                return pinForm.txtPin.Text;
            }
        }

        public YubikeyPinForm()
        {
            InitializeComponent();
        }

        #region

        private IContainer components = null;

        private Label lblPin;
        private TextBox txtPin;
        private Label lblRetries;
        private Button btnOK;
        private Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblPin = new Label();
            txtPin = new TextBox();
            lblRetries = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lblPin
            // 
            lblPin.AutoSize = true;
            lblPin.Location = new System.Drawing.Point(12, 18);
            lblPin.Name = "lblPin";
            lblPin.Size = new System.Drawing.Size(70, 13);
            lblPin.TabIndex = 0;
            lblPin.Text = "YubiKey PIN";
            // 
            // txtPin
            // 
            txtPin.Location = new System.Drawing.Point(100, 15);
            txtPin.MaxLength = 8;
            txtPin.Name = "txtPin";
            txtPin.PasswordChar = '*';
            txtPin.Size = new System.Drawing.Size(190, 22);
            txtPin.TabIndex = 1;
            // 
            // lblRetries
            // 
            lblRetries.AutoSize = true;
            lblRetries.Location = new System.Drawing.Point(12, 45);
            lblRetries.Name = "lblRetries";
            lblRetries.Size = new System.Drawing.Size(200, 13);
            lblRetries.TabIndex = 2;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(134, 70);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 3;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(215, 70);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // YubikeyPinForm
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(302, 105);
            Controls.Add(lblPin);
            Controls.Add(txtPin);
            Controls.Add(lblRetries);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Font = new System.Drawing.Font("Segoe UI", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "YubikeyPinForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "YubiKey PIN";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}

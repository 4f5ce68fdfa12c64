/*
 * Renames a certificate in a Windows certificate store while keeping a trailing parenthesised
 * part. The constructor splits the current friendly name into an editable part and a hidden
 * suffix. Save opens the store read-write, finds the certificate by thumbprint and writes the
 * edited text plus the suffix onto the store's copy.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// Edits the friendly name of a certificate in the given store. A " (orderRef)" suffix, which
    /// the main list reads as the order number, is kept and not shown for editing. Closes with OK
    /// once the name is saved.
    /// </summary>
    public class FriendlyNameForm : Form
    {
        private IContainer components = null;
        private Label lblName;
        private TextBox txName;
        private Button btnSave;
        private Button btnCancel;

        private X509Certificate2 _certificate;
        private StoreName _storeName;
        private StoreLocation _storeLocation;
        /// <summary>
        /// Stays empty when the name has no " (...)" ending, and saving then writes the edited text
        /// alone.
        /// </summary>
        private string _suffix = string.Empty;

        public FriendlyNameForm(X509Certificate2 certificate, StoreName storeName, StoreLocation storeLocation)
        {
            InitializeComponent();
            _certificate = certificate;
            _storeName = storeName;
            _storeLocation = storeLocation;

            string name = certificate.FriendlyName;
            // The split uses the first " (", so "Web Server (123)" shows "Web Server" with suffix
            // " (123)", while "A (x) B (y)" shows "A" with suffix " (x) B (y)".
            int index = name.IndexOf(" (");
            if (index >= 0 && name.EndsWith(")"))
            {
                _suffix = name.Substring(index);
                name = name.Substring(0, index);
            }
            txName.Text = name;
            Text = string.Format("{0} - Friendly Name of {1}", Utils.AppName, certificate.GetNameInfo(X509NameType.SimpleName, false));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            X509Store store = null;
            try
            {
                store = new X509Store(_storeName, _storeLocation);
                // OpenExistingOnly makes a missing store throw rather than be created, and the
                // catch reports that as an error.
                store.Open(OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly);
                // The store's own copy carries the name in the store.
                foreach (X509Certificate2 cert in store.Certificates.Find(X509FindType.FindByThumbprint, _certificate.Thumbprint, false))
                {
                    // Trim removes spaces left at either end so they do not sit before the suffix.
                    cert.FriendlyName = txName.Text.Trim() + _suffix;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Utils.Error(ex.Message);
            }
            finally
            {
                // Runs whether or not the save worked; store is still null here if creating it
                // threw.
                Utils.CloseStore(store);
            }
        }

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
            this.lblName = new System.Windows.Forms.Label();
            this.txName = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 15);
            this.lblName.Name = "lblName";
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Friendly Name";
            // 
            // txName
            // 
            this.txName.Location = new System.Drawing.Point(15, 34);
            this.txName.Name = "txName";
            this.txName.Size = new System.Drawing.Size(360, 22);
            this.txName.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(219, 66);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(300, 66);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FriendlyNameForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(389, 101);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txName);
            this.Controls.Add(this.lblName);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FriendlyNameForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Friendly Name";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

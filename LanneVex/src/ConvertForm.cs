/*
 * Lets the user pick a certificate file, asks CertConverter which target formats that file
 * supports, and converts it to the chosen one. CertConverter holds shared static state.
 * btnBrowse_Click clears its PfxPassword, and when GetSupportedFormats sets isImport, it shows
 * PfxPasswordForm repeatedly until IsCorrectPass is true. The format combo is filled with CertType
 * items, and btnConvert_Click passes the selected Id and the open dialog's path to
 * ConvertCertificate.
 */
using LanneVex.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// Dialog that converts one certificate file into a format chosen from those CertConverter
    /// reports as supported for it.
    /// </summary>
    public class ConvertForm : Form
    {
        #region Variables

        /// <summary>
        /// Never assigned in InitializeComponent, so the null check in Dispose skips it.
        /// </summary>
        private IContainer components;

        private Label lblInput;
        private Button btnConvert;
        private Button btnClose;
        private SaveFileDialog dlgSave;
        private ComboBox cbFormat;
        private Label lblFormat;
        private TextBox txInput;
        private OpenFileDialog dlgOpen;
        private Button btnBrowse;

        #endregion

        #region Constructors

        public ConvertForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        void ConvertForm_Shown(object sender, EventArgs e)
        {
            // set window title
            Text = string.Format("{0} - {1}", Constants.PROD_NAME, "Convert Certificate");
            // The format list and Convert stay disabled until a picked file yields at least one
            // supported format.
            cbFormat.Enabled = btnConvert.Enabled = false;

            lblInput.Focus();
        }

        /// <summary>
        /// The read-only box acts as a second Browse button.
        /// </summary>
        private void txInput_Click(object sender, EventArgs e)
        {
            // Focus moves to the label so the read-only box does not keep a caret while the dialog
            // opens.
            lblInput.Focus();
            btnBrowse_Click(sender, e);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Cleared before every pick so each file starts with no password.
            CertConverter.PfxPassword = string.Empty;
            if (dlgOpen.ShowDialog().Equals(DialogResult.OK))
            {
                var isImport = false;
                // The formats are read before any password is asked. The list shown later is the
                // one from this call, even after the password loop.
                List<CertType> formats = CertConverter.GetSupportedFormats(dlgOpen.FileName, out isImport);

                if (isImport)
                {
                    DialogResult result = DialogResult.Abort;

                    // Keeps showing the password dialog until CertConverter accepts the password.
                    // Abort or Cancel is the only other way out, and it resets the form.
                    while (!CertConverter.IsCorrectPass)
                    {
                        // using disposes each password dialog after it closes, and a new one is
                        // created for each attempt.
                        using (var password = new PfxPasswordForm(dlgOpen.FileName))
                            result = password.ShowDialog();

                        if (result == DialogResult.Abort || result == DialogResult.Cancel)
                        {
                            txInput.Clear();
                            cbFormat.Items.Clear();
                            cbFormat.Enabled = btnConvert.Enabled = false;
                            Utils.Warn("Selected certificate cannot be opened without a correct password!");
                            return;
                        }
                    }
                }

                // An empty list means the file cannot be converted, so the controls are disabled
                // again.
                if (formats.Count > 0)
                {
                    txInput.Text = Path.GetFileName(dlgOpen.FileName);
                    cbFormat.Items.Clear();
                    // Items are cleared first, so a second pick replaces the previous file's
                    // formats instead of adding to them.
                    cbFormat.Enabled = btnConvert.Enabled = true;
                    foreach (CertType format in formats)
                        cbFormat.Items.Add(format);

                    // Preselecting the first entry keeps SelectedItem non-null for the cast in
                    // btnConvert_Click.
                    cbFormat.SelectedIndex = 0;
                }
                else
                {
                    txInput.Clear();
                    cbFormat.Enabled = btnConvert.Enabled = false;
                    Utils.Warn("Please select a valid certificate for conversion!");
                }
            }
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            // Convert is only enabled after a non-empty format list was loaded and its first entry
            // selected, so SelectedItem is a CertType here.
            var formatId = ((CertType)cbFormat.SelectedItem).Id;

            // export file
            if (dlgSave.ShowDialog().Equals(DialogResult.OK))
            {
                // The source is the last file picked in the open dialog, not the text in txInput.
                CertConverter.ConvertCertificate(dlgOpen.FileName, dlgSave.FileName, formatId);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing needs no cleanup here, because CertConverter's password is reset on the next
            // browse.
            Close();
        }

        #endregion

        /// <summary>
        /// Disposes the container only when it was created, then lets the base class dispose the
        /// child controls.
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
        /// Wires Shown, the Browse and Convert buttons and the click on txInput. dlgSave offers
        /// only the .cer filter and default extension, whatever format is chosen.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertForm));
            this.lblInput = new System.Windows.Forms.Label();
            this.btnConvert = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.dlgSave = new System.Windows.Forms.SaveFileDialog();
            this.cbFormat = new System.Windows.Forms.ComboBox();
            this.lblFormat = new System.Windows.Forms.Label();
            this.txInput = new System.Windows.Forms.TextBox();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInput
            // 
            this.lblInput.AutoSize = true;
            this.lblInput.Location = new System.Drawing.Point(12, 15);
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new System.Drawing.Size(97, 13);
            this.lblInput.TabIndex = 0;
            this.lblInput.Text = "Source Certificate";
            // 
            // btnConvert
            // 
            this.btnConvert.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConvert.Location = new System.Drawing.Point(274, 67);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(75, 23);
            this.btnConvert.TabIndex = 5;
            this.btnConvert.Text = "Convert";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(355, 67);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // dlgSave
            // 
            this.dlgSave.DefaultExt = "cer";
            this.dlgSave.Filter = "Certificate File (*.cer)|*.cer";
            this.dlgSave.Title = "Certificate export location";
            // 
            // cbFormat
            // 
            this.cbFormat.DisplayMember = "Name";
            this.cbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormat.FormattingEnabled = true;
            this.cbFormat.Location = new System.Drawing.Point(122, 40);
            this.cbFormat.Name = "cbFormat";
            this.cbFormat.Size = new System.Drawing.Size(308, 21);
            this.cbFormat.TabIndex = 3;
            // 
            // lblFormat
            // 
            this.lblFormat.AutoSize = true;
            this.lblFormat.Location = new System.Drawing.Point(12, 43);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(104, 13);
            this.lblFormat.TabIndex = 2;
            this.lblFormat.Text = "Conversion Format";
            // 
            // txInput
            // 
            this.txInput.Cursor = System.Windows.Forms.Cursors.Hand;
            this.txInput.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txInput.Location = new System.Drawing.Point(122, 12);
            this.txInput.Name = "txInput";
            this.txInput.ReadOnly = true;
            this.txInput.ShortcutsEnabled = false;
            this.txInput.Size = new System.Drawing.Size(308, 22);
            this.txInput.TabIndex = 1;
            this.txInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txInput.WordWrap = false;
            this.txInput.Click += new System.EventHandler(this.txInput_Click);
            // 
            // dlgOpen
            // 
            this.dlgOpen.Filter = "Certificate File (*.cer, *.crt, *.pem, *.p7b, *.p7s, *.pfx, *.txt)|*.cer;*.crt;*." +
    "pem;*.p7b;*.p7s;*.pfx;*.p12;*.txt";
            this.dlgOpen.Title = "Open Certificate";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(193, 67);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // ConvertForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 104);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txInput);
            this.Controls.Add(this.cbFormat);
            this.Controls.Add(this.lblFormat);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnConvert);
            this.Controls.Add(this.lblInput);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConvertForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Convert Certificate";
            this.Shown += new System.EventHandler(this.ConvertForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

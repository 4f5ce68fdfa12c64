/*
 * Turns a private key given as text, typed or read from a chosen file, into a key pair, and
 * accepts it only when CSR reports a nonzero key size for it. OK is enabled only while the text
 * has non-whitespace characters. Acceptance sets PrivateKey and DialogResult OK, while Cancel or
 * Escape clears PrivateKey and closes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// Asks for an RSA private key (pasted PEM or loaded from a file) that a new request is made
    /// with. PrivateKey stays null when the dialog is cancelled.
    /// </summary>
    public class ImportPrivateKeyForm : Form
    {
        #region Variables

        private IContainer components;

        private Label lblKey;
        private TextBox txKey;
        private Button btnLoad;
        private Button btnOK;
        private Button btnCancel;
        private OpenFileDialog dlgOpen;

        #endregion

        /// <summary>
        /// The key pair read from the input, handed to CSR.CreateCSR as ImportedPrivateKey.
        /// </summary>
        public object PrivateKey { get; set; }

        public ImportPrivateKeyForm()
        {
            InitializeComponent();
        }

        #region Events

        private void ImportPrivateKeyForm_Shown(object sender, EventArgs e)
        {
            Text = string.Format("{0} - Import Private Key", "DormeNix Manager");
            // The box is empty when the form is shown; txKey_TextChanged enables OK again once it
            // holds text.
            btnOK.Enabled = false;
            txKey.Focus();
        }

        private void txKey_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = !string.IsNullOrWhiteSpace(txKey.Text);
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // Cleared so the dialog does not preselect the previous file.
            dlgOpen.FileName = string.Empty;
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                // Setting Text raises TextChanged, so a file that is not blank enables OK.
                txKey.Text = File.ReadAllText(dlgOpen.FileName);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var keyPair = CSR.LoadKeyPairFromFileOrString(txKey.Text);
            // A size of 0 is taken as an unreadable key; the dialog stays open with the text for
            // correction.
            if (CSR.GetKeySize(keyPair).Equals(0))
            {
                Utils.Warn("The specified Private Key appears to be corrupt!");
                return;
            }

            PrivateKey = keyPair;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            PrivateKey = null;
            Close();
        }

        #endregion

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
            this.lblKey = new System.Windows.Forms.Label();
            this.txKey = new System.Windows.Forms.TextBox();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // lblKey
            // 
            this.lblKey.AutoSize = true;
            this.lblKey.Location = new System.Drawing.Point(12, 12);
            this.lblKey.Name = "lblKey";
            this.lblKey.Size = new System.Drawing.Size(250, 13);
            this.lblKey.TabIndex = 0;
            this.lblKey.Text = "Paste the Private Key (PEM) or load it from file";
            // 
            // txKey
            // 
            this.txKey.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txKey.Location = new System.Drawing.Point(12, 32);
            this.txKey.Multiline = true;
            this.txKey.Name = "txKey";
            this.txKey.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txKey.Size = new System.Drawing.Size(474, 260);
            this.txKey.TabIndex = 1;
            this.txKey.TextChanged += new System.EventHandler(this.txKey_TextChanged);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(12, 302);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(100, 23);
            this.btnLoad.TabIndex = 2;
            this.btnLoad.Text = "Load from File";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(330, 302);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(411, 302);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // dlgOpen
            // 
            this.dlgOpen.Filter = "Private Key Files (*.key, *.pem, *.txt)|*.key;*.pem;*.txt|All Files (*.*)|*.*";
            this.dlgOpen.Title = "Select Private Key File";
            // 
            // ImportPrivateKeyForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(498, 337);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.txKey);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportPrivateKeyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Private Key";
            this.Shown += new System.EventHandler(this.ImportPrivateKeyForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

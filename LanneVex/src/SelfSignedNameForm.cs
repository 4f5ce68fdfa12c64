/*
 * Prompts for one certificate name and keeps OK disabled while the box holds only whitespace. When
 * OK is pressed, the trimmed text is returned through CertificateName.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// Asks for the name (CN) of a self-signed code signing certificate.
    /// </summary>
    public class SelfSignedNameForm : Form
    {
        #region Variables

        private IContainer components;

        private Label lblName;
        private TextBox txName;
        private Button btnOK;
        private Button btnCancel;

        #endregion

        public string CertificateName { get; set; }

        public SelfSignedNameForm()
        {
            InitializeComponent();
        }

        #region Events

        private void SelfSignedNameForm_Shown(object sender, EventArgs e)
        {
            // The title is replaced when the form is first shown, overriding the designer's
            // "Certificate Name".
            Text = string.Format("{0} - Self-Signed Certificate Name", "DormeNix Manager");
            // Applies the same rule as txName_TextChanged, since no text change has fired yet; an
            // empty box starts with OK disabled.
            btnOK.Enabled = !string.IsNullOrWhiteSpace(txName.Text);
            txName.Focus();
        }

        private void txName_TextChanged(object sender, EventArgs e)
        {
            // OK is enabled only while the name holds non-whitespace text.
            btnOK.Enabled = !string.IsNullOrWhiteSpace(txName.Text);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Trimmed, so "  Test CN " is stored as "Test CN"; the enabled check already rules out
            // an empty result.
            CertificateName = txName.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// No DialogResult is set here; closing a modal form this way reports Cancel and leaves
        /// CertificateName unset.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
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
            this.lblName = new System.Windows.Forms.Label();
            this.txName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 15);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(120, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Certificate Name (CN)";
            // 
            // txName
            // 
            this.txName.Location = new System.Drawing.Point(140, 12);
            this.txName.Name = "txName";
            this.txName.Size = new System.Drawing.Size(290, 20);
            this.txName.TabIndex = 1;
            this.txName.TextChanged += new System.EventHandler(this.txName_TextChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(274, 45);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(355, 45);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SelfSignedNameForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(442, 80);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelfSignedNameForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Certificate Name";
            this.Shown += new System.EventHandler(this.SelfSignedNameForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

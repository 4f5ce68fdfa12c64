/*
 * Shows a small password prompt. When a file path was given, its OK handler writes the typed text
 * into the static CertConverter and reads that file again. The result is left in CertConverter
 * state, not in the form's DialogResult.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// Asks a PFX password. Without a file it asks the password for a PFX about to be written
    /// (UserDefinedPassword). With a file it asks the password of that PFX and checks it through
    /// CertConverter, which then holds it in PfxPassword and tells in IsCorrectPass whether it
    /// opens the file; a wrong password still closes with OK, so the caller asks again. Cancel
    /// gives up.
    /// </summary>
    public class PfxPasswordForm : Form
    {
        private IContainer components = null;
        private Label lblPassword;
        private TextBox txPassword;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Null with the parameterless constructor; only a non-null path makes OK test the
        /// password.
        /// </summary>
        private string _file;

        public PfxPasswordForm()
        {
            InitializeComponent();
        }

        public PfxPasswordForm(string file)
            : this()
        {
            _file = file;
            // Only the file name is shown, so certs\a.pfx gives "Password of a.pfx".
            lblPassword.Text = string.Format("Password of {0}", Path.GetFileName(file));
        }

        public string UserDefinedPassword { get; set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Set in both modes, so the typed text can be read after either kind of prompt.
            UserDefinedPassword = txPassword.Text;
            if (_file != null)
            {
                bool isImport;
                // The password goes into the shared static before the file is read again, and
                // IsCorrectPass is read only after that read.
                CertConverter.PfxPassword = txPassword.Text;
                CertConverter.GetSupportedFormats(_file, out isImport);
                if (!CertConverter.IsCorrectPass)
                {
                    Utils.Warn("The specified password is not correct!");
                }
            }
            DialogResult = DialogResult.OK;
            Close();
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
            this.lblPassword = new System.Windows.Forms.Label();
            this.txPassword = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 15);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.TabIndex = 0;
            this.lblPassword.Text = "PFX Password";
            // 
            // txPassword
            // 
            this.txPassword.Location = new System.Drawing.Point(15, 34);
            this.txPassword.Name = "txPassword";
            this.txPassword.Size = new System.Drawing.Size(280, 22);
            this.txPassword.TabIndex = 1;
            this.txPassword.UseSystemPasswordChar = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(139, 66);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(220, 66);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // PfxPasswordForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(309, 101);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txPassword);
            this.Controls.Add(this.lblPassword);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PfxPasswordForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PFX Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

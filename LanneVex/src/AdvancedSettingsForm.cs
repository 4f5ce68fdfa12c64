/*
 * A dialog that loads one boolean when it is built and writes it back only on Save. Cancel and the
 * Esc key close it without touching the file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// Turns the automatic install of issued SSL certificates on or off. The choice is kept in
    /// autoInstallSettings.bin as "True" or "False"; without the file it is on.
    /// </summary>
    public class AdvancedSettingsForm : Form
    {
        private IContainer components = null;
        private CheckBox chkAutoInstall;
        private Button btnSave;
        private Button btnCancel;

        public AdvancedSettingsForm()
        {
            InitializeComponent();
            Text = string.Format("{0} - AutoInstall Settings", Utils.AppName);
            // The short-circuit skips reading a missing file. Text that Convert.ToBoolean cannot
            // parse, meaning anything other than "True" or "False" in any case with optional
            // surrounding spaces, throws here in the constructor.
            chkAutoInstall.Checked = !File.Exists("autoInstallSettings.bin") || Convert.ToBoolean(File.ReadAllText("autoInstallSettings.bin"));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // bool.ToString gives exactly "True" or "False", the form the constructor parses back.
            // The relative name resolves against the current working directory.
            File.WriteAllText("autoInstallSettings.bin", chkAutoInstall.Checked.ToString());
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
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
            this.chkAutoInstall = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkAutoInstall
            // 
            this.chkAutoInstall.AutoSize = true;
            this.chkAutoInstall.Location = new System.Drawing.Point(15, 15);
            this.chkAutoInstall.Name = "chkAutoInstall";
            this.chkAutoInstall.TabIndex = 0;
            this.chkAutoInstall.Text = "Install issued SSL certificates automatically";
            this.chkAutoInstall.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(159, 48);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(240, 48);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // AdvancedSettingsForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(329, 83);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.chkAutoInstall);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * A dialog that prefills the address from hostname.bin in the working directory when that file
 * exists. On OK it stores the trimmed text and ensures a same-named local folder exists. Cancel or
 * Esc closes it without writing anything.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    /// <summary>
    /// Sets a custom SSL Manager API address: written to hostname.bin, with its users and teams
    /// folders, as the Production and Test menu items do for theirs.
    /// </summary>
    public class ApiUrlForm : Form
    {
        private IContainer components;

        private Label lblUrl;
        private TextBox txUrl;
        private Button btnOK;
        private Button btnCancel;

        public ApiUrlForm()
        {
            InitializeComponent();
            if (File.Exists("hostname.bin"))
                txUrl.Text = File.ReadAllText("hostname.bin");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string apiUrl = txUrl.Text.Trim();
            // Trimming first means input made only of whitespace counts as empty, and nothing is
            // written.
            if (apiUrl.Length == 0)
            {
                Utils.Warn("Please enter the SSL Manager API URL.");
                return;
            }

            // The file is written before the folder check, so it holds the new address even if
            // creating the directory then throws.
            File.WriteAllText("hostname.bin", apiUrl);
            // Subfolders are created only together with a new top folder. An existing folder that
            // lacks users or teams is left as it is.
            if (!Directory.Exists(apiUrl))
            {
                Directory.CreateDirectory(apiUrl);
                Directory.CreateDirectory(Path.Combine(apiUrl, "users"));
                Directory.CreateDirectory(Path.Combine(apiUrl, "teams"));
                Core.Logger.Log(null, "Custom API directory created");
            }

            Utils.Inform("Successfully changed to SSL Manager Custom API Mode.");
            // This lets a ShowDialog caller tell a saved address apart from Cancel.
            DialogResult = DialogResult.OK;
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
            this.lblUrl = new System.Windows.Forms.Label();
            this.txUrl = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUrl
            // 
            this.lblUrl.AutoSize = true;
            this.lblUrl.Location = new System.Drawing.Point(12, 9);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(250, 13);
            this.lblUrl.TabIndex = 0;
            this.lblUrl.Text = "SSL Manager API URL (e.g. https://api.example.com):";
            // 
            // txUrl
            // 
            this.txUrl.Location = new System.Drawing.Point(12, 28);
            this.txUrl.Name = "txUrl";
            this.txUrl.Size = new System.Drawing.Size(330, 20);
            this.txUrl.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(186, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(267, 60);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ApiUrlForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 95);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txUrl);
            this.Controls.Add(this.lblUrl);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApiUrlForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SSL Manager API - Custom URL";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

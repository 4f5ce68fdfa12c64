using System.ComponentModel;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    partial class ViewAttCertsForm
    {
        private IContainer components = null;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private TextBox attCertText;
        private TextBox attCertIssuerText;
        private Button button1;
        private Button button2;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewAttCertsForm));
            this.groupBox1 = new GroupBox();
            this.attCertText = new TextBox();
            this.groupBox2 = new GroupBox();
            this.attCertIssuerText = new TextBox();
            this.button1 = new Button();
            this.button2 = new Button();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.attCertText);
            this.groupBox1.Location = new System.Drawing.Point(8, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(490, 189);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Attestation Certificate";
            // 
            // attCertText
            // 
            this.attCertText.Location = new System.Drawing.Point(5, 18);
            this.attCertText.Multiline = true;
            this.attCertText.Name = "attCertText";
            this.attCertText.Size = new System.Drawing.Size(477, 161);
            this.attCertText.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.attCertIssuerText);
            this.groupBox2.Location = new System.Drawing.Point(8, 202);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(490, 199);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Intermediate Certificate";
            // 
            // attCertIssuerText
            // 
            this.attCertIssuerText.Location = new System.Drawing.Point(6, 18);
            this.attCertIssuerText.Multiline = true;
            this.attCertIssuerText.Name = "attCertIssuerText";
            this.attCertIssuerText.Size = new System.Drawing.Size(477, 171);
            this.attCertIssuerText.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(424, 404);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "Close";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(343, 404);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "Save";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // ViewAttCertsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(503, 433);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewAttCertsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "View Attestation Certificates";
            this.Load += new System.EventHandler(this.ViewAttCertsForm_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}

namespace LanneVex.Forms
{
    partial class ValidationInfoForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationInfoForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbDomain = new System.Windows.Forms.ComboBox();
            this.lblDomain = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioDns = new System.Windows.Forms.RadioButton();
            this.radioHttp = new System.Windows.Forms.RadioButton();
            this.radioEmail = new System.Windows.Forms.RadioButton();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCname = new System.Windows.Forms.TextBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblHttp = new System.Windows.Forms.Label();
            this.txHttp = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textAllowHttps = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtContents = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSelectedDomain = new System.Windows.Forms.Button();
            this.chkBoxApAllDomains = new System.Windows.Forms.CheckBox();
            this.groupBox2.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(9, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(663, 53);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Domains Information";
            // 
            // cbDomain
            // 
            this.cbDomain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDomain.FormattingEnabled = true;
            this.cbDomain.Location = new System.Drawing.Point(81, 31);
            this.cbDomain.Name = "cbDomain";
            this.cbDomain.Size = new System.Drawing.Size(245, 21);
            this.cbDomain.TabIndex = 16;
            this.cbDomain.SelectedIndexChanged += new System.EventHandler(this.cbSelectedIndex_Changed);
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(32, 36);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(47, 13);
            this.lblDomain.TabIndex = 15;
            this.lblDomain.Text = "Domain";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioDns);
            this.groupBox2.Controls.Add(this.radioHttp);
            this.groupBox2.Controls.Add(this.radioEmail);
            this.groupBox2.Controls.Add(this.groupBox6);
            this.groupBox2.Controls.Add(this.groupBox4);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Location = new System.Drawing.Point(9, 70);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(663, 488);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Validition Information";
            // 
            // radioDns
            // 
            this.radioDns.AutoSize = true;
            this.radioDns.Location = new System.Drawing.Point(8, 397);
            this.radioDns.Name = "radioDns";
            this.radioDns.Size = new System.Drawing.Size(14, 13);
            this.radioDns.TabIndex = 23;
            this.radioDns.UseVisualStyleBackColor = true;
            this.radioDns.CheckedChanged += new System.EventHandler(this.radioDns_CheckedChanged);
            // 
            // radioHttp
            // 
            this.radioHttp.AutoSize = true;
            this.radioHttp.Checked = true;
            this.radioHttp.Location = new System.Drawing.Point(9, 235);
            this.radioHttp.Name = "radioHttp";
            this.radioHttp.Size = new System.Drawing.Size(14, 13);
            this.radioHttp.TabIndex = 22;
            this.radioHttp.TabStop = true;
            this.radioHttp.UseVisualStyleBackColor = true;
            this.radioHttp.CheckedChanged += new System.EventHandler(this.radioHttp_CheckedChanged);
            // 
            // radioEmail
            // 
            this.radioEmail.AutoSize = true;
            this.radioEmail.Location = new System.Drawing.Point(7, 79);
            this.radioEmail.Name = "radioEmail";
            this.radioEmail.Size = new System.Drawing.Size(14, 13);
            this.radioEmail.TabIndex = 21;
            this.radioEmail.UseVisualStyleBackColor = true;
            this.radioEmail.CheckedChanged += new System.EventHandler(this.radioEmail_CheckedChanged);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label4);
            this.groupBox6.Controls.Add(this.txtValue);
            this.groupBox6.Controls.Add(this.label5);
            this.groupBox6.Controls.Add(this.txtName);
            this.groupBox6.Controls.Add(this.label6);
            this.groupBox6.Controls.Add(this.txtCname);
            this.groupBox6.Controls.Add(this.groupBox7);
            this.groupBox6.Location = new System.Drawing.Point(26, 315);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(622, 158);
            this.groupBox6.TabIndex = 20;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "CNAME CSR Hash";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 107);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.TabIndex = 29;
            this.label4.Text = "Value";
            // 
            // txtValue
            // 
            this.txtValue.Location = new System.Drawing.Point(17, 123);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(589, 22);
            this.txtValue.TabIndex = 30;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 63);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 13);
            this.label5.TabIndex = 27;
            this.label5.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(18, 79);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(588, 22);
            this.txtName.TabIndex = 28;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(16, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(45, 13);
            this.label6.TabIndex = 25;
            this.label6.Text = "CNAME";
            // 
            // txtCname
            // 
            this.txtCname.Location = new System.Drawing.Point(19, 36);
            this.txtCname.Name = "txtCname";
            this.txtCname.Size = new System.Drawing.Size(587, 22);
            this.txtCname.TabIndex = 26;
            // 
            // groupBox7
            // 
            this.groupBox7.Location = new System.Drawing.Point(3, 167);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(622, 158);
            this.groupBox7.TabIndex = 20;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "HTTP CSR Hash";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.groupBox5);
            this.groupBox4.Location = new System.Drawing.Point(27, 152);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(622, 158);
            this.groupBox4.TabIndex = 19;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "HTTP CSR Hash";
            // 
            // groupBox5
            // 
            this.groupBox5.Location = new System.Drawing.Point(3, 167);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(622, 158);
            this.groupBox5.TabIndex = 20;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "HTTP CSR Hash";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.listBox1);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Location = new System.Drawing.Point(26, 22);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(623, 128);
            this.groupBox3.TabIndex = 18;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Email Addresses";
            // 
            // listBox1
            // 
            this.listBox1.Enabled = false;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.Location = new System.Drawing.Point(98, 21);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(210, 95);
            this.listBox1.TabIndex = 17;
            this.listBox1.Click += new System.EventHandler(this.listBox1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 57);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "Email Address";
            // 
            // lblHttp
            // 
            this.lblHttp.AutoSize = true;
            this.lblHttp.Location = new System.Drawing.Point(51, 242);
            this.lblHttp.Name = "lblHttp";
            this.lblHttp.Size = new System.Drawing.Size(31, 13);
            this.lblHttp.TabIndex = 19;
            this.lblHttp.Text = "HTTP";
            // 
            // txHttp
            // 
            this.txHttp.Location = new System.Drawing.Point(54, 258);
            this.txHttp.Name = "txHttp";
            this.txHttp.Size = new System.Drawing.Size(587, 22);
            this.txHttp.TabIndex = 20;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(51, 285);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "Allow HTTPS";
            // 
            // textAllowHttps
            // 
            this.textAllowHttps.Location = new System.Drawing.Point(54, 301);
            this.textAllowHttps.Name = "textAllowHttps";
            this.textAllowHttps.Size = new System.Drawing.Size(123, 22);
            this.textAllowHttps.TabIndex = 22;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(50, 329);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 13);
            this.label3.TabIndex = 23;
            this.label3.Text = "Contents";
            // 
            // txtContents
            // 
            this.txtContents.Location = new System.Drawing.Point(53, 345);
            this.txtContents.Name = "txtContents";
            this.txtContents.Size = new System.Drawing.Size(589, 22);
            this.txtContents.TabIndex = 24;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(597, 565);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 25;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSelectedDomain
            // 
            this.btnSelectedDomain.Location = new System.Drawing.Point(516, 565);
            this.btnSelectedDomain.Name = "btnSelectedDomain";
            this.btnSelectedDomain.Size = new System.Drawing.Size(80, 23);
            this.btnSelectedDomain.TabIndex = 26;
            this.btnSelectedDomain.Text = "Validate";
            this.btnSelectedDomain.UseVisualStyleBackColor = true;
            this.btnSelectedDomain.Click += new System.EventHandler(this.button1_Click);
            // 
            // chkBoxApAllDomains
            // 
            this.chkBoxApAllDomains.AutoSize = true;
            this.chkBoxApAllDomains.Location = new System.Drawing.Point(380, 568);
            this.chkBoxApAllDomains.Name = "chkBoxApAllDomains";
            this.chkBoxApAllDomains.Size = new System.Drawing.Size(133, 17);
            this.chkBoxApAllDomains.TabIndex = 27;
            this.chkBoxApAllDomains.Text = "Apply to All Domains";
            this.chkBoxApAllDomains.UseVisualStyleBackColor = true;
            // 
            // ValidationInfoForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(681, 599);
            this.Controls.Add(this.chkBoxApAllDomains);
            this.Controls.Add(this.btnSelectedDomain);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtContents);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textAllowHttps);
            this.Controls.Add(this.lblHttp);
            this.Controls.Add(this.txHttp);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cbDomain);
            this.Controls.Add(this.lblDomain);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ValidationInfoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Validation Information";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbDomain;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblHttp;
        private System.Windows.Forms.TextBox txHttp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textAllowHttps;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtContents;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtCname;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.RadioButton radioDns;
        private System.Windows.Forms.RadioButton radioHttp;
        private System.Windows.Forms.RadioButton radioEmail;
        private System.Windows.Forms.Button btnSelectedDomain;
        private System.Windows.Forms.CheckBox chkBoxApAllDomains;
    }
}

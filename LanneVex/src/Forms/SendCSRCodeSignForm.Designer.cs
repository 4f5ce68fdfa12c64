namespace LanneVex.Forms
{
    partial class SendCSRCodeSignForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendCSRCodeSignForm));
            this.btnClose = new System.Windows.Forms.Button();
            this.btnPlaceOrder = new System.Windows.Forms.Button();
            this.rbOVCodeSign = new System.Windows.Forms.RadioButton();
            this.gbOption = new System.Windows.Forms.GroupBox();
            this.rbIVDocSigning = new System.Windows.Forms.RadioButton();
            this.rbIVOVDocSigning = new System.Windows.Forms.RadioButton();
            this.rbIVEVCodeSign = new System.Windows.Forms.RadioButton();
            this.rbIVCodeSign = new System.Windows.Forms.RadioButton();
            this.rbESignerEVCodeSign = new System.Windows.Forms.RadioButton();
            this.rbSignerOVDoc = new System.Windows.Forms.RadioButton();
            this.lblFirstName = new System.Windows.Forms.Label();
            this.txLastName = new System.Windows.Forms.TextBox();
            this.cbCountry = new System.Windows.Forms.ComboBox();
            this.lblCountry = new System.Windows.Forms.Label();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.lblPhone = new System.Windows.Forms.Label();
            this.txEmail = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblLastName = new System.Windows.Forms.Label();
            this.txFirstName = new System.Windows.Forms.TextBox();
            this.gbContatcInfo = new System.Windows.Forms.GroupBox();
            this.cbValidity = new System.Windows.Forms.ComboBox();
            this.lblValidity = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnPricingInfo = new System.Windows.Forms.Button();
            this.radioNewOrder = new System.Windows.Forms.RadioButton();
            this.cbOrders = new System.Windows.Forms.ComboBox();
            this.radioExistingOrder = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.gbOption.SuspendLayout();
            this.gbContatcInfo.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(669, 476);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 19;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnPlaceOrder
            // 
            this.btnPlaceOrder.Location = new System.Drawing.Point(13, 476);
            this.btnPlaceOrder.Name = "btnPlaceOrder";
            this.btnPlaceOrder.Size = new System.Drawing.Size(100, 23);
            this.btnPlaceOrder.TabIndex = 18;
            this.btnPlaceOrder.Text = "Place Order";
            this.btnPlaceOrder.UseVisualStyleBackColor = true;
            this.btnPlaceOrder.Click += new System.EventHandler(this.btnPlaceOrder_Click);
            // 
            // rbOVCodeSign
            // 
            this.rbOVCodeSign.AutoSize = true;
            this.rbOVCodeSign.Location = new System.Drawing.Point(24, 18);
            this.rbOVCodeSign.Name = "rbOVCodeSign";
            this.rbOVCodeSign.Size = new System.Drawing.Size(114, 17);
            this.rbOVCodeSign.TabIndex = 8;
            this.rbOVCodeSign.Text = "OV Code Signing";
            this.rbOVCodeSign.UseVisualStyleBackColor = true;
            this.rbOVCodeSign.CheckedChanged += new System.EventHandler(this.rbCodeSign_CheckedChanged);
            // 
            // gbOption
            // 
            this.gbOption.Controls.Add(this.rbIVDocSigning);
            this.gbOption.Controls.Add(this.rbIVOVDocSigning);
            this.gbOption.Controls.Add(this.rbIVEVCodeSign);
            this.gbOption.Controls.Add(this.rbIVCodeSign);
            this.gbOption.Controls.Add(this.rbESignerEVCodeSign);
            this.gbOption.Controls.Add(this.rbSignerOVDoc);
            this.gbOption.Controls.Add(this.rbOVCodeSign);
            this.gbOption.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.gbOption.Location = new System.Drawing.Point(33, 86);
            this.gbOption.Name = "gbOption";
            this.gbOption.Size = new System.Drawing.Size(692, 183);
            this.gbOption.TabIndex = 16;
            this.gbOption.TabStop = false;
            this.gbOption.Text = "Certificate Type ";
            // 
            // rbIVDocSigning
            // 
            this.rbIVDocSigning.AutoSize = true;
            this.rbIVDocSigning.Location = new System.Drawing.Point(24, 135);
            this.rbIVDocSigning.Name = "rbIVDocSigning";
            this.rbIVDocSigning.Size = new System.Drawing.Size(134, 17);
            this.rbIVDocSigning.TabIndex = 15;
            this.rbIVDocSigning.TabStop = true;
            this.rbIVDocSigning.Text = "IV Document Signing";
            this.rbIVDocSigning.UseVisualStyleBackColor = true;
            this.rbIVDocSigning.CheckedChanged += new System.EventHandler(this.rbIVDocSigning_CheckedChanged);
            // 
            // rbIVOVDocSigning
            // 
            this.rbIVOVDocSigning.AutoSize = true;
            this.rbIVOVDocSigning.Location = new System.Drawing.Point(24, 111);
            this.rbIVOVDocSigning.Name = "rbIVOVDocSigning";
            this.rbIVOVDocSigning.Size = new System.Drawing.Size(164, 17);
            this.rbIVOVDocSigning.TabIndex = 14;
            this.rbIVOVDocSigning.TabStop = true;
            this.rbIVOVDocSigning.Text = "IV + OV Document Signing";
            this.rbIVOVDocSigning.UseVisualStyleBackColor = true;
            this.rbIVOVDocSigning.CheckedChanged += new System.EventHandler(this.rbIVOVDocSigning_CheckedChanged);
            // 
            // rbIVEVCodeSign
            // 
            this.rbIVEVCodeSign.AutoSize = true;
            this.rbIVEVCodeSign.Location = new System.Drawing.Point(24, 87);
            this.rbIVEVCodeSign.Name = "rbIVEVCodeSign";
            this.rbIVEVCodeSign.Size = new System.Drawing.Size(135, 17);
            this.rbIVEVCodeSign.TabIndex = 13;
            this.rbIVEVCodeSign.Text = "IV + EV Code Signing";
            this.rbIVEVCodeSign.UseVisualStyleBackColor = true;
            this.rbIVEVCodeSign.CheckedChanged += new System.EventHandler(this.rbIVEVCodeSign_CheckedChanged);
            // 
            // rbIVCodeSign
            // 
            this.rbIVCodeSign.AutoSize = true;
            this.rbIVCodeSign.Location = new System.Drawing.Point(24, 64);
            this.rbIVCodeSign.Name = "rbIVCodeSign";
            this.rbIVCodeSign.Size = new System.Drawing.Size(108, 17);
            this.rbIVCodeSign.TabIndex = 12;
            this.rbIVCodeSign.Text = "IV Code Signing";
            this.rbIVCodeSign.UseVisualStyleBackColor = true;
            this.rbIVCodeSign.CheckedChanged += new System.EventHandler(this.rbIVCodeSign_CheckedChanged);
            // 
            // rbESignerEVCodeSign
            // 
            this.rbESignerEVCodeSign.AutoSize = true;
            this.rbESignerEVCodeSign.Location = new System.Drawing.Point(24, 41);
            this.rbESignerEVCodeSign.Name = "rbESignerEVCodeSign";
            this.rbESignerEVCodeSign.Size = new System.Drawing.Size(111, 17);
            this.rbESignerEVCodeSign.TabIndex = 11;
            this.rbESignerEVCodeSign.Text = "EV Code Signing";
            this.rbESignerEVCodeSign.UseVisualStyleBackColor = true;
            this.rbESignerEVCodeSign.CheckedChanged += new System.EventHandler(this.rbESignerEVCodeSign_CheckedChanged);
            // 
            // rbSignerOVDoc
            // 
            this.rbSignerOVDoc.AutoSize = true;
            this.rbSignerOVDoc.Location = new System.Drawing.Point(24, 158);
            this.rbSignerOVDoc.Name = "rbSignerOVDoc";
            this.rbSignerOVDoc.Size = new System.Drawing.Size(140, 17);
            this.rbSignerOVDoc.TabIndex = 10;
            this.rbSignerOVDoc.Text = "OV Document Signing";
            this.rbSignerOVDoc.UseVisualStyleBackColor = true;
            this.rbSignerOVDoc.CheckedChanged += new System.EventHandler(this.rbSignerOVDoc_CheckedChanged);
            // 
            // lblFirstName
            // 
            this.lblFirstName.AutoSize = true;
            this.lblFirstName.Location = new System.Drawing.Point(10, 24);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Size = new System.Drawing.Size(61, 13);
            this.lblFirstName.TabIndex = 0;
            this.lblFirstName.Text = "First Name";
            // 
            // txLastName
            // 
            this.txLastName.Location = new System.Drawing.Point(244, 40);
            this.txLastName.Name = "txLastName";
            this.txLastName.Size = new System.Drawing.Size(220, 22);
            this.txLastName.TabIndex = 3;
            // 
            // cbCountry
            // 
            this.cbCountry.DisplayMember = "Name";
            this.cbCountry.DropDownHeight = 120;
            this.cbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountry.FormattingEnabled = true;
            this.cbCountry.IntegralHeight = false;
            this.cbCountry.Items.AddRange(new object[] {
            "Romania",
            "Unites States"});
            this.cbCountry.Location = new System.Drawing.Point(244, 85);
            this.cbCountry.Name = "cbCountry";
            this.cbCountry.Size = new System.Drawing.Size(220, 21);
            this.cbCountry.TabIndex = 17;
            this.cbCountry.ValueMember = "Code";
            // 
            // lblCountry
            // 
            this.lblCountry.AutoSize = true;
            this.lblCountry.Location = new System.Drawing.Point(241, 69);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(48, 13);
            this.lblCountry.TabIndex = 9;
            this.lblCountry.Text = "Country";
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new System.Drawing.Point(14, 84);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(220, 22);
            this.txtPhone.TabIndex = 8;
            // 
            // lblPhone
            // 
            this.lblPhone.AutoSize = true;
            this.lblPhone.Location = new System.Drawing.Point(11, 68);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(58, 13);
            this.lblPhone.TabIndex = 7;
            this.lblPhone.Text = "Phone No";
            // 
            // txEmail
            // 
            this.txEmail.Location = new System.Drawing.Point(477, 40);
            this.txEmail.Name = "txEmail";
            this.txEmail.Size = new System.Drawing.Size(220, 22);
            this.txEmail.TabIndex = 5;
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(474, 24);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(77, 13);
            this.lblEmail.TabIndex = 4;
            this.lblEmail.Text = "Email address";
            // 
            // lblLastName
            // 
            this.lblLastName.AutoSize = true;
            this.lblLastName.Location = new System.Drawing.Point(241, 24);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Size = new System.Drawing.Size(59, 13);
            this.lblLastName.TabIndex = 2;
            this.lblLastName.Text = "Last Name";
            // 
            // txFirstName
            // 
            this.txFirstName.Location = new System.Drawing.Point(13, 40);
            this.txFirstName.Name = "txFirstName";
            this.txFirstName.Size = new System.Drawing.Size(220, 22);
            this.txFirstName.TabIndex = 1;
            // 
            // gbContatcInfo
            // 
            this.gbContatcInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gbContatcInfo.Controls.Add(this.cbCountry);
            this.gbContatcInfo.Controls.Add(this.lblCountry);
            this.gbContatcInfo.Controls.Add(this.txtPhone);
            this.gbContatcInfo.Controls.Add(this.lblPhone);
            this.gbContatcInfo.Controls.Add(this.txEmail);
            this.gbContatcInfo.Controls.Add(this.lblEmail);
            this.gbContatcInfo.Controls.Add(this.lblLastName);
            this.gbContatcInfo.Controls.Add(this.lblFirstName);
            this.gbContatcInfo.Controls.Add(this.txLastName);
            this.gbContatcInfo.Controls.Add(this.txFirstName);
            this.gbContatcInfo.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.gbContatcInfo.Location = new System.Drawing.Point(12, 352);
            this.gbContatcInfo.Name = "gbContatcInfo";
            this.gbContatcInfo.Size = new System.Drawing.Size(732, 118);
            this.gbContatcInfo.TabIndex = 15;
            this.gbContatcInfo.TabStop = false;
            this.gbContatcInfo.Text = "Contact Information";
            // 
            // cbValidity
            // 
            this.cbValidity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbValidity.FormattingEnabled = true;
            this.cbValidity.Items.AddRange(new object[] {
            "1 year",
            "2 years",
            "3 years",
            "4 years",
            "5 years"});
            this.cbValidity.Location = new System.Drawing.Point(145, 293);
            this.cbValidity.Name = "cbValidity";
            this.cbValidity.Size = new System.Drawing.Size(107, 21);
            this.cbValidity.TabIndex = 22;
            // 
            // lblValidity
            // 
            this.lblValidity.AutoSize = true;
            this.lblValidity.Location = new System.Drawing.Point(59, 298);
            this.lblValidity.Name = "lblValidity";
            this.lblValidity.Size = new System.Drawing.Size(81, 13);
            this.lblValidity.TabIndex = 21;
            this.lblValidity.Text = "Validity period";
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(33, 275);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(692, 53);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Validity Information";
            // 
            // btnPricingInfo
            // 
            this.btnPricingInfo.Location = new System.Drawing.Point(227, 17);
            this.btnPricingInfo.Name = "btnPricingInfo";
            this.btnPricingInfo.Size = new System.Drawing.Size(107, 23);
            this.btnPricingInfo.TabIndex = 0;
            this.btnPricingInfo.Text = "View Pricing Info";
            this.btnPricingInfo.UseVisualStyleBackColor = true;
            this.btnPricingInfo.Click += new System.EventHandler(this.btnPricingInfo_Click_1);
            // 
            // radioNewOrder
            // 
            this.radioNewOrder.AutoSize = true;
            this.radioNewOrder.Location = new System.Drawing.Point(14, 65);
            this.radioNewOrder.Name = "radioNewOrder";
            this.radioNewOrder.Size = new System.Drawing.Size(136, 17);
            this.radioNewOrder.TabIndex = 26;
            this.radioNewOrder.TabStop = true;
            this.radioNewOrder.Text = "New Certificate Order";
            this.radioNewOrder.UseVisualStyleBackColor = true;
            this.radioNewOrder.CheckedChanged += new System.EventHandler(this.radioNewOrder_CheckedChanged);
            // 
            // cbOrders
            // 
            this.cbOrders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOrders.FormattingEnabled = true;
            this.cbOrders.Location = new System.Drawing.Point(87, 41);
            this.cbOrders.Name = "cbOrders";
            this.cbOrders.Size = new System.Drawing.Size(212, 21);
            this.cbOrders.TabIndex = 25;
            // 
            // radioExistingOrder
            // 
            this.radioExistingOrder.AutoSize = true;
            this.radioExistingOrder.Location = new System.Drawing.Point(14, 20);
            this.radioExistingOrder.Name = "radioExistingOrder";
            this.radioExistingOrder.Size = new System.Drawing.Size(115, 17);
            this.radioExistingOrder.TabIndex = 23;
            this.radioExistingOrder.TabStop = true;
            this.radioExistingOrder.Text = "Existing Vouchers";
            this.radioExistingOrder.UseVisualStyleBackColor = true;
            this.radioExistingOrder.CheckedChanged += new System.EventHandler(this.radioExistingOrder_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 24;
            this.label1.Text = "Order No";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.gbOption);
            this.groupBox2.Controls.Add(this.cbValidity);
            this.groupBox2.Controls.Add(this.radioNewOrder);
            this.groupBox2.Controls.Add(this.lblValidity);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.groupBox1);
            this.groupBox2.Controls.Add(this.cbOrders);
            this.groupBox2.Controls.Add(this.radioExistingOrder);
            this.groupBox2.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.groupBox2.Location = new System.Drawing.Point(13, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(731, 334);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Certificate Order";
            // 
            // SendCSRCodeSignForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(756, 511);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.gbContatcInfo);
            this.Controls.Add(this.btnPlaceOrder);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SendCSRCodeSignForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Place Order";
            this.Load += new System.EventHandler(this.SendCSRCodeSignForm_Load);
            this.Shown += new System.EventHandler(this.SendCSRCodeSignForm_Shown);
            this.gbOption.ResumeLayout(false);
            this.gbOption.PerformLayout();
            this.gbContatcInfo.ResumeLayout(false);
            this.gbContatcInfo.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnPlaceOrder;
        private System.Windows.Forms.RadioButton rbOVCodeSign;
        private System.Windows.Forms.GroupBox gbOption;
        private System.Windows.Forms.Label lblFirstName;
        private System.Windows.Forms.TextBox txLastName;
        private System.Windows.Forms.ComboBox cbCountry;
        private System.Windows.Forms.Label lblCountry;
        private System.Windows.Forms.TextBox txtPhone;
        private System.Windows.Forms.Label lblPhone;
        private System.Windows.Forms.TextBox txEmail;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Label lblLastName;
        private System.Windows.Forms.TextBox txFirstName;
        private System.Windows.Forms.GroupBox gbContatcInfo;
        private System.Windows.Forms.ComboBox cbValidity;
        private System.Windows.Forms.Label lblValidity;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnPricingInfo;
        private System.Windows.Forms.RadioButton radioNewOrder;
        private System.Windows.Forms.ComboBox cbOrders;
        private System.Windows.Forms.RadioButton radioExistingOrder;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbSignerOVDoc;
        private System.Windows.Forms.RadioButton rbIVEVCodeSign;
        private System.Windows.Forms.RadioButton rbIVCodeSign;
        private System.Windows.Forms.RadioButton rbESignerEVCodeSign;
        private System.Windows.Forms.RadioButton rbIVDocSigning;
        private System.Windows.Forms.RadioButton rbIVOVDocSigning;
    }
}

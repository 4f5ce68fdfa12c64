using System.ComponentModel;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    partial class ViewAttestationRequestForm
    {
        private IContainer components = null;
        private Button btnClose;
        private GroupBox groupBox1;
        private TextBox txtDunsNo;
        private Label lblDunsNo;
        private TextBox txtRegNo;
        private Label lblRegNumber;
        private TextBox txtPostalCode;
        private Label lblPostalCode;
        private TextBox txtState;
        private Label lblState;
        private TextBox txtLocality;
        private Label lblCountry;
        private Label lblLocality;
        private TextBox txtPoBox;
        private Label lblPoBox;
        private TextBox txtEmail;
        private Label lblEmail;
        private TextBox txtExt;
        private Label lblExt;
        private TextBox txtTitle;
        private Label lblTitle;
        private TextBox txtStreet1;
        private Label lblStreet1;
        private TextBox txtStreet3;
        private Label lblStreet3;
        private TextBox txtStreet2;
        private Label lblStreet2;
        private TextBox txtPhone;
        private Label lblPhone;
        private TextBox txtDept;
        private TextBox txtOrg;
        private TextBox txtFax;
        private TextBox txLastName;
        private Label lblDept;
        private Label lblOrg;
        private Label lblFax;
        private Label lblLastName;
        private TextBox txFirstName;
        private Label lblFirstName;
        private TextBox txtCountry;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewAttestationRequestForm));
            this.btnClose = new Button();
            this.groupBox1 = new GroupBox();
            this.txtDunsNo = new TextBox();
            this.lblDunsNo = new Label();
            this.txtRegNo = new TextBox();
            this.lblRegNumber = new Label();
            this.txtPostalCode = new TextBox();
            this.lblPostalCode = new Label();
            this.txtState = new TextBox();
            this.lblState = new Label();
            this.txtLocality = new TextBox();
            this.lblCountry = new Label();
            this.lblLocality = new Label();
            this.txtPoBox = new TextBox();
            this.lblPoBox = new Label();
            this.txtEmail = new TextBox();
            this.lblEmail = new Label();
            this.txtExt = new TextBox();
            this.lblExt = new Label();
            this.txtTitle = new TextBox();
            this.lblTitle = new Label();
            this.txtStreet1 = new TextBox();
            this.lblStreet1 = new Label();
            this.txtStreet3 = new TextBox();
            this.lblStreet3 = new Label();
            this.txtStreet2 = new TextBox();
            this.lblStreet2 = new Label();
            this.txtPhone = new TextBox();
            this.lblPhone = new Label();
            this.txtDept = new TextBox();
            this.txtOrg = new TextBox();
            this.txtFax = new TextBox();
            this.txLastName = new TextBox();
            this.lblDept = new Label();
            this.lblOrg = new Label();
            this.lblFax = new Label();
            this.lblLastName = new Label();
            this.txFirstName = new TextBox();
            this.lblFirstName = new Label();
            this.txtCountry = new TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(347, 562);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtCountry);
            this.groupBox1.Controls.Add(this.txtDunsNo);
            this.groupBox1.Controls.Add(this.lblDunsNo);
            this.groupBox1.Controls.Add(this.txtRegNo);
            this.groupBox1.Controls.Add(this.lblRegNumber);
            this.groupBox1.Controls.Add(this.txtPostalCode);
            this.groupBox1.Controls.Add(this.lblPostalCode);
            this.groupBox1.Controls.Add(this.txtState);
            this.groupBox1.Controls.Add(this.lblState);
            this.groupBox1.Controls.Add(this.txtLocality);
            this.groupBox1.Controls.Add(this.lblCountry);
            this.groupBox1.Controls.Add(this.lblLocality);
            this.groupBox1.Controls.Add(this.txtPoBox);
            this.groupBox1.Controls.Add(this.lblPoBox);
            this.groupBox1.Controls.Add(this.txtEmail);
            this.groupBox1.Controls.Add(this.lblEmail);
            this.groupBox1.Controls.Add(this.txtExt);
            this.groupBox1.Controls.Add(this.lblExt);
            this.groupBox1.Controls.Add(this.txtTitle);
            this.groupBox1.Controls.Add(this.lblTitle);
            this.groupBox1.Controls.Add(this.txtStreet1);
            this.groupBox1.Controls.Add(this.lblStreet1);
            this.groupBox1.Controls.Add(this.txtStreet3);
            this.groupBox1.Controls.Add(this.lblStreet3);
            this.groupBox1.Controls.Add(this.txtStreet2);
            this.groupBox1.Controls.Add(this.lblStreet2);
            this.groupBox1.Controls.Add(this.txtPhone);
            this.groupBox1.Controls.Add(this.lblPhone);
            this.groupBox1.Controls.Add(this.txtDept);
            this.groupBox1.Controls.Add(this.txtOrg);
            this.groupBox1.Controls.Add(this.txtFax);
            this.groupBox1.Controls.Add(this.txLastName);
            this.groupBox1.Controls.Add(this.lblDept);
            this.groupBox1.Controls.Add(this.lblOrg);
            this.groupBox1.Controls.Add(this.lblFax);
            this.groupBox1.Controls.Add(this.lblLastName);
            this.groupBox1.Controls.Add(this.txFirstName);
            this.groupBox1.Controls.Add(this.lblFirstName);
            this.groupBox1.Location = new System.Drawing.Point(4, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(418, 546);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Subject Information";
            // 
            // txtDunsNo
            // 
            this.txtDunsNo.Location = new System.Drawing.Point(133, 511);
            this.txtDunsNo.MaxLength = 64;
            this.txtDunsNo.Name = "txtDunsNo";
            this.txtDunsNo.Size = new System.Drawing.Size(266, 22);
            this.txtDunsNo.TabIndex = 61;
            // 
            // lblDunsNo
            // 
            this.lblDunsNo.Location = new System.Drawing.Point(18, 514);
            this.lblDunsNo.Name = "lblDunsNo";
            this.lblDunsNo.Size = new System.Drawing.Size(107, 13);
            this.lblDunsNo.TabIndex = 62;
            this.lblDunsNo.Text = "Duns Number";
            this.lblDunsNo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtRegNo
            // 
            this.txtRegNo.Location = new System.Drawing.Point(133, 486);
            this.txtRegNo.MaxLength = 64;
            this.txtRegNo.Name = "txtRegNo";
            this.txtRegNo.Size = new System.Drawing.Size(266, 22);
            this.txtRegNo.TabIndex = 59;
            // 
            // lblRegNumber
            // 
            this.lblRegNumber.Location = new System.Drawing.Point(18, 489);
            this.lblRegNumber.Name = "lblRegNumber";
            this.lblRegNumber.Size = new System.Drawing.Size(119, 13);
            this.lblRegNumber.TabIndex = 60;
            this.lblRegNumber.Text = "Registration Number";
            this.lblRegNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPostalCode
            // 
            this.txtPostalCode.Location = new System.Drawing.Point(133, 431);
            this.txtPostalCode.MaxLength = 64;
            this.txtPostalCode.Name = "txtPostalCode";
            this.txtPostalCode.Size = new System.Drawing.Size(266, 22);
            this.txtPostalCode.TabIndex = 57;
            // 
            // lblPostalCode
            // 
            this.lblPostalCode.Location = new System.Drawing.Point(18, 434);
            this.lblPostalCode.Name = "lblPostalCode";
            this.lblPostalCode.Size = new System.Drawing.Size(107, 13);
            this.lblPostalCode.TabIndex = 58;
            this.lblPostalCode.Text = "Postal Code";
            this.lblPostalCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtState
            // 
            this.txtState.Location = new System.Drawing.Point(133, 403);
            this.txtState.MaxLength = 64;
            this.txtState.Name = "txtState";
            this.txtState.Size = new System.Drawing.Size(266, 22);
            this.txtState.TabIndex = 55;
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(18, 406);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(107, 13);
            this.lblState.TabIndex = 56;
            this.lblState.Text = "State or Province";
            this.lblState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtLocality
            // 
            this.txtLocality.Location = new System.Drawing.Point(133, 375);
            this.txtLocality.MaxLength = 64;
            this.txtLocality.Name = "txtLocality";
            this.txtLocality.Size = new System.Drawing.Size(266, 22);
            this.txtLocality.TabIndex = 53;
            // 
            // lblCountry
            // 
            this.lblCountry.Location = new System.Drawing.Point(17, 462);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(107, 13);
            this.lblCountry.TabIndex = 30;
            this.lblCountry.Text = "Country";
            this.lblCountry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLocality
            // 
            this.lblLocality.Location = new System.Drawing.Point(18, 378);
            this.lblLocality.Name = "lblLocality";
            this.lblLocality.Size = new System.Drawing.Size(107, 13);
            this.lblLocality.TabIndex = 54;
            this.lblLocality.Text = "Locality";
            this.lblLocality.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPoBox
            // 
            this.txtPoBox.Location = new System.Drawing.Point(133, 347);
            this.txtPoBox.MaxLength = 64;
            this.txtPoBox.Name = "txtPoBox";
            this.txtPoBox.Size = new System.Drawing.Size(266, 22);
            this.txtPoBox.TabIndex = 51;
            // 
            // lblPoBox
            // 
            this.lblPoBox.Location = new System.Drawing.Point(18, 350);
            this.lblPoBox.Name = "lblPoBox";
            this.lblPoBox.Size = new System.Drawing.Size(107, 13);
            this.lblPoBox.TabIndex = 52;
            this.lblPoBox.Text = "Post Office Box";
            this.lblPoBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(133, 73);
            this.txtEmail.MaxLength = 64;
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(266, 22);
            this.txtEmail.TabIndex = 49;
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(17, 76);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(107, 13);
            this.lblEmail.TabIndex = 50;
            this.lblEmail.Text = "Email Address";
            this.lblEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtExt
            // 
            this.txtExt.Location = new System.Drawing.Point(133, 155);
            this.txtExt.MaxLength = 64;
            this.txtExt.Name = "txtExt";
            this.txtExt.Size = new System.Drawing.Size(266, 22);
            this.txtExt.TabIndex = 48;
            // 
            // lblExt
            // 
            this.lblExt.Location = new System.Drawing.Point(17, 158);
            this.lblExt.Name = "lblExt";
            this.lblExt.Size = new System.Drawing.Size(107, 13);
            this.lblExt.TabIndex = 47;
            this.lblExt.Text = "Ext";
            this.lblExt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(133, 127);
            this.txtTitle.MaxLength = 64;
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(266, 22);
            this.txtTitle.TabIndex = 45;
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(18, 130);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(118, 13);
            this.lblTitle.TabIndex = 46;
            this.lblTitle.Text = "Title";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtStreet1
            // 
            this.txtStreet1.Location = new System.Drawing.Point(133, 265);
            this.txtStreet1.MaxLength = 64;
            this.txtStreet1.Name = "txtStreet1";
            this.txtStreet1.Size = new System.Drawing.Size(266, 22);
            this.txtStreet1.TabIndex = 43;
            // 
            // lblStreet1
            // 
            this.lblStreet1.Location = new System.Drawing.Point(17, 268);
            this.lblStreet1.Name = "lblStreet1";
            this.lblStreet1.Size = new System.Drawing.Size(107, 13);
            this.lblStreet1.TabIndex = 44;
            this.lblStreet1.Text = "Street Address 1";
            this.lblStreet1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtStreet3
            // 
            this.txtStreet3.Location = new System.Drawing.Point(133, 319);
            this.txtStreet3.MaxLength = 64;
            this.txtStreet3.Name = "txtStreet3";
            this.txtStreet3.Size = new System.Drawing.Size(266, 22);
            this.txtStreet3.TabIndex = 41;
            // 
            // lblStreet3
            // 
            this.lblStreet3.Location = new System.Drawing.Point(18, 322);
            this.lblStreet3.Name = "lblStreet3";
            this.lblStreet3.Size = new System.Drawing.Size(107, 13);
            this.lblStreet3.TabIndex = 42;
            this.lblStreet3.Text = "Street Address 3";
            this.lblStreet3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtStreet2
            // 
            this.txtStreet2.Location = new System.Drawing.Point(133, 293);
            this.txtStreet2.MaxLength = 64;
            this.txtStreet2.Name = "txtStreet2";
            this.txtStreet2.Size = new System.Drawing.Size(266, 22);
            this.txtStreet2.TabIndex = 38;
            // 
            // lblStreet2
            // 
            this.lblStreet2.Location = new System.Drawing.Point(17, 296);
            this.lblStreet2.Name = "lblStreet2";
            this.lblStreet2.Size = new System.Drawing.Size(107, 13);
            this.lblStreet2.TabIndex = 40;
            this.lblStreet2.Text = "Street Address 2";
            this.lblStreet2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new System.Drawing.Point(133, 99);
            this.txtPhone.MaxLength = 64;
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(266, 22);
            this.txtPhone.TabIndex = 37;
            // 
            // lblPhone
            // 
            this.lblPhone.Location = new System.Drawing.Point(17, 102);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(107, 13);
            this.lblPhone.TabIndex = 39;
            this.lblPhone.Text = "Phone";
            this.lblPhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDept
            // 
            this.txtDept.Location = new System.Drawing.Point(133, 237);
            this.txtDept.MaxLength = 64;
            this.txtDept.Name = "txtDept";
            this.txtDept.Size = new System.Drawing.Size(266, 22);
            this.txtDept.TabIndex = 35;
            // 
            // txtOrg
            // 
            this.txtOrg.Location = new System.Drawing.Point(133, 209);
            this.txtOrg.MaxLength = 64;
            this.txtOrg.Name = "txtOrg";
            this.txtOrg.Size = new System.Drawing.Size(266, 22);
            this.txtOrg.TabIndex = 34;
            // 
            // txtFax
            // 
            this.txtFax.Location = new System.Drawing.Point(133, 182);
            this.txtFax.MaxLength = 64;
            this.txtFax.Name = "txtFax";
            this.txtFax.Size = new System.Drawing.Size(266, 22);
            this.txtFax.TabIndex = 32;
            // 
            // txLastName
            // 
            this.txLastName.Location = new System.Drawing.Point(133, 45);
            this.txLastName.MaxLength = 64;
            this.txLastName.Name = "txLastName";
            this.txLastName.Size = new System.Drawing.Size(266, 22);
            this.txLastName.TabIndex = 31;
            // 
            // lblDept
            // 
            this.lblDept.Location = new System.Drawing.Point(17, 240);
            this.lblDept.Name = "lblDept";
            this.lblDept.Size = new System.Drawing.Size(107, 13);
            this.lblDept.TabIndex = 29;
            this.lblDept.Text = "Organization Unit";
            this.lblDept.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblOrg
            // 
            this.lblOrg.Location = new System.Drawing.Point(17, 212);
            this.lblOrg.Name = "lblOrg";
            this.lblOrg.Size = new System.Drawing.Size(107, 13);
            this.lblOrg.TabIndex = 28;
            this.lblOrg.Text = "Organization";
            this.lblOrg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFax
            // 
            this.lblFax.Location = new System.Drawing.Point(17, 185);
            this.lblFax.Name = "lblFax";
            this.lblFax.Size = new System.Drawing.Size(107, 13);
            this.lblFax.TabIndex = 26;
            this.lblFax.Text = "Fax";
            this.lblFax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLastName
            // 
            this.lblLastName.Location = new System.Drawing.Point(17, 48);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Size = new System.Drawing.Size(107, 13);
            this.lblLastName.TabIndex = 25;
            this.lblLastName.Text = "Last Name";
            this.lblLastName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txFirstName
            // 
            this.txFirstName.Location = new System.Drawing.Point(133, 19);
            this.txFirstName.MaxLength = 64;
            this.txFirstName.Name = "txFirstName";
            this.txFirstName.Size = new System.Drawing.Size(266, 22);
            this.txFirstName.TabIndex = 11;
            // 
            // lblFirstName
            // 
            this.lblFirstName.AutoSize = true;
            this.lblFirstName.Location = new System.Drawing.Point(17, 22);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Size = new System.Drawing.Size(61, 13);
            this.lblFirstName.TabIndex = 10;
            this.lblFirstName.Text = "First Name";
            this.lblFirstName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtCountry
            // 
            this.txtCountry.Location = new System.Drawing.Point(133, 459);
            this.txtCountry.MaxLength = 64;
            this.txtCountry.Name = "txtCountry";
            this.txtCountry.Size = new System.Drawing.Size(266, 22);
            this.txtCountry.TabIndex = 63;
            // 
            // ViewAttestationRequestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(427, 592);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewAttestationRequestForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "View Attestation Request";
            this.Shown += new System.EventHandler(this.ViewAttestationRequestForm_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

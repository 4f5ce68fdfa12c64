/*
 * Collects a key pair purpose and subject details, reads an attestation for that key pair from the
 * token, and stores everything as one new setting record. The Attest button drives the flow in a
 * fixed order: ensure a login, validate the fields, call Attest, build the SettingValue, then save
 * it with Settings.AddSetting. Attest is static and takes the tool as a parameter, so it can run
 * without an instance of this form. The subject group is laid out in code by AddField, which also
 * sets each box's Tag used by the required-field warning.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    /// <summary>
    /// Attests the key pair in a YubiKey slot and saves it, with the subject and contact data, as
    /// a pending request ("Key Pair Attested"). Send to DormeNix on that request orders the
    /// certificate with the two attestation certificates in place of a CSR.
    /// </summary>
    public class KeyPairAttestationForm : Form
    {
        /// <summary>
        /// One tool instance per form; the button handler passes it to Attest.
        /// </summary>
        YubikeyTool.YubikeyToolImpl yubiTool = new YubikeyTool.YubikeyToolImpl();

        public KeyPairAttestationForm()
        {
            InitializeComponent();
        }

        /// <summary>Opened after key generation with "EVCS" or "DS" chosen already.</summary>
        public KeyPairAttestationForm(string certificateType) : this()
        {
            // Only an exact, case-sensitive "DS" selects document signing; any other value leaves
            // radioEV checked, as InitializeComponent set it. A null argument throws here.
            radioDocument.Checked = certificateType.Equals("DS");
        }

        /// <summary>
        /// Attests the slot's key pair: the attestation certificate for its public key and the
        /// device's attestation certificate that signed it, both PEM. Exactly one token must be
        /// present and the slot must hold a key pair; otherwise a message is shown and false
        /// returned.
        /// </summary>
        internal static bool Attest(YubikeyTool.YubikeyToolImpl yubiTool, YubikeyTool.SlotType slot, out string attestationCert, out string attestationIssuerCert)
        {
            // Both outputs are cleared first, so every early false return leaves them null.
            attestationCert = null;
            attestationIssuerCert = null;
            if (!GenEvKeyPairYubiKeyForm.CheckDevice())
            {
                return false;
            }

            // Used only in messages and log lines; any slot other than EVCodeSigning is reported
            // as 9c.
            string slotName = slot == YubikeyTool.SlotType.EVCodeSigning ? "9a" : "9c";
            try
            {
                // Checking first turns an empty slot into a specific warning instead of an
                // exception message.
                if (!yubiTool.CheckKeyExist(slot))
                {
                    Utils.Warn("No key pair present in Yubikey device slot " + slotName + " - please generate a key pair first");
                    return false;
                }

                // If the issuer call on the next line throws, attestationCert already holds a
                // value while false is returned, so callers must go by the return value.
                attestationCert = CertConverter.ToPEM(yubiTool.CreateAttestationStatement(slot));
                attestationIssuerCert = CertConverter.ToPEM(yubiTool.GetAttestationCertificate());
                LanneVex.Core.Logger.Log(null, $"Key pair attested slot {slotName}");
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged with the slot before the user sees its message.
                LanneVex.Core.Logger.Log(ex, $"Key pair attestation error slot {slotName}");
                Utils.Warn("Unable to attest key pair inside Yubikey device - " + ex.Message);
                return false;
            }
        }

        private void KeyPairAttestationForm_Load(object sender, EventArgs e)
        {
            cbCountry.DataSource = Country.Countries;
            // Matches the current region's name, upper-cased, against Country.Code; for region
            // "GB" this picks the entry coded "GB".
            int countryIndex = Country.Countries.FindIndex(x => x.Code == RegionInfo.CurrentRegion.Name.ToUpper());
            // No match gives -1, which falls back to the first country, so a country is always
            // selected when the list has entries.
            cbCountry.SelectedIndex = countryIndex < 0 ? 0 : countryIndex;
        }

        /// <summary>
        /// Steps run as login, field validation, attestation, save; the token is only touched once
        /// the fields pass.
        /// </summary>
        private void btnAttest_Click(object sender, EventArgs e)
        {
            // The request is saved in the logged-in team's settings, so a login comes first; a
            // dismissed login leaves the form open and unchanged.
            if (MainForm.userLoginRequest == null || MainForm.userLoginResponse == null)
            {
                // The dialog is disposed once its login data has been copied out.
                using (LoginRegisterForm loginForm = new LoginRegisterForm(true))
                {
                    loginForm.ShowDialog();
                    if (loginForm.UserLoginRequestData == null || loginForm.UserLoginResponseData == null)
                    {
                        return;
                    }
                    // Stored on MainForm's static fields, so other forms reuse this login.
                    MainForm.userLoginRequest = loginForm.UserLoginRequestData;
                    MainForm.userLoginResponse = loginForm.UserLoginResponseData;
                }
            }

            // Every missing field is gathered into one warning instead of stopping at the first.
            StringBuilder sbWarn = new StringBuilder();
            sbWarn.Append("Please enter the required information:-\r\n\r\n");
            bool isOK = true;
            // Tag holds each box's label text from AddField, e.g. "Postal Code". Title, Ext, Fax,
            // Organization Unit, Street Address 2 and 3, Post Office Box and the two numbers are
            // optional.
            foreach (TextBox required in new TextBox[] { txFirstName, txLastName, txtPhone, txtOrg, txtStreet1, txtLocality, txtState, txtPostalCode })
            {
                if (string.IsNullOrWhiteSpace(required.Text))
                {
                    sbWarn.Append("   - " + required.Tag + "\r\n");
                    isOK = false;
                }
            }
            // The blank check short-circuits, so IsValidEmail only sees non-blank text.
            if (string.IsNullOrWhiteSpace(txtEmail.Text) || !Utils.IsValidEmail(txtEmail.Text))
            {
                sbWarn.Append("   - Email Address not present or invalid\r\n");
                isOK = false;
            }
            if (!isOK)
            {
                Utils.Warn(sbWarn.ToString());
                return;
            }

            // Document signing uses slot 9c, EV code signing slot 9a, as in key pair generation.
            YubikeyTool.SlotType slot = radioDocument.Checked ? YubikeyTool.SlotType.DigitalSignature : YubikeyTool.SlotType.EVCodeSigning;
            string attestationCert;
            string attestationIssuerCert;
            // On failure Attest has already warned; the form stays open with its entries.
            if (!Attest(yubiTool, slot, out attestationCert, out attestationIssuerCert))
            {
                return;
            }

            SettingValue setting = new SettingValue();
            setting.RequestId = Utils.UniqueId("VelriDorReq-CodeSign");
            // The organization name also fills CommonName and Organization below.
            setting.DomainName = txtOrg.Text;
            setting.RecordStamp = DateTime.Now;
            // SentToCA false together with the KeyPairAttested status marks the record as pending.
            setting.SentToCA = false;
            setting.CertificateType = radioDocument.Checked ? "DS" : "EVCS";
            setting.CertificateStatus = Utils.KeyPairAttested;
            setting.AttestationCert = attestationCert;
            setting.AttestationIssuerCert = attestationIssuerCert;
            setting.CommonName = txtOrg.Text;
            setting.FirstName = txFirstName.Text;
            setting.LastName = txLastName.Text;
            setting.Email = txtEmail.Text;
            setting.Phone = txtPhone.Text;
            setting.Title = txtTitle.Text;
            setting.Ext = txtExt.Text;
            setting.Fax = txtFax.Text;
            setting.Organization = txtOrg.Text;
            setting.Department = txtDept.Text;
            setting.Street = txtStreet1.Text;
            setting.Street2 = txtStreet2.Text;
            setting.Street3 = txtStreet3.Text;
            setting.PostOfficeBox = txtPoBox.Text;
            setting.locality = txtLocality.Text;
            setting.State = txtState.Text;
            setting.PostalCode = txtPostalCode.Text;
            // SelectedValue is the country Code because ValueMember is "Code".
            setting.Country = cbCountry.SelectedValue.ToString();
            setting.RegistrationNumber = txtRegNo.Text;
            setting.DunsNumber = txtDunsNo.Text;

            // If saving fails the form stays open, so the user can retry, which attests again.
            if (!Settings.AddSetting(setting))
            {
                Utils.Warn("Unable to save the attested certificate request");
                return;
            }

            Utils.Inform("Key pair attested successfully. Use Send to DormeNix on the pending request to order the certificate.");
            Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region

        /// <summary>
        /// Dispose only disposes this container when it is non-null.
        /// </summary>
        private IContainer components = null;

        private GroupBox groupBox2;
        private RadioButton radioEV;
        private RadioButton radioDocument;
        private GroupBox groupBox1;
        private TextBox txFirstName;
        private TextBox txLastName;
        private TextBox txtEmail;
        private TextBox txtPhone;
        private TextBox txtTitle;
        private TextBox txtExt;
        private TextBox txtFax;
        private TextBox txtOrg;
        private TextBox txtDept;
        private TextBox txtStreet1;
        private TextBox txtStreet2;
        private TextBox txtStreet3;
        private TextBox txtPoBox;
        private TextBox txtLocality;
        private TextBox txtState;
        private TextBox txtPostalCode;
        private ComboBox cbCountry;
        private TextBox txtRegNo;
        private TextBox txtDunsNo;
        private Button btnAttest;
        private Button btnClose;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// One label and box of the subject group, at the rows of ViewAttestationRequestForm. The
        /// box's Tag is the field name used in the required-field warning.
        /// </summary>
        private TextBox AddField(string name, int y)
        {
            // TabIndex takes the group's control count before this pair is added, and each call
            // adds two controls, so First Name gets 0, Last Name 2, Email Address 4. The box name
            // drops spaces: "Street Address 1" gives "txStreetAddress1". The label sits 3 pixels
            // lower to line up with the box text.
            Label label = new Label();
            label.Location = new System.Drawing.Point(17, y + 3);
            label.Size = new System.Drawing.Size(115, 13);
            label.Text = name;
            TextBox box = new TextBox();
            box.Location = new System.Drawing.Point(133, y);
            box.MaxLength = 64;
            box.Name = "tx" + name.Replace(" ", "");
            box.Size = new System.Drawing.Size(266, 22);
            box.TabIndex = groupBox1.Controls.Count;
            box.Tag = name;
            groupBox1.Controls.Add(label);
            groupBox1.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// groupBox1 must be created and placed before the AddField calls, because AddField adds
        /// its controls to it.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox2 = new GroupBox();
            radioEV = new RadioButton();
            radioDocument = new RadioButton();
            groupBox1 = new GroupBox();
            cbCountry = new ComboBox();
            btnAttest = new Button();
            btnClose = new Button();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(radioEV);
            groupBox2.Controls.Add(radioDocument);
            groupBox2.Location = new System.Drawing.Point(4, 10);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(418, 48);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            groupBox2.Text = "Key Pair Purpose";
            // 
            // radioEV
            // 
            radioEV.AutoSize = true;
            radioEV.Checked = true;
            radioEV.Location = new System.Drawing.Point(17, 20);
            radioEV.Name = "radioEV";
            radioEV.Size = new System.Drawing.Size(160, 17);
            radioEV.TabIndex = 0;
            radioEV.TabStop = true;
            radioEV.Text = "EV Code Signing (slot 9a)";
            radioEV.UseVisualStyleBackColor = true;
            // 
            // radioDocument
            // 
            radioDocument.AutoSize = true;
            radioDocument.Location = new System.Drawing.Point(210, 20);
            radioDocument.Name = "radioDocument";
            radioDocument.Size = new System.Drawing.Size(170, 17);
            radioDocument.TabIndex = 1;
            radioDocument.Text = "Document Signing (slot 9c)";
            radioDocument.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Location = new System.Drawing.Point(4, 64);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(418, 546);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Subject Information";
            txFirstName = AddField("First Name", 19);
            txLastName = AddField("Last Name", 45);
            txtEmail = AddField("Email Address", 73);
            txtPhone = AddField("Phone", 99);
            txtTitle = AddField("Title", 127);
            txtExt = AddField("Ext", 155);
            txtFax = AddField("Fax", 182);
            txtOrg = AddField("Organization", 209);
            txtDept = AddField("Organization Unit", 237);
            txtStreet1 = AddField("Street Address 1", 265);
            txtStreet2 = AddField("Street Address 2", 293);
            txtStreet3 = AddField("Street Address 3", 319);
            txtPoBox = AddField("Post Office Box", 347);
            txtLocality = AddField("Locality", 375);
            txtState = AddField("State or Province", 403);
            txtPostalCode = AddField("Postal Code", 431);
            txtRegNo = AddField("Registration Number", 486);
            txtDunsNo = AddField("Duns Number", 511);
            Label lblCountry = new Label();
            lblCountry.Location = new System.Drawing.Point(17, 462);
            lblCountry.Size = new System.Drawing.Size(107, 13);
            lblCountry.Text = "Country";
            groupBox1.Controls.Add(lblCountry);
            // 
            // cbCountry
            // 
            cbCountry.DisplayMember = "Name";
            cbCountry.ValueMember = "Code";
            cbCountry.DropDownStyle = ComboBoxStyle.DropDownList;
            cbCountry.Location = new System.Drawing.Point(133, 459);
            cbCountry.Name = "cbCountry";
            cbCountry.Size = new System.Drawing.Size(266, 21);
            cbCountry.TabIndex = 16;
            groupBox1.Controls.Add(cbCountry);
            // 
            // btnAttest
            // 
            btnAttest.Location = new System.Drawing.Point(206, 616);
            btnAttest.Name = "btnAttest";
            btnAttest.Size = new System.Drawing.Size(135, 23);
            btnAttest.TabIndex = 2;
            btnAttest.Text = "Attest and Save Request";
            btnAttest.UseVisualStyleBackColor = true;
            btnAttest.Click += btnAttest_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new System.Drawing.Point(347, 616);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 23);
            btnClose.TabIndex = 3;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // KeyPairAttestationForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(427, 648);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btnAttest);
            Controls.Add(btnClose);
            Font = new System.Drawing.Font("Segoe UI", 8.25F);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "KeyPairAttestationForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Order Certificate - YubiKey Key Pair Attestation";
            Load += KeyPairAttestationForm_Load;
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}

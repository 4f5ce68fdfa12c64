/*
 * Installs the certificate issued for an attested order into the YubiKey slot that the order's
 * type names, then records the result locally. The order's PKCS#7 bundle is parsed to find the
 * certificate matching the stored thumbprint. The shared ImportEvCodeSignCertYubiKeyForm.Import
 * writes it using the typed management key and a PIN asked through YubikeyPinForm. Only on success
 * is the order's entry in the YubiKey certificate file replaced with one marked installed, and its
 * matching setting given the installed status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LanneVex.Core;
using Org.BouncyCastle.Cms;

namespace LanneVex.Forms
{
    /// <summary>
    /// Imports an attested order's issued certificate into its YubiKey slot (EVCS 9a, DS 9c),
    /// marks it installed in the YubiKey certificate file and sets its request to "Certificate
    /// Installed".
    /// </summary>
    public class ImportCodeSignCertYubiKeyForm : Form
    {
        YubikeyTool.YubikeyToolImpl yubiTool = new YubikeyTool.YubikeyToolImpl();
        private YubikeyCert yubikeyCert;

        public ImportCodeSignCertYubiKeyForm(YubikeyCert cert)
        {
            InitializeComponent();

            yubikeyCert = cert;
            // The tool gets the PIN through this callback, which receives the remaining retry
            // count and prompts with this form as owner.
            yubiTool.SetPinProvider(retriesRemaining => YubikeyPinForm.Prompt(this, retriesRemaining));

            lblCertInfo.Text = string.Format("Order: {0}\r\nIssued To: {1}\r\nIssued By: {2}\r\nValid From: {3}  Valid To: {4}\r\nYubikey device slot: {5}",
                cert.OderId, cert.IssuedTo, cert.IssuedBy, cert.ValidFrom, cert.ValidTo, cert.CertType.Equals("DS") ? "9c (Document Signing)" : "9a (EV Code Signing)");
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // The order's PKCS#7 is base64, with or without the PEM armour; the certificate
            // imported is the one whose thumbprint the order was given.
            X509Certificate2 issued = null;
            // Convert.FromBase64String skips whitespace, so the line breaks left after the armour
            // lines are stripped do not stop decoding.
            CmsSignedData cms = new CmsSignedData(Convert.FromBase64String(yubikeyCert.Pkcs7.Replace("-----BEGIN PKCS7-----", "").Replace("-----END PKCS7-----", "")));
            foreach (Org.BouncyCastle.X509.X509Certificate cer in cms.GetCertificates("Collection").GetMatches(null))
            {
                X509Certificate2 cert = new X509Certificate2(cer.GetEncoded());
                // Thumbprint is upper-case hex and string Equals is case-sensitive, so the stored
                // thumbprint must be in that form to match. If several certificates match, the
                // last one wins; if none does, issued stays null.
                if (cert.Thumbprint.Equals(yubikeyCert.Thumbprint))
                {
                    issued = cert;
                }
            }

            YubikeyTool.SlotType slot = yubikeyCert.CertType.Equals("DS") ? YubikeyTool.SlotType.DigitalSignature : YubikeyTool.SlotType.EVCodeSigning;
            // A disabled form cannot be closed, so it is enabled again first.
            Enabled = false;
            bool imported = ImportEvCodeSignCertYubiKeyForm.Import(yubiTool, txtMgmtKey.Text, slot, issued);
            Enabled = true;
            if (imported)
            {
                // A null from LoadCerts is replaced by an empty list. Removing every entry with
                // this order id before adding the updated one keeps a single entry per order.
                List<YubikeyCert> certs = YubikeyFileUtils.LoadCerts() ?? new List<YubikeyCert>();
                certs.RemoveAll(x => x.OderId == yubikeyCert.OderId);
                yubikeyCert.IsInstalled = true;
                certs.Add(yubikeyCert);
                YubikeyFileUtils.SaveCerts(certs);

                // Find returns null when no setting refers to this order, and then only the
                // certificate file is updated.
                SettingValue setting = Settings.Load().Find(x => x.CertificateOrderRef == yubikeyCert.OderId);
                if (setting != null)
                {
                    setting.CertificateStatus = Utils.CertificateInstalled;
                    Settings.UpdateSetting(setting);
                }
                Close();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void useDefaultKeyMgr_CheckedChanged(object sender, EventArgs e)
        {
            txtMgmtKey.Text = useDefaultKeyMgr.Checked ? ImportEvCodeSignCertYubiKeyForm.DefaultMgmtKey() : "";
        }

        #region

        private IContainer components = null;

        private GroupBox groupBox2;
        private Label lblCertInfo;
        private GroupBox groupBox1;
        private Label mngtKey;
        private TextBox txtMgmtKey;
        private CheckBox useDefaultKeyMgr;
        private Button btnImport;
        private Button btnClose;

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
            groupBox2 = new GroupBox();
            lblCertInfo = new Label();
            groupBox1 = new GroupBox();
            mngtKey = new Label();
            txtMgmtKey = new TextBox();
            useDefaultKeyMgr = new CheckBox();
            btnImport = new Button();
            btnClose = new Button();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(lblCertInfo);
            groupBox2.Location = new System.Drawing.Point(6, 12);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(502, 100);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            groupBox2.Text = "Issued DormeNix Certificate";
            // 
            // lblCertInfo
            // 
            lblCertInfo.Location = new System.Drawing.Point(12, 18);
            lblCertInfo.Name = "lblCertInfo";
            lblCertInfo.Size = new System.Drawing.Size(480, 76);
            lblCertInfo.TabIndex = 0;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(useDefaultKeyMgr);
            groupBox1.Controls.Add(mngtKey);
            groupBox1.Controls.Add(txtMgmtKey);
            groupBox1.Location = new System.Drawing.Point(6, 118);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(502, 65);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Token Authorization";
            // 
            // useDefaultKeyMgr
            // 
            useDefaultKeyMgr.AutoSize = true;
            useDefaultKeyMgr.Location = new System.Drawing.Point(411, 25);
            useDefaultKeyMgr.Name = "useDefaultKeyMgr";
            useDefaultKeyMgr.Size = new System.Drawing.Size(85, 17);
            useDefaultKeyMgr.TabIndex = 12;
            useDefaultKeyMgr.Text = "Use default";
            useDefaultKeyMgr.UseVisualStyleBackColor = true;
            useDefaultKeyMgr.CheckedChanged += useDefaultKeyMgr_CheckedChanged;
            // 
            // mngtKey
            // 
            mngtKey.AutoSize = true;
            mngtKey.Location = new System.Drawing.Point(15, 26);
            mngtKey.Name = "mngtKey";
            mngtKey.Size = new System.Drawing.Size(95, 13);
            mngtKey.TabIndex = 10;
            mngtKey.Text = "Management Key";
            // 
            // txtMgmtKey
            // 
            txtMgmtKey.Location = new System.Drawing.Point(141, 21);
            txtMgmtKey.Name = "txtMgmtKey";
            txtMgmtKey.PasswordChar = '*';
            txtMgmtKey.Size = new System.Drawing.Size(264, 22);
            txtMgmtKey.TabIndex = 11;
            // 
            // btnImport
            // 
            btnImport.Location = new System.Drawing.Point(329, 189);
            btnImport.Name = "btnImport";
            btnImport.Size = new System.Drawing.Size(105, 23);
            btnImport.TabIndex = 2;
            btnImport.Text = "Import Certificate";
            btnImport.UseVisualStyleBackColor = true;
            btnImport.Click += btnImport_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new System.Drawing.Point(434, 189);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 23);
            btnClose.TabIndex = 3;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // ImportCodeSignCertYubiKeyForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(514, 222);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btnImport);
            Controls.Add(btnClose);
            Font = new System.Drawing.Font("Segoe UI", 8.25F);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImportCodeSignCertYubiKeyForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Install Certificate - YubiKey";
            groupBox2.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}

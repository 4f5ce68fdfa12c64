/*
 * Provides the certificate import shared by both YubiKey install forms, plus a form that imports a
 * certificate file into slot 9a or 9c. The file is read into an X509Certificate2 and the selected
 * radio button picks the slot. Import then checks the management key and the device before writing
 * the certificate and reporting the outcome. The management key comes from the text box, or from
 * DefaultMgmtKey when "Use default" is ticked; the PIN is asked through the PIN provider set in
 * the constructor.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    /// <summary>
    /// Imports a certificate file into a chosen YubiKey slot: 9a (EV code signing) or 9c
    /// (document signing).
    /// </summary>
    public class ImportEvCodeSignCertYubiKeyForm : Form
    {
        YubikeyTool.YubikeyToolImpl yubiTool = new YubikeyTool.YubikeyToolImpl();

        public ImportEvCodeSignCertYubiKeyForm()
        {
            InitializeComponent();

            yubiTool.SetPinProvider(retriesRemaining => YubikeyPinForm.Prompt(this, retriesRemaining));
        }

        /// <summary>
        /// Writes the certificate into the slot with the management key and the PIN (asked by the
        /// tool's PIN provider). Every refusal is shown here; true only when the certificate is on
        /// the device. The PIN is cleared on every way out.
        /// </summary>
        internal static bool Import(YubikeyTool.YubikeyToolImpl yubiTool, string mgmtKey, YubikeyTool.SlotType slot, X509Certificate2 certificate)
        {
            // Any slot other than EVCodeSigning is named "9c" in the log and in the messages.
            string slotName = slot == YubikeyTool.SlotType.EVCodeSigning ? "9a" : "9c";
            try
            {
                // The checks run in order: empty text, then SetMgrKey, then the device check. Each
                // failure returns false before the slot is written.
                if (string.IsNullOrEmpty(mgmtKey))
                {
                    Utils.Warn("Please Input Management Key");
                    return false;
                }

                try
                {
                    // Any exception here is reported as an invalid management key, whatever its
                    // cause.
                    yubiTool.SetMgrKey(mgmtKey);
                }
                catch (Exception)
                {
                    Utils.Warn("Management Key Invalid");
                    return false;
                }

                // The device is checked only after the key has been accepted, so a device problem
                // shows up after a key problem would have.
                if (!GenEvKeyPairYubiKeyForm.CheckDevice())
                {
                    return false;
                }

                yubiTool.ImportCertificate(slot, certificate);
                LanneVex.Core.Logger.Log(null, $"Certificate {certificate.Thumbprint} imported slot {slotName}");
                Utils.Inform("Certificate imported successfully into Yubikey device slot " + slotName);
                return true;
            }
            catch (OperationCanceledException oce)
            {
                LanneVex.Core.Logger.Log(oce, $"Certificate import cancelled slot {slotName}");
                Utils.Inform("YubiKey PIN was not provided - certificate was not imported");
            }
            catch (Exception ex)
            {
                LanneVex.Core.Logger.Log(ex, $"Certificate import error slot {slotName}");
                Utils.Warn("Unable to import certificate into Yubikey device - " + ex.Message);
            }
            finally
            {
                yubiTool.ClearPin();
            }
            return false;
        }

        /// <summary>
        /// Turns the collector's default value bytes into the string form that is typed into the
        /// management key box.
        /// </summary>
        internal static string DefaultMgmtKey()
        {
            return YubikeyTool.KeyConverter.ByteArrayToString(YubikeyTool.SampleKeyCollector.GetDefaultValue("01 02 ... 08 three times"));
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                txtFile.Text = dlgOpen.FileName;
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            X509Certificate2 certificate;
            try
            {
                // The constructor reads the file by path, so an empty path or an unreadable file
                // lands in the catch and the form stays open.
                certificate = new X509Certificate2(txtFile.Text);
            }
            catch (Exception ex)
            {
                LanneVex.Core.Logger.Log(ex, "Certificate file could not be read " + txtFile.Text);
                Utils.Warn("Please select a valid certificate file");
                return;
            }

            YubikeyTool.SlotType slot = radioDocument.Checked ? YubikeyTool.SlotType.DigitalSignature : YubikeyTool.SlotType.EVCodeSigning;
            // A disabled form cannot be closed, so it is enabled again first.
            Enabled = false;
            bool imported = Import(yubiTool, txtMgmtKey.Text, slot, certificate);
            Enabled = true;
            // On false the form stays open with the entered file, slot and key, so the import can
            // be retried.
            if (imported)
            {
                Close();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void useDefaultKeyMgr_CheckedChanged(object sender, EventArgs e)
        {
            // Unticking clears the box rather than restoring what was typed before.
            txtMgmtKey.Text = useDefaultKeyMgr.Checked ? DefaultMgmtKey() : "";
        }

        #region

        private IContainer components = null;

        private GroupBox groupBox2;
        private RadioButton radioEV;
        private RadioButton radioDocument;
        private Label lblFile;
        private TextBox txtFile;
        private Button btnBrowse;
        private OpenFileDialog dlgOpen;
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
            radioEV = new RadioButton();
            radioDocument = new RadioButton();
            lblFile = new Label();
            txtFile = new TextBox();
            btnBrowse = new Button();
            dlgOpen = new OpenFileDialog();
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
            groupBox2.Controls.Add(radioEV);
            groupBox2.Controls.Add(radioDocument);
            groupBox2.Controls.Add(lblFile);
            groupBox2.Controls.Add(txtFile);
            groupBox2.Controls.Add(btnBrowse);
            groupBox2.Location = new System.Drawing.Point(6, 12);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(502, 100);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            groupBox2.Text = "Certificate and Slot";
            // 
            // radioEV
            // 
            radioEV.AutoSize = true;
            radioEV.Checked = true;
            radioEV.Location = new System.Drawing.Point(12, 21);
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
            radioDocument.Location = new System.Drawing.Point(210, 21);
            radioDocument.Name = "radioDocument";
            radioDocument.Size = new System.Drawing.Size(170, 17);
            radioDocument.TabIndex = 1;
            radioDocument.Text = "Document Signing (slot 9c)";
            radioDocument.UseVisualStyleBackColor = true;
            // 
            // lblFile
            // 
            lblFile.AutoSize = true;
            lblFile.Location = new System.Drawing.Point(12, 60);
            lblFile.Name = "lblFile";
            lblFile.Size = new System.Drawing.Size(60, 13);
            lblFile.TabIndex = 2;
            lblFile.Text = "Certificate";
            // 
            // txtFile
            // 
            txtFile.Location = new System.Drawing.Point(141, 56);
            txtFile.Name = "txtFile";
            txtFile.Size = new System.Drawing.Size(264, 22);
            txtFile.TabIndex = 3;
            // 
            // btnBrowse
            // 
            btnBrowse.Location = new System.Drawing.Point(411, 55);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(75, 23);
            btnBrowse.TabIndex = 4;
            btnBrowse.Text = "Browse...";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += btnBrowse_Click;
            // 
            // dlgOpen
            // 
            dlgOpen.Filter = "Certificate Files (*.cer;*.crt;*.pem;*.der)|*.cer;*.crt;*.pem;*.der|All Files (*.*)|*.*";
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
            // ImportEvCodeSignCertYubiKeyForm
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
            Name = "ImportEvCodeSignCertYubiKeyForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Import Certificate - YubiKey";
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}

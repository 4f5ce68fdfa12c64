/*
 * Lets the user pick the EV code signing slot 9a or the document signing slot 9c and attests the
 * key pair there through KeyPairAttestationForm.Attest. On success the form closes and a
 * ViewAttCertsForm shows the attestation certificate and its issuer certificate. The one-argument
 * constructor only preselects the slot; without it the designer default, slot 9a, stays checked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    /// <summary>
    /// Attests the key pair in a YubiKey slot without ordering; the two attestation certificates
    /// are shown, and can be saved, in ViewAttCertsForm.
    /// </summary>
    public class AttestOnlyForm : Form
    {
        YubikeyTool.YubikeyToolImpl yubiTool = new YubikeyTool.YubikeyToolImpl();

        public AttestOnlyForm()
        {
            InitializeComponent();
        }

        /// <summary>Opened after key generation with "EVCS" or "DS" chosen already.</summary>
        public AttestOnlyForm(string certificateType) : this()
        {
            // Only the exact, case-sensitive value "DS" selects slot 9c; "EVCS" or any other value
            // leaves the designer default, slot 9a, checked.
            radioDocument.Checked = certificateType.Equals("DS");
        }

        private void btnAttest_Click(object sender, EventArgs e)
        {
            YubikeyTool.SlotType slot = radioDocument.Checked ? YubikeyTool.SlotType.DigitalSignature : YubikeyTool.SlotType.EVCodeSigning;
            string attestationCert;
            string attestationIssuerCert;
            // On false this handler returns early and the form stays open, so the user can try
            // again or pick the other slot.
            if (!KeyPairAttestationForm.Attest(yubiTool, slot, out attestationCert, out attestationIssuerCert))
            {
                return;
            }

            Close();
            ViewAttCertsForm viewAttCertsForm = new ViewAttCertsForm(attestationCert, attestationIssuerCert);
            viewAttCertsForm.ShowDialog();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region

        private IContainer components = null;

        private GroupBox groupBox2;
        private RadioButton radioEV;
        private RadioButton radioDocument;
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

        private void InitializeComponent()
        {
            groupBox2 = new GroupBox();
            radioEV = new RadioButton();
            radioDocument = new RadioButton();
            btnAttest = new Button();
            btnClose = new Button();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(radioEV);
            groupBox2.Controls.Add(radioDocument);
            groupBox2.Location = new System.Drawing.Point(6, 12);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(402, 71);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            groupBox2.Text = "Key Pair to Attest";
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
            radioDocument.Location = new System.Drawing.Point(12, 44);
            radioDocument.Name = "radioDocument";
            radioDocument.Size = new System.Drawing.Size(170, 17);
            radioDocument.TabIndex = 1;
            radioDocument.Text = "Document Signing (slot 9c)";
            radioDocument.UseVisualStyleBackColor = true;
            // 
            // btnAttest
            // 
            btnAttest.Location = new System.Drawing.Point(252, 89);
            btnAttest.Name = "btnAttest";
            btnAttest.Size = new System.Drawing.Size(75, 23);
            btnAttest.TabIndex = 1;
            btnAttest.Text = "Attest";
            btnAttest.UseVisualStyleBackColor = true;
            btnAttest.Click += btnAttest_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new System.Drawing.Point(333, 89);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 23);
            btnClose.TabIndex = 2;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // AttestOnlyForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(414, 120);
            Controls.Add(groupBox2);
            Controls.Add(btnAttest);
            Controls.Add(btnClose);
            Font = new System.Drawing.Font("Segoe UI", 8.25F);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AttestOnlyForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Key Pair Attestation - YubiKey";
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}

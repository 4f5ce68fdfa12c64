/*
 * Routes the user after key generation. Continue closes this form and opens either
 * KeyPairAttestationForm to order a certificate, or AttestOnlyForm to only attest, passing the
 * certificate type through unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    /// <summary>
    /// Shown after a key pair was generated on the YubiKey: either order a certificate for it
    /// (the attested request goes to the pending list) or only attest it.
    /// </summary>
    public class AttestationRouteForm : Form
    {
        /// <summary>"EVCS" for the EV code signing slot 9a, "DS" for the document signing slot 9c.</summary>
        private string certificateType;

        public AttestationRouteForm(string certificateType)
        {
            InitializeComponent();

            this.certificateType = certificateType;
            // Only "DS" is treated as the document signing slot; every other value, "EVCS"
            // included, shows the slot 9a text, which matches AttestOnlyForm, since it also checks
            // only for "DS".
            lblKeyPair.Text = certificateType.Equals("DS")
                ? "The document signing key pair is in Yubikey device slot 9c."
                : "The EV code signing key pair is in Yubikey device slot 9a.";
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            // Close is called before the next dialog opens; that dialog is shown modally, so this
            // handler returns only once it is dismissed.
            Close();
            // radioOrder starts checked in the designer, so pressing Continue without changing
            // anything goes to ordering.
            if (radioOrder.Checked)
            {
                KeyPairAttestationForm keyPairAttestationForm = new KeyPairAttestationForm(certificateType);
                keyPairAttestationForm.ShowDialog();
            }
            else
            {
                AttestOnlyForm attestOnlyForm = new AttestOnlyForm(certificateType);
                attestOnlyForm.ShowDialog();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region

        private IContainer components = null;

        private GroupBox groupBox1;
        private Label lblKeyPair;
        private RadioButton radioOrder;
        private RadioButton radioAttestOnly;
        private Button btnContinue;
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
            groupBox1 = new GroupBox();
            lblKeyPair = new Label();
            radioOrder = new RadioButton();
            radioAttestOnly = new RadioButton();
            btnContinue = new Button();
            btnClose = new Button();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(lblKeyPair);
            groupBox1.Controls.Add(radioOrder);
            groupBox1.Controls.Add(radioAttestOnly);
            groupBox1.Location = new System.Drawing.Point(6, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(402, 100);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Next Step";
            // 
            // lblKeyPair
            // 
            lblKeyPair.AutoSize = true;
            lblKeyPair.Location = new System.Drawing.Point(12, 21);
            lblKeyPair.Name = "lblKeyPair";
            lblKeyPair.Size = new System.Drawing.Size(300, 13);
            lblKeyPair.TabIndex = 0;
            // 
            // radioOrder
            // 
            radioOrder.AutoSize = true;
            radioOrder.Checked = true;
            radioOrder.Location = new System.Drawing.Point(12, 44);
            radioOrder.Name = "radioOrder";
            radioOrder.Size = new System.Drawing.Size(290, 17);
            radioOrder.TabIndex = 1;
            radioOrder.TabStop = true;
            radioOrder.Text = "Order a DormeNix certificate for this key pair";
            radioOrder.UseVisualStyleBackColor = true;
            // 
            // radioAttestOnly
            // 
            radioAttestOnly.AutoSize = true;
            radioAttestOnly.Location = new System.Drawing.Point(12, 67);
            radioAttestOnly.Name = "radioAttestOnly";
            radioAttestOnly.Size = new System.Drawing.Size(290, 17);
            radioAttestOnly.TabIndex = 2;
            radioAttestOnly.Text = "Attest the key pair only";
            radioAttestOnly.UseVisualStyleBackColor = true;
            // 
            // btnContinue
            // 
            btnContinue.Location = new System.Drawing.Point(252, 118);
            btnContinue.Name = "btnContinue";
            btnContinue.Size = new System.Drawing.Size(75, 23);
            btnContinue.TabIndex = 1;
            btnContinue.Text = "Continue";
            btnContinue.UseVisualStyleBackColor = true;
            btnContinue.Click += btnContinue_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new System.Drawing.Point(333, 118);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 23);
            btnClose.TabIndex = 2;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // AttestationRouteForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(414, 150);
            Controls.Add(groupBox1);
            Controls.Add(btnContinue);
            Controls.Add(btnClose);
            Font = new System.Drawing.Font("Segoe UI", 8.25F);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AttestationRouteForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Key Pair Attestation - YubiKey";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Lets the user create a key pair on one plugged-in YubiKey token, for either document signing or
 * EV code signing, and then opens an attestation form. When the form loads, and again on Refresh,
 * the code counts the tokens and reads the supported key types and the default type. It fills the
 * combo box and supportedKeyTypes in the same loop, so their indexes match. The Generate button
 * checks, in order, the management key, the token count, the detected types and any manual choice.
 * It asks before overwriting a slot that already holds a key, then generates with the default or
 * the manual pick. A single YubikeyToolImpl instance is given the management key and asks for the
 * PIN through a prompt form, and ClearPin runs after every attempt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    /// <summary>
    /// Detection fills supportedKeyTypes and defaultKeyType, and the generate handler later reads
    /// both, so detection must run before generation means anything.
    /// </summary>
    public class GenEvKeyPairYubiKeyForm : Form
    {
        /// <summary>
        /// Holds the enum's default value until a detection succeeds. Generation cannot use that
        /// value, because it refuses while supportedKeyTypes is empty.
        /// </summary>
        private YubikeyTool.KeyType defaultKeyType;

        /// <summary>
        /// Exactly one token must be present, since both zero and several are refused with a
        /// message.
        /// </summary>
        internal static bool CheckDevice()
        {
            // Detection and generation both call this check, so each of them shows its own message
            // when no single token is present.
            int devices = YubikeyTool.YubikeyToolImpl.CheckDevice();
            if (devices == 0)
            {
                Utils.Inform("Yubikey device not found");
                return false;
            }
            if (devices > 1)
            {
                Utils.Inform("More than one device is plugged in");
                return false;
            }

            return true;
        }


        /// <summary>
        /// One instance serves the whole form, so the PIN provider set in the constructor and the
        /// ClearPin call after each attempt both act on the same object.
        /// </summary>
        YubikeyTool.YubikeyToolImpl yubiTool = new YubikeyTool.YubikeyToolImpl();
        /// <summary>
        /// Runs parallel to cboAlgorithm.Items: entry i is the key type for combo item i.
        /// </summary>
        private List<YubikeyTool.KeyType> supportedKeyTypes = new List<YubikeyTool.KeyType>();


        public GenEvKeyPairYubiKeyForm()
        {
            InitializeComponent();

            // Passes this form as the prompt's owner and forwards the retry count the tool
            // supplies, so the user sees how many PIN attempts remain.
            yubiTool.SetPinProvider(retriesRemaining => YubikeyPinForm.Prompt(this, retriesRemaining));
        }



        /// <summary>
        /// Detection runs once when the form first loads; after that only the Refresh button
        /// repeats it.
        /// </summary>
        private void GenEvKeyPairYubiKey_Load(object sender, EventArgs e)
        {
            DetectAlgorithmCapabilities();
        }

        /// <summary>
        /// Both collections are emptied first, so a failed or skipped detection never leaves items
        /// from an earlier token behind.
        /// </summary>
        private void DetectAlgorithmCapabilities()
        {
            cboAlgorithm.Items.Clear();
            supportedKeyTypes.Clear();

            // With no single token, the manual option is disabled and unchecked. Unchecking it
            // hides the empty combo and shows the status label again.
            if (!CheckDevice())
            {
                lblSelectedAlgorithm.Text = "Connect a token to detect supported algorithms";
                chkManualAlgorithm.Enabled = false;
                chkManualAlgorithm.Checked = false;
                LanneVex.Core.Logger.Log(null, $"Algorithm detection skipped no single token detected");
                return;
            }

            try
            {
                // Replaces the list object with the one returned, instead of filling the list that
                // was just cleared.
                supportedKeyTypes = yubiTool.GetSupportedKeyTypes();
                defaultKeyType = yubiTool.GetDefaultKeyType();

                // If the default type is not in the supported list, the first entry stays
                // selected.
                int defaultIndex = 0;
                for (int i = 0; i < supportedKeyTypes.Count; i++)
                {
                    cboAlgorithm.Items.Add(YubikeyTool.YubikeyToolImpl.GetKeyTypeDisplayName(supportedKeyTypes[i]));
                    // If the default type appears more than once, the last match wins. For
                    // example, with supported types [A, B, C] and default B, defaultIndex becomes
                    // 1.
                    if (supportedKeyTypes[i] == defaultKeyType)
                    {
                        defaultIndex = i;
                    }
                }

                // With no items, SelectedIndex stays at -1. The generate handler refuses an empty
                // supportedKeyTypes before it reads the index.
                if (cboAlgorithm.Items.Count > 0)
                {
                    cboAlgorithm.SelectedIndex = defaultIndex;
                }

                // The label always names the detected default, even when a manual choice would
                // override it. The label is hidden while manual selection is checked.
                lblSelectedAlgorithm.Text = YubikeyTool.YubikeyToolImpl.GetKeyTypeDisplayName(defaultKeyType) + " (default)";
                // The manual option is enabled only after detection succeeds, so a manual choice
                // always indexes a freshly filled list.
                chkManualAlgorithm.Enabled = true;
                LanneVex.Core.Logger.Log(null, $"Token supported algorithms {string.Join(",", supportedKeyTypes)} default {defaultKeyType.ToString()}");
            }
            catch (Exception ex)
            {
                LanneVex.Core.Logger.Log(ex, "Failed to detect token algorithm capabilities");
                // If GetSupportedKeyTypes succeeded and a later step threw, the list would
                // otherwise be non-empty, and generation would go ahead with an unverified
                // default.
                supportedKeyTypes.Clear();
                lblSelectedAlgorithm.Text = "Unable to detect token capabilities";
                chkManualAlgorithm.Enabled = false;
                chkManualAlgorithm.Checked = false;
            }
        }

        private void btnRefreshAlgorithm_Click(object sender, EventArgs e)
        {
            DetectAlgorithmCapabilities();
        }

        private void chkManualAlgorithm_CheckedChanged(object sender, EventArgs e)
        {
            // The combo and the default label take turns, so exactly one of them shows the
            // algorithm in use.
            cboAlgorithm.Visible = chkManualAlgorithm.Checked;
            lblSelectedAlgorithm.Visible = !chkManualAlgorithm.Checked;
        }


        private void btnGenKeyPair_Click(object sender, EventArgs e)
        {
            // Stays DigitalSignature only when the Document Signing radio button is checked.
            YubikeyTool.SlotType slot = YubikeyTool.SlotType.DigitalSignature;
            // The detected default is used unless the user picks an algorithm manually below.
            YubikeyTool.KeyType kType = defaultKeyType;
            
            Wait(true);
            try
            {
                // Each early return calls Wait(false) itself, because a return skips the
                // Wait(false) after the try block.
                if (string.IsNullOrEmpty(txtMgmtKey.Text))
                {
                    Utils.Warn("Please Input Management Key");
                    Wait(false);
                    return;
                }

                try {
                    // Any exception from parsing the key is shown as an invalid key, and its
                    // message is not shown.
                    yubiTool.SetMgrKey(txtMgmtKey.Text);
                } catch (Exception) {
                    Utils.Warn("Management Key Invalid");
                    Wait(false);
                    return;
                }

                // The token is checked again because it may have been unplugged or swapped since
                // algorithm detection ran.
                if (!CheckDevice())
                {
                    Wait(false);
                    return;
                }

                // Any purpose other than document signing, including the EV option checked at
                // startup, uses the EV code signing slot.
                if (!radioDocument.Checked)
                {
                    slot = YubikeyTool.SlotType.EVCodeSigning;
                }

                // The list is empty when detection found no single token or failed, so no key type
                // can be trusted for generation.
                if (supportedKeyTypes.Count == 0)
                {
                    Utils.Warn("No supported algorithm detected on this token");
                    Wait(false);
                    return;
                }

                // This can be true only after a successful detection, because every failed or
                // skipped detection unchecks the box.
                if (chkManualAlgorithm.Checked)
                {
                    if (cboAlgorithm.SelectedIndex < 0)
                    {
                        Utils.Warn("Please select an algorithm");
                        Wait(false);
                        return;
                    }

                    // The combo items and supportedKeyTypes are filled in the same loop and
                    // cleared together, so an item's index always points at its key type here.
                    kType = supportedKeyTypes[cboAlgorithm.SelectedIndex];
                }

                // The log line is written before the overwrite prompt, so a request the user later
                // declines still appears in the log.
                LanneVex.Core.Logger.Log(null, $"Generate key pair requested slot {slot.ToString()} keyType {kType.ToString()} manual {chkManualAlgorithm.Checked.ToString()}");
                // The prompts below name slot 9c for document signing and 9a for EV code signing.
                // Keep them in step with the slot chosen above.
                if (yubiTool.CheckKeyExist(slot))
                {
                    // The same radio check picks the slot above, so each prompt names the slot
                    // that will be overwritten.
                    if (radioDocument.Checked == true)
                    {
                        DialogResult d = MessageBox.Show("Key pair already present in Yubikey device slot 9c - Do you want to overwrite?",
                                     "Yubikey Key Pair Generation",
                                     MessageBoxButtons.YesNo);
                        if (d == DialogResult.No)
                        {
                            Wait(false);
                            return;
                        }
                    }
                    else
                    {
                        DialogResult d = MessageBox.Show("Key pair already present in Yubikey device slot 9a - Do you want to overwrite?",
                                     "Yubikey Key Pair Generation",
                                     MessageBoxButtons.YesNo);
                        if (d == DialogResult.No)
                        {
                            Wait(false);
                            return;
                        }
                    }
                }

                // A false result leads to the failure branch below, and exceptions go to the catch
                // blocks.
                bool ok = yubiTool.GenerateKeypair(slot, kType);

                if (ok)
                {
                    LanneVex.Core.Logger.Log(null, $"Key pair generated successfully slot {slot.ToString()} keyType {kType.ToString()}");
                    Utils.Inform("Key pair generated successfully inside YubiKey device");
                    Wait(false);
                    // This form closes before the modal attestation dialog opens, and the handler
                    // does not return until that dialog is closed.
                    Close();
                    // The attestation form receives "DS" for document signing and "EVCS" for EV
                    // code signing.
                    string ev_doc = null;
                    if (radioDocument.Checked)
                    {
                        ev_doc = "DS";
                    }
                    else
                    {
                        ev_doc = "EVCS";
                    }

                    AttestationRouteForm attestationRoute = new AttestationRouteForm(ev_doc);
                    attestationRoute.ShowDialog();
                }
                else
                {
                    LanneVex.Core.Logger.Log(null, $"Key pair generation failed slot {slot.ToString()} keyType {kType.ToString()}");
                    Wait(false);
                    Utils.Inform("Failed to generate key pair");
                }
            }
            catch (OperationCanceledException oce)
            {
                // Only a missing PIN reaches this catch. Any other exception falls to the general
                // catch, which shows the exception message.
                LanneVex.Core.Logger.Log(oce, $"Key pair generation cancelled slot {slot.ToString()} keyType {kType.ToString()}");
                Utils.Inform("YubiKey PIN was not provided - key pair was not generated");
            }
            catch (Exception ex)
            {
                LanneVex.Core.Logger.Log(ex, $"Key pair generation error slot {slot.ToString()} keyType {kType.ToString()}");
                Utils.Warn("Unable to generate key pair inside Yubikey device - " + ex.Message);
            }
            finally
            {
                // This runs on every exit from the try, including the early returns, so the PIN is
                // cleared whether generation succeeded, failed, was cancelled or was refused.
                yubiTool.ClearPin();
            }

            // Re-enables the form after either catch block, since neither one calls Wait(false)
            // itself.
            Wait(false);

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Wait(bool wait)
        {
            // Disabling the form and pumping messages lets the disabled state and cursor show
            // before the blocking token call.
            this.Enabled = !wait;
            // Keeps this form on top while DoEvents processes pending messages.
            this.BringToFront();
            Application.DoEvents();
            Cursor.Current = wait ? System.Windows.Forms.Cursors.WaitCursor : System.Windows.Forms.Cursors.Default;
        }

        private void useDefaultKeyMgr_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking empties the field, which also discards a key the user typed.
            if (useDefaultKeyMgr.Checked)
            {
                // The bytes are turned into text and put in the field, so the default key goes
                // through the same SetMgrKey parsing as a key the user types.
                byte[] defaultKey = YubikeyTool.SampleKeyCollector.GetDefaultValue("01 02 ... 08 three times");
                this.txtMgmtKey.Text = YubikeyTool.KeyConverter.ByteArrayToString(defaultKey);
            }
            else
                this.txtMgmtKey.Text = "";
        }

        #region

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private GroupBox groupBox1;
        private Label mngtKey;
        private TextBox txtMgmtKey;
        private Button btnGenKeyPair;
        private Button btnClose;
        private GroupBox groupBox2;
        private RadioButton radioEV;
        /// <summary>
        /// Only this button's state is read. The slot, the overwrite prompt and the attestation
        /// code all follow from whether it is checked.
        /// </summary>
        private RadioButton radioDocument;
        private CheckBox useDefaultKeyMgr;
        private GroupBox groupBox3;
        private Label lblAlgorithm;
        private Label lblSelectedAlgorithm;
        private Button btnRefreshAlgorithm;
        private CheckBox chkManualAlgorithm;
        /// <summary>
        /// DropDownList lets the user pick only from detected types. The combo starts hidden until
        /// manual selection is checked.
        /// </summary>
        private ComboBox cboAlgorithm;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form disposal also disposes the child controls added to Controls.
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GenEvKeyPairYubiKeyForm));
            groupBox1 = new GroupBox();
            useDefaultKeyMgr = new CheckBox();
            mngtKey = new Label();
            txtMgmtKey = new TextBox();
            btnGenKeyPair = new Button();
            btnClose = new Button();
            groupBox2 = new GroupBox();
            radioDocument = new RadioButton();
            radioEV = new RadioButton();
            groupBox3 = new GroupBox();
            lblAlgorithm = new Label();
            lblSelectedAlgorithm = new Label();
            btnRefreshAlgorithm = new Button();
            chkManualAlgorithm = new CheckBox();
            cboAlgorithm = new ComboBox();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(useDefaultKeyMgr);
            groupBox1.Controls.Add(mngtKey);
            groupBox1.Controls.Add(txtMgmtKey);
            groupBox1.Location = new System.Drawing.Point(6, 186);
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
            // btnGenKeyPair
            // 
            btnGenKeyPair.Location = new System.Drawing.Point(329, 257);
            btnGenKeyPair.Name = "btnGenKeyPair";
            btnGenKeyPair.Size = new System.Drawing.Size(105, 23);
            btnGenKeyPair.TabIndex = 4;
            btnGenKeyPair.Text = "Generate Key Pair";
            btnGenKeyPair.UseVisualStyleBackColor = true;
            btnGenKeyPair.Click += btnGenKeyPair_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new System.Drawing.Point(434, 257);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 23);
            btnClose.TabIndex = 3;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(radioDocument);
            groupBox2.Controls.Add(radioEV);
            groupBox2.Location = new System.Drawing.Point(6, 12);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(502, 71);
            groupBox2.TabIndex = 5;
            groupBox2.TabStop = false;
            groupBox2.Text = "Key Pair Purpose";
            // 
            // radioDocument
            // 
            radioDocument.AutoSize = true;
            radioDocument.Location = new System.Drawing.Point(12, 44);
            radioDocument.Name = "radioDocument";
            radioDocument.Size = new System.Drawing.Size(121, 17);
            radioDocument.TabIndex = 1;
            radioDocument.Text = "Document Signing";
            radioDocument.UseVisualStyleBackColor = true;
            // 
            // radioEV
            // 
            radioEV.AutoSize = true;
            radioEV.Checked = true;
            radioEV.Location = new System.Drawing.Point(12, 21);
            radioEV.Name = "radioEV";
            radioEV.Size = new System.Drawing.Size(111, 17);
            radioEV.TabIndex = 0;
            radioEV.TabStop = true;
            radioEV.Text = "EV Code Signing";
            radioEV.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(lblAlgorithm);
            groupBox3.Controls.Add(lblSelectedAlgorithm);
            groupBox3.Controls.Add(btnRefreshAlgorithm);
            groupBox3.Controls.Add(chkManualAlgorithm);
            groupBox3.Controls.Add(cboAlgorithm);
            groupBox3.Location = new System.Drawing.Point(6, 90);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(502, 90);
            groupBox3.TabIndex = 6;
            groupBox3.TabStop = false;
            groupBox3.Text = "Key Algorithm";
            // 
            // lblAlgorithm
            // 
            lblAlgorithm.AutoSize = true;
            lblAlgorithm.Location = new System.Drawing.Point(12, 25);
            lblAlgorithm.Name = "lblAlgorithm";
            lblAlgorithm.Size = new System.Drawing.Size(58, 13);
            lblAlgorithm.TabIndex = 0;
            lblAlgorithm.Text = "Algorithm:";
            // 
            // lblSelectedAlgorithm
            // 
            lblSelectedAlgorithm.AutoSize = true;
            lblSelectedAlgorithm.Location = new System.Drawing.Point(90, 25);
            lblSelectedAlgorithm.Name = "lblSelectedAlgorithm";
            lblSelectedAlgorithm.Size = new System.Drawing.Size(93, 13);
            lblSelectedAlgorithm.TabIndex = 1;
            lblSelectedAlgorithm.Text = "Detecting token...";
            // 
            // btnRefreshAlgorithm
            // 
            btnRefreshAlgorithm.Location = new System.Drawing.Point(410, 19);
            btnRefreshAlgorithm.Name = "btnRefreshAlgorithm";
            btnRefreshAlgorithm.Size = new System.Drawing.Size(75, 23);
            btnRefreshAlgorithm.TabIndex = 2;
            btnRefreshAlgorithm.Text = "Refresh";
            btnRefreshAlgorithm.UseVisualStyleBackColor = true;
            btnRefreshAlgorithm.Click += btnRefreshAlgorithm_Click;
            // 
            // chkManualAlgorithm
            // 
            chkManualAlgorithm.AutoSize = true;
            chkManualAlgorithm.Location = new System.Drawing.Point(12, 55);
            chkManualAlgorithm.Name = "chkManualAlgorithm";
            chkManualAlgorithm.Size = new System.Drawing.Size(146, 17);
            chkManualAlgorithm.TabIndex = 3;
            chkManualAlgorithm.Text = "Select algorithm manually";
            chkManualAlgorithm.UseVisualStyleBackColor = true;
            chkManualAlgorithm.CheckedChanged += chkManualAlgorithm_CheckedChanged;
            // 
            // cboAlgorithm
            // 
            cboAlgorithm.DropDownStyle = ComboBoxStyle.DropDownList;
            cboAlgorithm.FormattingEnabled = true;
            cboAlgorithm.Location = new System.Drawing.Point(220, 53);
            cboAlgorithm.Name = "cboAlgorithm";
            cboAlgorithm.Size = new System.Drawing.Size(184, 21);
            cboAlgorithm.TabIndex = 4;
            cboAlgorithm.Visible = false;
            // 
            // GenEvKeyPairYubiKeyForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(514, 300);
            Controls.Add(groupBox3);
            Controls.Add(groupBox2);
            Controls.Add(btnGenKeyPair);
            Controls.Add(btnClose);
            Controls.Add(groupBox1);
            Font = new System.Drawing.Font("Segoe UI", 8.25F);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GenEvKeyPairYubiKeyForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Generate Key Pair - YubiKey";
            Load += GenEvKeyPairYubiKey_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}

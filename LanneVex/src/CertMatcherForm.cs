/*
 * Compares a certificate with either a CSR or a private key by checking that their RSA modulus and
 * exponent bytes are equal. The mode is fixed at construction by whether the invoking menu item's
 * text contains "CSR", and it drives the labels, file filters, validation and match logic. The
 * constructor may pre-fill the certificate box; the Shown handler then wipes every text box,
 * including the designer placeholder text, and restores that certificate. Match is enabled only
 * while both boxes hold non-whitespace text. A private-key match can hand both texts to
 * CertMergeForm.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace LanneVex
{
    public partial class CertMatcherForm : Form
    {
        /// <summary>
        /// Copied from the invoking menu item's text; read by isCsr and by the window title.
        /// </summary>
        string _title;
        /// <summary>
        /// Set when a certificate was passed in, so the Shown handler keeps txCert's text through
        /// the clear.
        /// </summary>
        bool _fromCert;
        bool isCsr
        {
            // Case-sensitive substring test: "Match CSR" selects CSR mode, while any text without
            // "CSR" selects private-key mode.
            get { return _title.Contains("CSR"); }
        }

        public CertMatcherForm(ToolStripMenuItem sender, System.Security.Cryptography.X509Certificates.X509Certificate2 source = null)
        {
            
            InitializeComponent();
            // sender must not be null, because its Text is read here.
            _title = sender.Text;
            if (source != null)
            {
                // Setting Text raises content_TextChanged, which is wired in InitializeComponent
                // above.
                txCert.Text = CertConverter.ToPEM(source);
                _fromCert = true;
            }
        }

        /// <summary>
        /// Clears every TextBox at any nesting depth below parent. The status text and focus are
        /// applied at every recursive level, and the outermost call applies them last.
        /// </summary>
        void ClearAndFocus(Control parent, TextBox finalFocus)
        {
            foreach (Control ctl in parent.Controls)
            {
                if (ctl.HasChildren)
                {
                    ClearAndFocus(ctl, finalFocus);
                }
                if (ctl is TextBox)
                {
                    (ctl as TextBox).Clear();
                }
            }

            lblInfo.Text = "Paste the content you want to match or load it from file.";

            if (finalFocus != null)
            {
                finalFocus.Focus();
            }
        }

        bool IsValidKeyPair(string fileNameOrString)
        {
            // A key pair whose computed key size is 0 counts as invalid; any nonzero size counts
            // as valid.
            return CSR.GetKeySize(CSR.LoadKeyPairFromFileOrString(fileNameOrString)).Equals(0) ? false : true;
        }

        private void CertMatcherForm_Shown(object sender, EventArgs e)
        {
            this.Text = string.Format("{0} - Match {1}", "DormeNix Manager", _title);

            lblPayload.Text = isCsr ? "Certificate Signing Request" : "Private Key";
            btnLoadPayload.Text = isCsr ? "Load CSR" : "Load Private Key";
            // ClearAndFocus also empties txCert, so a pre-filled certificate is saved here and
            // written back afterwards, with focus moving to the payload box.
            var cert = string.Empty;
            if (_fromCert)
            {
                cert = txCert.Text;
            }
            ClearAndFocus(this, txCert);
            if (_fromCert)
            {
                txCert.Text = cert;
                txPayload.Focus();
            }
        }

        private void content_TextChanged(object sender, EventArgs e)
        {
            // Trimming means whitespace-only content leaves Match disabled; for example, a
            // certificate plus "   " in the payload box gives pLength 0.
            var cLength = txCert.Text.Trim().Length;
            var pLength = txPayload.Text.Trim().Length;
            btnMatch.Enabled = (!cLength.Equals(0) && !pLength.Equals(0));
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // dlgOpen is shared with btnLoadPayload_Click, so the filter and title are reset on
            // each use.
            dlgOpen.Filter = "Certificate Files (*.cer, *.crt, *.txt)|*.cer;*.crt;*.txt";
            dlgOpen.Title = "Select Certificate File";
            if (dlgOpen.ShowDialog().Equals(DialogResult.OK))
            {
                string cert = System.IO.File.ReadAllText(dlgOpen.FileName);
                // Only the PEM header text is checked; on failure, assigning null empties the box
                // and discards its previous content.
                if (!cert.Contains("BEGIN CERTIFICATE"))
                {
                    cert = null;
                    Utils.Warn("The specified Certificate is invalid!");
                }
                txCert.Text = cert;
            }
        }

        private void btnLoadPayload_Click(object sender, EventArgs e)
        {
            // CSR mode reapplies the designer's CSR filter because the certificate button may have
            // replaced it.
            if (isCsr)
            {
                dlgOpen.Filter = "CSR Files (*.txt, *.csr, *.req)|*.txt;*.csr;*.req";
                dlgOpen.Title = "Select CSR File";
            }
            else
            {
                dlgOpen.Filter = "Private Key Files (*.key, *.txt)|*.key;*.txt";
                dlgOpen.Title = "Select Private Key File";
            }
            if (dlgOpen.ShowDialog().Equals(DialogResult.OK))
            {
                string value = System.IO.File.ReadAllText(dlgOpen.FileName);
                string msg = string.Empty;

                // A null value clears the payload box after the warning is shown.
                if (isCsr && !CSR.IsValidCSR(value))
                {
                    msg = "The specified CSR is invalid!";
                    value = null;
                }
                else if (!isCsr && !IsValidKeyPair(value))
                {
                    msg = "The specified Private Key appears to be corrupt!";
                    value = null;
                }
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    Utils.Warn(msg);
                }

                txPayload.Text = value;
            }
        }

        private void btnMatch_Click(object sender, EventArgs e)
        {

            try
            {
                // The box text is passed as ASCII bytes; if parsing throws, the catch below treats
                // it as an invalid certificate and clears txCert.
                X509Certificate2 cert = new X509Certificate2(System.Text.Encoding.ASCII.GetBytes(txCert.Text));

                if (cert == null || cert.PublicKey == null)
                {
                    // These marker messages are matched by substring in the catch block to choose
                    // the warning and which box to clear.
                    throw new Exception("INVALID-CERT");
                }

                bool modMatch = false;
                bool expMatch = false;

                if (isCsr)
                {
                    if (!CSR.IsValidCSR(txPayload.Text))
                    {
                        throw new Exception("INVALID-CSR");
                    }
                    // Parse CSR and public key, match modulus and exponent
                    var csrParams = CertMatcher.ToRSAParameters(txPayload.Text);
                    var certParams = CertMatcher.ToRSAParameters(cert);

                    // Equality is byte-for-byte, and a null on either side counts as a mismatch;
                    // both modulus and exponent must match.
                    modMatch = csrParams.Modulus != null && certParams.Modulus != null && csrParams.Modulus.SequenceEqual(certParams.Modulus);
                    expMatch = csrParams.Exponent != null && certParams.Exponent != null && csrParams.Exponent.SequenceEqual(certParams.Exponent);

                }

                else
                {
                    if (!IsValidKeyPair(txPayload.Text))
                    {
                        throw new Exception("INVALID-PK");
                    }
                    // Parse Key PEM file and public key, match modulus and exponent
                    var keyParams = CertMatcher.ToRSAParameters(CSR.LoadKeyPairFromFileOrString(txPayload.Text));
                    var certParams = CertMatcher.ToRSAParameters(cert);

                    modMatch = keyParams.Modulus != null && certParams.Modulus != null && keyParams.Modulus.SequenceEqual(certParams.Modulus);
                    expMatch = keyParams.Exponent != null && certParams.Exponent != null && keyParams.Exponent.SequenceEqual(certParams.Exponent);
                }

                var itemName = isCsr ? "CSR" : "Private Key";

                if (modMatch && expMatch)
                {
                    string info = string.Format("The Certificate and {0} match!", itemName);
                    if (!isCsr)
                    {
                        info += string.Format("{0}Do you want to merge them into a single certificate?", Environment.NewLine);
                        if (Utils.Confirm(info).Equals(DialogResult.Yes))
                        {

                            // This form is closed before the merge dialog is shown modally; the
                            // merge form is disposed when the using block ends.
                            using (var form = new CertMergeForm(txCert.Text, txPayload.Text))
                            {
                                Close();
                                form.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        Utils.Inform(info);
                    }
                }
                else
                {
                    Utils.Warn(string.Format("The Certificate and {0} do not match!", itemName));
                }
            }
            catch (Exception ex)
            {
                // Any exception without a marker, including failures inside ToRSAParameters for a
                // bad CSR or key, is reported as an invalid certificate and clears txCert.
                string emsg = string.Empty;
                if (ex.Message.Contains("INVALID-CSR"))
                {
                    emsg = "The specified CSR is invalid!";
                    txPayload.Clear(); // Clear box in case of failure
                }
                else if (ex.Message.Contains("INVALID-PK"))
                {
                    emsg = "The specified Private Key appears to be corrupt!";
                    txPayload.Clear(); // Clear box in case of failure
                }
                else
                {
                    emsg = "The specified Certificate is invalid!";
                    txCert.Clear(); // Clear box in case of failure
                }

                Utils.Warn(emsg);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

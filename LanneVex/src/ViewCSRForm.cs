/*
 * Shows the parsed fields of a certificate signing request. Text pasted into txCSR or read from a
 * file is checked with CSR.IsValidCSR, decoded by CSR.DecodeCSR and copied into the read-only
 * boxes. The parameterless constructor gives an editable view, while the string constructor
 * decodes one given request at once and keeps it read-only. Every handler shares decoded, which
 * holds the last successful decode. It is set to null, with ClearAndFocus emptying the boxes,
 * whenever the input is blank or fails to decode.
 */
using System;
using System.Windows.Forms;

namespace LanneVex
{
    public partial class ViewCSRForm : Form
    {
        private DecodedCSR decoded;

        public ViewCSRForm()
        {
            InitializeComponent();
            btnDecode.Visible = btnLoad.Visible = true;
            btnClip.Visible = false;
        }
        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before they are
        /// reconfigured for read-only viewing.
        /// </summary>
        public ViewCSRForm(string inputCSR) : this()
        {
            // Clearing txCSR removes its placeholder text. That raises txCSR_TextChanged with
            // empty text, which disables Decode and hides Clipboard before the lines below set the
            // buttons again.
            ClearAndFocus(this, txCSR);
            btnDecode.Visible = btnLoad.Visible = false;
            btnClip.Visible = true;
            // Clipboard and Thumbprints move into the left slots of the hidden Load and Decode
            // buttons, so the button row has no gap.
            btnClip.Left = btnLoad.Left;
            btnThumbprints.Left = btnDecode.Left;
            if (CSR.IsValidCSR(inputCSR))
            {
                txCSR.Text = inputCSR;
                txCSR.ReadOnly = true;
                btnDecode_Click(null, null);
            }
            else
            {
                Utils.Warn(string.Format("Selected CSR cannot be opened!\r\nIt was generated with an older version of {0}.", "DormeNix Manager"));
                this.DialogResult = DialogResult.Abort;
                this.Close();
                return;
            }
        }

        /// <summary>
        /// Walks the control tree depth-first and empties every TextBox under parent, including
        /// txCSR and the detail boxes. The status text, the Thumbprints button and the focus are
        /// reset at the end of each recursion level, so the outermost call applies them last.
        /// </summary>
        private void ClearAndFocus(Control parent, TextBox finalFocus)
        {
            foreach (Control c in parent.Controls)
            {
                if (c.HasChildren)
                {
                    ClearAndFocus(c, finalFocus);
                }
                if (c is TextBox)
                {
                    (c as TextBox).Clear();
                }
            }
            lblInfo.Text = "Paste CSR content or load from file.";
            btnThumbprints.Visible = false;
            if (finalFocus != null)
            {
                finalFocus.Focus();
            }
        }

        private void ViewCSRForm_Shown(object sender, EventArgs e)
        {
            this.Text = string.Format("{0} - View Certificate Request", "DormeNix Manager");
            // In read-only mode, a successful decode in the constructor has already set decoded,
            // so the loaded text is kept. Otherwise the placeholder is cleared and the cursor is
            // put in txCSR.
            if (decoded == null)
            {
                ClearAndFocus(this, txCSR);
            }
        }

        #region Events

        #region Main

        private void txCSR_TextChanged(object sender, EventArgs e)
        {
            // Blank input drops the previous decode and hides the clipboard and thumbprint buttons
            // so they are not used with stale fields. Decode stays disabled until text is entered.
            if (string.IsNullOrWhiteSpace(txCSR.Text))
            {
                btnClip.Visible = btnThumbprints.Visible = btnDecode.Enabled = false;
                decoded = null;
                ClearAndFocus(this, txCSR);
                return;
            }
            btnDecode.Enabled = true;
        }

        private void txCSR_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                txCSR.SelectAll();
            }
        }

        #endregion

        #region Buttons

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // Resetting FileName keeps the previous choice out of the dialog. On OK, the file text
            // replaces txCSR and is decoded at once.
            dlgOpen.FileName = string.Empty;
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                txCSR.Text = System.IO.File.ReadAllText(dlgOpen.FileName);
                btnDecode_Click(sender, e);
            }
        }

        private void btnDecode_Click(object sender, EventArgs e)
        {
            if (CSR.IsValidCSR(txCSR.Text))
            {
                decoded = CSR.DecodeCSR(txCSR.Text);
                // A key size above zero counts as a successful decode. For example, KeySize 2048
                // fills the boxes and shows "2048", while 0 clears the form and warns.
                if (decoded.KeySize > 0)
                {
                    txCommonName.Text = decoded.CommonName;
                    txSubject.Text = decoded.SAN;
                    txOrg.Text = decoded.Organization;
                    txDept.Text = decoded.Department;
                    txEmail.Text = decoded.Email;
                    txCity.Text = decoded.City;
                    txState.Text = decoded.State;
                    txCountry.Text = decoded.Country;
                    txKeySize.Text = string.Format("{0}", decoded.KeySize);
                    txChallengePhrase.Text = decoded.ChallengePassword;
                    lblInfo.Text = "CSR decoding operation finished.";
                    btnClip.Visible = btnThumbprints.Visible = true;
                    if (!string.IsNullOrEmpty(decoded.ChallengePassword))
                    {
                        Utils.Warn("Including a challenge phrase in the CSR is not a secure practice!\r\nPlease generate a new CSR that does not contain a challenge phrase.");
                    }
                }
                else
                {
                    decoded = null;
                    ClearAndFocus(this, txCSR);
                    Utils.Warn("Failed to decode selected CSR!");
                }
            }
            else
            {
                btnClip.Visible = btnThumbprints.Visible = false;
                decoded = null;
                ClearAndFocus(this, txCSR);
                Utils.Warn("Please select a valid CSR file to decode!");
            }
        }

        private void btnClip_Click(object sender, EventArgs e)
        {
            cmClipboard.Show(Cursor.Position);
        }

        #endregion

        #region Content Menu

        private void tsContent_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(txCSR.Text);
            Utils.Inform("Content was copied to clipboard.");
        }

        private void tsInfo_Click(object sender, EventArgs e)
        {
            // Joins the SAN lines on one line, so a.example and b.example on separate lines become
            // "a.example, b.example".
            var san = txSubject.Text.Replace("\r\n", ", ").Trim();
            // Each entry is a label, a newline, the value and a blank line, so an empty value
            // leaves three CRLF pairs in a row. With Environment.NewLine being CRLF on Windows,
            // the Replace turns those into a "-" line; for example, an empty Department gives
            // "Department:" followed by "-". The thumbprints come from decoded, not from the
            // boxes.
            Clipboard.SetText(string.Format("Common Name:{0}{1}{0}{0}SAN:{0}{2}{0}{0}Organization:{0}{3}{0}{0}Department:{0}{4}{0}{0}E-mail:{0}{5}{0}{0}City:{0}{6}{0}{0}State:{0}{7}{0}{0}Country:{0}{8}{0}{0}Key Size:{0}{9}{0}{0}Challenge Phrase:{0}{10}{0}{0}MD5 Thumbprint:{0}{11}{0}{0}SHA-1 Thumbprint:{0}{12}{0}{0}", Environment.NewLine, txCommonName.Text, san, txOrg.Text, txDept.Text, txEmail.Text, txCity.Text, txState.Text, txCountry.Text, txKeySize.Text, txChallengePhrase.Text, decoded.MD5Thumbprint, decoded.SHA1Thumbprint).Replace("\r\n\r\n\r\n", $"\r\n-\r\n\r\n"));
            Utils.Inform("Information was copied to clipboard.");
        }

        private void btnThumbprints_Click(object sender, EventArgs e)
        {
            Utils.Inform(string.Format("MD5 Thumbprint:\r\n\t{0}\r\n\r\nSHA-1 Thumbprint:\r\n\t{1}", decoded.MD5Thumbprint, decoded.SHA1Thumbprint));
        }

        #endregion

        #region Built-Ins

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #endregion
    }
}

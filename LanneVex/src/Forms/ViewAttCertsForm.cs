/*
 * Shows two certificate strings in two multiline text boxes, and lets the user close the form or
 * write both strings to files in a chosen folder. The constructor only stores the strings, and the
 * Load handler copies them into the boxes. Save writes the stored strings rather than the box
 * contents, so any edits typed into the boxes are not saved.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    public partial class ViewAttCertsForm : Form
    {

        /// <summary>
        /// Kept from the constructor until Load, and read again by Save.
        /// </summary>
        string attestationCert;
        string attestationIssuerCert;
        public ViewAttCertsForm(string attestationCert, string attestationIssuerCert)
        {
            InitializeComponent();

            this.attestationCert = attestationCert;
            this.attestationIssuerCert = attestationIssuerCert;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ViewAttCertsForm_Load(object sender, EventArgs e)
        {
            attCertText.Text = attestationCert;
            attCertIssuerText.Text = attestationIssuerCert;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Any failure, even after the first file is written, is shown as a warning, and the
            // form stays open.
            try
            {
                using (var folderBrowserDialog = new FolderBrowserDialog())
                {
                    // If the dialog is cancelled or the path is blank, nothing is written, no
                    // message appears and the form stays open.
                    if (folderBrowserDialog.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
                    {
                        string folderPath = folderBrowserDialog.SelectedPath;
                        // The file names are fixed, so saving twice to the same folder overwrites
                        // the earlier files.
                        File.WriteAllText(Path.Combine(folderPath, "AttestationCert.crt"), attestationCert);
                        File.WriteAllText(Path.Combine(folderPath, "AttestationIssuerCert.crt"), attestationIssuerCert);
                        Utils.Inform("Files Saved successfully.");
                        // The form closes only after both writes and the message have completed.
                        Close();
                    }
                }

            }
            catch (Exception ex)
            {
                Utils.Warn(string.Format("Failed to save the files!{0}{1}", Environment.NewLine, ex.Message));
            }

        }
    }
}

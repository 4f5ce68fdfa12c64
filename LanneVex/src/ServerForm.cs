/*
 * Dialog that fetches the certificates a server presents at an https address, lists each by its
 * simple name, shows one on double-click and exports the selected one to a .cer file. The
 * certificates field holds the latest query's results, and list positions index straight into it,
 * so the rows must be added from that list in the same order. Selection drives whether the save
 * button is enabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace LanneVex {
    public partial class ServerForm : Form {
        /// <summary>
        /// Null until a query returns a list; row i of lvCert stands for certificates[i].
        /// </summary>
        private List<X509Certificate2> certificates;

        public ServerForm() {
            InitializeComponent();
        }

        private void ServerForm_Shown(object sender, EventArgs e) {
            // Sets the caption at first display, replacing the designer's title.
            Text = string.Format("{0} - Server Certificates", "SSL.com Manager");
            // Nothing is selected yet, so export stays disabled until a single row is chosen.
            btnSave.Enabled = false;
            txURL.Focus();
        }

        private void txURL_KeyDown(object sender, KeyEventArgs e) {
            // Pressing Enter in the address box runs the same query as the button.
            if (e.KeyCode == Keys.Return) {
                btnGet_Click(sender, e);
            }
        }

        private void lvCert_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e) {
            // Cancels every column resize by restoring the current width, keeping the single
            // column at its designed size.
            e.NewWidth = lvCert.Columns[e.ColumnIndex].Width;
            e.Cancel = true;
        }

        private void lvCert_SelectedIndexChanged(object sender, EventArgs e) {
            // Export is allowed only while exactly one row is selected.
            btnSave.Enabled = lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1;
        }

        private void lvCert_DoubleClick(object sender, EventArgs e) {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1 && certificates != null) {
                // The row index works as a list index because rows were added from certificates in
                // order.
                X509Certificate2 cert = certificates[lvCert.SelectedItems[0].Index];
                if (cert != null) {
                    X509Certificate2UI.DisplayCertificate(cert);
                }
            }
        }

        private void btnGet_Click(object sender, EventArgs e) {
            try {
                // Old rows are cleared before the new query, so a failed query leaves the list
                // empty.
                lvCert.Items.Clear();
                string url;
                if (HTMLParser.BuildUrl(lblProtocol.Text, txURL.Text.Trim(), out url, false)) {
                    // Lets the form repaint the cleared list before the fetch below runs on the UI
                    // thread.
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    certificates = Server.GetServerCertificates(url);
                    // A null result is reported as a failure and ends the query.
                    if (certificates == null) {
                        Utils.Warn("Failed to get server certificate information!");
                        return;
                    }
                    foreach (X509Certificate2 cert in certificates) {
                        ListViewItem item = new ListViewItem(cert.GetNameInfo(X509NameType.SimpleName, false));
                        item.ToolTipText = "Double-click to display certificate information";
                        lvCert.Items.Add(item);
                    }
                    Application.DoEvents();
                    Cursor.Current = Cursors.Default;
                } else {
                    Utils.Warn("Please enter a valid server address!");
                }
            } catch {
                // Any exception while building, fetching or listing is reported as a connectivity
                // problem.
                Utils.Warn("Please make sure that your internet connection is active!");
            }
        }

        private void btnSave_Click(object sender, EventArgs e) {
            // Starts as Cancel so nothing is exported unless a single row is selected and the
            // dialog returns OK.
            DialogResult result = DialogResult.Cancel;
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1 && certificates != null) {
                result = dlgSave.ShowDialog();
            }
            if (result == DialogResult.OK && dlgSave.FileName != string.Empty) {
                // SelectedIndices gives the same position as the row index used for display.
                X509Certificate2 cert = certificates[lvCert.SelectedIndices[0]];
                if (cert != null) {
                    try {
                        // X509ContentType.Cert exports the certificate alone, without any private
                        // key.
                        byte[] data = cert.Export(X509ContentType.Cert);
                        File.WriteAllBytes(dlgSave.FileName, data);
                        // Only the file name, not the full path, is shown in the confirmation.
                        Utils.Inform(string.Format("File successfully saved as {0}.", Path.GetFileName(dlgSave.FileName)));
                    } catch {
                        Utils.Warn("Failed to export certificate!");
                    }
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e) {
            Close();
        }
    }
}

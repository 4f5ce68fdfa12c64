/*
 * Lets the user pick an input file and a signing certificate, then signs the file or a copy of it
 * through CodeSign.Sign, with an optional timestamp server address. The certificate is either a
 * PFX/P12 file with its password or a code signing certificate chosen from the current user or
 * local machine personal store. The storeCertificate field is the shared switch between these:
 * each certificate handler sets or clears it, and btnSign_Click picks the file-and-password
 * overload or the thumbprint overload from it. The timestamp list is loaded through TsaSettings
 * when its file exists; otherwise a default list is saved and bound. The operation combo with OK
 * opens a TsaForm to add or edit an entry, or deletes the selected entry from the saved list and
 * rebinds the combo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LanneVex.Helpers;
using LanneVex.Forms;

namespace LanneVex
{
    /// <summary>
    /// Signs a file with a certificate from a file or from the Windows store, optionally adds a
    /// timestamp, and edits the stored list of timestamp servers.
    /// </summary>
    public class CodeSignForm : Form
    {
        #region Variables

        /// <summary>
        /// Non-null means a store certificate was picked. Null means signing uses the file in
        /// dlgOpenCert and the typed password.
        /// </summary>
        private X509Certificate2 storeCertificate = null;

        /// <summary>
        /// Owns cmBrowseCert, which is created with this container, so Dispose releases the menu
        /// along with the form.
        /// </summary>
        private IContainer components;

        private Button btnSign;
        private Button btnClose;
        private TextBox txFile;
        private Label lblFile;
        private Label lblCert;
        private TextBox txCert;
        private TextBox txPass;
        private Label lblPass;
        private OpenFileDialog dlgOpenFile;
        private OpenFileDialog dlgOpenCert;
        private Button btnBrowseFile;
        private Button btnBrowseCert;
        private SaveFileDialog dlgSave;
        private Label lblTimeStampingServer;
        private ComboBox cbTimeStampingServer;
        private ContextMenuStrip cmBrowseCert;
        private ToolStripMenuItem tsFromFile;
        private ToolStripMenuItem tsFromStore;
        private ComboBox comboBoxTsa;
        private Button btnOk;
        private Label label1;

        #endregion

        #region Constructors

        public CodeSignForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Disables the form while signing runs. DoEvents lets the disabled state paint before the
        /// blocking call.
        /// </summary>
        void Wait(bool wait)
        {
            Enabled = !wait;
            BringToFront();

            Application.DoEvents();
            // The cursor is set after DoEvents, so processing the pending messages cannot reset it
            // before the blocking work that follows.
            Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default;

        }

        private void CodeSignForm_Shown(object sender, EventArgs e)
        {
            // set window title
            Text = string.Format("{0} - {1}", Constants.PROD_NAME, "Sign & Timestamp Code Package");

            // The path is relative, so the check depends on the current working directory. On
            // first run the default list is written so later runs load it.
            if (File.Exists(LanneVex.Helpers.TsaSettings.TsaSettingsFilename))
                cbTimeStampingServer.DataSource = LanneVex.Helpers.TsaSettings.LoadTimestampAuthorities();
            else
            {
                // auto-populate the TSA combobox
                List<TimeStampingServer> servers = new List<TimeStampingServer>() {
                    new TimeStampingServer { Name = "None (do not add timestamp to signature)", Address = string.Empty },
                    new TimeStampingServer { Name = "DormeNix Timestamping Service", Address = "http://ts.dormenix" },
                    new TimeStampingServer { Name = "Comodo Authenticode Timestamping Service", Address = "http://timestamp.comodoca.com/authenticode" },
                    new TimeStampingServer { Name = "DigiCert Timestamping Authority", Address = "http://timestamp.digicert.com" },
                    new TimeStampingServer { Name = "Starfield Authenticode Timestamping Service", Address = "http://tsa.starfieldtech.com" },
                };
                // The first default has an empty Address. Edit and Delete refuse entries without
                // an address, so that entry stays in the list.
                LanneVex.Helpers.TsaSettings.Save(servers);
                // The new list is bound directly, and the DisplayMember Name and ValueMember
                // Address set in InitializeComponent make it show names and yield addresses.
                cbTimeStampingServer.DataSource = servers;
            }

            btnClose.Focus();
            // The operation list starts on "Add TSA".
            comboBoxTsa.SelectedIndex = 0;
        }

        private void tsFromFile_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves both the previous file and any store pick untouched.
            if (dlgOpenCert.ShowDialog().Equals(DialogResult.OK))
            {
                // Picking a file clears the store pick, so the next sign uses dlgOpenCert.FileName
                // and the typed password.
                storeCertificate = null;
                txCert.Text = Path.GetFileName(dlgOpenCert.FileName);
            }
        }

        private void tsFromStore_Click(object sender, EventArgs e)
        { 
            X509Certificate2Collection found = null;
            X509Certificate2Collection filtered = null;
            // Candidates come from two personal stores and are narrowed to code signing
            // certificates. The user picks one in the system selection dialog, and that pick
            // becomes storeCertificate.
            X509Store[] stores = new X509Store[] {
                new X509Store(StoreName.My, StoreLocation.CurrentUser),
                new X509Store(StoreName.My, StoreLocation.LocalMachine)
            };

            try
            {
                // Both the user and the machine personal stores are searched.
                found = CodeSign.FindInStores(stores, X509FindType.FindByKeyUsage, X509KeyUsageFlags.DigitalSignature, true);
                // "NONE-FOUND" is matched by text in the catch to choose the warning. Keep both in
                // sync.
                if (found == null || found.Count.Equals(0))
                    throw new Exception("NONE-FOUND");
                else
                {
                    // only show code signing certificates
                    filtered = new X509Certificate2Collection();
                    // Only certificates that Utils.IsCodeSigning accepts are offered.
                    found.Cast<X509Certificate2>().Where(c => Utils.IsCodeSigning(c, true)).ToList()
                        .ForEach(c => filtered.Add(c));

                    if (filtered.Count.Equals(0))
                        throw new Exception("NONE-FOUND");

                    else
                    {
                        string intro = string.Format("{0} found the following valid certificates", Constants.PROD_NAME);
                        // The picker is titled with the certificate dialog's title and parented to
                        // this window through Handle. SingleSelection means at most one
                        // certificate comes back, which is read as found[0].
                        found = X509Certificate2UI.SelectFromCollection(filtered, dlgOpenCert.Title, intro,
                            X509SelectionFlag.SingleSelection, Handle);

                        // If nothing is picked, the previous selection and its text stay as they
                        // were.
                        if (!found.Count.Equals(0))
                        {
                            storeCertificate = found[0];
                            // Passing false to GetNameInfo reads the subject's simple name, not
                            // the issuer's.
                            txCert.Text = storeCertificate.GetNameInfo(X509NameType.SimpleName, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure drops the store selection, so signing falls back to the file
                // certificate.
                storeCertificate = null;
                txCert.Clear();
                if (ex.Message.Equals("NONE-FOUND"))
                    Utils.Warn("No valid code signing certificate was found!");
                else
                {
                    Utils.Warn("An error occured while accessing the certificate store!");
                }
            }
            finally
            {
                // Only the local references are cleared. The chosen certificate lives on through
                // storeCertificate.
                if (found != null)
                    found = null;

                if (filtered != null)
                    filtered = null;

                if (stores != null)
                    stores = null;
            }
        }

        private void btnBrowseFile_Click(object sender, EventArgs e)
        {
            // Only the file name is shown. The full path stays in dlgOpenFile.FileName, which
            // btnSign_Click reads.
            if (dlgOpenFile.ShowDialog().Equals(DialogResult.OK))
                txFile.Text = Path.GetFileName(dlgOpenFile.FileName);
        }

        private void btnBrowseCert_Click(object sender, EventArgs e)
        {
            // The two certificate sources are offered as a context menu at the mouse position.
            cmBrowseCert.Show(Cursor.Position);
        }

        private void btnSign_Click(object sender, EventArgs e)
        {
            // Checks the inputs, checks that the certificate suits code signing, asks for a
            // target, copies if needed, then signs and reports the result. Each early check warns
            // and returns before anything is written.
            bool signed = false;
            string error;

            // Checks the dialog's remembered path rather than txFile. Before any pick the path is
            // empty and the check fails.
            if (!File.Exists(dlgOpenFile.FileName))
            {
                Utils.Warn("The specified input file does not exist!");
                return;
            }

            // The password is required only for a certificate loaded from file.
            if (storeCertificate == null)
            {
                if (!File.Exists(dlgOpenCert.FileName))
                {
                    Utils.Warn("The specified certificate does not exist!");
                    return;
                }

                if (string.IsNullOrEmpty(txPass.Text))
                {
                    Utils.Warn("Please enter the certificate password!");
                    return;
                }
            }

            try
            {
                // For a file certificate, this load also tests the password. A wrong password
                // makes the X509Certificate2 constructor throw, and the catch below handles it.
                bool unsuitable = false;
                if (storeCertificate == null)
                    unsuitable = !Utils.IsCodeSigning(new X509Certificate2(dlgOpenCert.FileName, txPass.Text), true);
                else
                    unsuitable = !Utils.IsCodeSigning(storeCertificate, true);

                if (!unsuitable)
                {
                    // The input path is proposed as the target. Keeping it signs the input in
                    // place.
                    dlgSave.FileName = dlgOpenFile.FileName;
                    Utils.SetFilter(dlgSave, dlgOpenFile.FileName);

                    if (dlgSave.ShowDialog().Equals(DialogResult.OK))
                    {
                        // The form is disabled before the copy, so both the copy and the signing
                        // run with the form locked.
                        Wait(true);
                        // A different target gets a copy, overwriting any existing file, and the
                        // copy is what gets signed.
                        if (!dlgSave.FileName.Equals(dlgOpenFile.FileName))
                            File.Copy(dlgOpenFile.FileName, dlgSave.FileName, true);

                        // ValueMember is Address, so the "None" entry yields an empty string,
                        // which means no timestamp.
                        string tsa = Convert.ToString(cbTimeStampingServer.SelectedValue);

                        // The file path passes the certificate path and password. The store path
                        // passes only the thumbprint and no password.
                        if (storeCertificate == null)
                            signed = CodeSign.Sign(dlgSave.FileName, dlgOpenCert.FileName, txPass.Text, tsa, out error);
                        else
                            signed = CodeSign.Sign(dlgSave.FileName, storeCertificate.Thumbprint, tsa, out error);

                        if (signed)
                        {
                            // With a timestamp server the text becomes "The file was successfully
                            // signed and timestamped!".
                            string message = "The file was successfully signed!";
                            if (!string.IsNullOrWhiteSpace(tsa))
                                message = message.Replace("!", " and timestamped!");

                            // Each branch calls Wait(false) before its message box, so the box
                            // appears over an enabled form.
                            Wait(false);
                            Utils.Inform(message);
                        }
                        else
                        {
                            // On failure only the copy is deleted. An input signed in place is
                            // never deleted.
                            if (!dlgSave.FileName.Equals(dlgOpenFile.FileName))
                                if (File.Exists(dlgSave.FileName))
                                    File.Delete(dlgSave.FileName);

                            // The error text is added to the warning only when CodeSign.Sign
                            // filled it in.
                            if (!string.IsNullOrWhiteSpace(error))
                            {
                                Wait(false);
                                var message = string.Format("An error occured while signing the file!{0}{0}Reported error:{0}{1}",
                                    Environment.NewLine, error);
                                Utils.Warn(message);
                            }
                            else
                            {
                                Wait(false);
                                Utils.Warn("An error occured while signing the file!");
                            }
                        }
                    }
                }
                else
                    Utils.Warn("The specified certificate is not suitable for code signing!");
            }
            catch (Exception ex)
            {
                // Re-enables the form that Wait(true) may have disabled.
                Wait(false);
                // The exception is matched by its message text first. Any exception whose message
                // mentions "password", even an IOException, gets the password warning.
                if (ex.Message.Contains("password"))
                {
                    Utils.Warn("The specified certificate password is incorrect!");
                    txPass.Focus();
                }
                else if (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // IO and access errors, such as from the copy step, are shown with their own
                    // message.
                    Utils.Warn(ex.Message);
                }
                else
                {
                    // Every other exception is reported as an invalid certificate file.
                    Utils.Warn("The specified certificate file is invalid!");
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The store pick is cleared before the form closes.
            if (storeCertificate != null)
                storeCertificate = null;

            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Any option other than "Add TSA" or "Edit TSA" falls through to delete.
            string userOption = comboBoxTsa.SelectedItem.ToString();

            if (userOption.Equals("Add TSA"))
            {
                // Show is modeless, so this handler returns at once and does not reload the combo
                // itself.
                TsaForm form = new TsaForm(null, null, "Add TSA", cbTimeStampingServer);
                form.Show();
            }
            else if (userOption.Equals("Edit TSA"))
            {
                // The cast holds because the combo is bound to a list of TimeStampingServer.
                var selectedTsa = (TimeStampingServer)cbTimeStampingServer.SelectedItem;
                // An empty Address marks the "None" entry, which cannot be edited.
                if (string.IsNullOrEmpty(selectedTsa.Address))
                {
                    Utils.Inform("Please select TSA");
                    return;
                }
                TsaForm form = new TsaForm(selectedTsa.Name, selectedTsa.Address, "Edit TSA", cbTimeStampingServer);
                form.Show();
            }
            else
            {
                if (string.IsNullOrEmpty(((TimeStampingServer)cbTimeStampingServer.SelectedItem).Address))
                {
                    Utils.Inform("Please select TSA");
                    return;
                }
                // The list is reloaded from disk instead of using the bound list, then saved. For
                // example, if the selected entry is at index 2, RemoveAt(2) drops the entry at
                // index 2 of the reloaded list.
                var tsas = LanneVex.Helpers.TsaSettings.LoadTimestampAuthorities();
                // Removing by combo index assumes the combo shows the stored list in the same
                // order.
                tsas.RemoveAt(cbTimeStampingServer.SelectedIndex);
                LanneVex.Helpers.TsaSettings.Save(tsas);
                // Rebinding through null makes the combo reload the saved list. The members are
                // set again afterwards so items keep showing Name and yielding Address.
                cbTimeStampingServer.DataSource = null;
                cbTimeStampingServer.DataSource = LanneVex.Helpers.TsaSettings.LoadTimestampAuthorities();
                cbTimeStampingServer.Refresh();
                cbTimeStampingServer.DisplayMember = "Name";
                cbTimeStampingServer.ValueMember = "Address";
                // Selection goes back to the first entry of the reloaded list.
                cbTimeStampingServer.SelectedIndex = 0;
                Utils.Inform("Timestamp authority deleted successfully");
            }
        }

        #endregion

        /// <summary>
        /// components holds only cmBrowseCert. The child controls are disposed by base.Dispose
        /// through the Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires every handler here, including Shown. The Name and Address
        /// members set on cbTimeStampingServer are what SelectedValue in btnSign_Click relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CodeSignForm));
            this.btnSign = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.txFile = new System.Windows.Forms.TextBox();
            this.lblFile = new System.Windows.Forms.Label();
            this.lblCert = new System.Windows.Forms.Label();
            this.txCert = new System.Windows.Forms.TextBox();
            this.txPass = new System.Windows.Forms.TextBox();
            this.lblPass = new System.Windows.Forms.Label();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.dlgOpenCert = new System.Windows.Forms.OpenFileDialog();
            this.btnBrowseFile = new System.Windows.Forms.Button();
            this.btnBrowseCert = new System.Windows.Forms.Button();
            this.dlgSave = new System.Windows.Forms.SaveFileDialog();
            this.lblTimeStampingServer = new System.Windows.Forms.Label();
            this.cbTimeStampingServer = new System.Windows.Forms.ComboBox();
            this.cmBrowseCert = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsFromFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsFromStore = new System.Windows.Forms.ToolStripMenuItem();
            this.comboBoxTsa = new System.Windows.Forms.ComboBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cmBrowseCert.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSign
            // 
            this.btnSign.Location = new System.Drawing.Point(245, 198);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new System.Drawing.Size(75, 23);
            this.btnSign.TabIndex = 10;
            this.btnSign.Text = "Sign";
            this.btnSign.UseVisualStyleBackColor = true;
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(320, 198);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 11;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // txFile
            // 
            this.txFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.txFile.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txFile.Location = new System.Drawing.Point(15, 26);
            this.txFile.Name = "txFile";
            this.txFile.ReadOnly = true;
            this.txFile.Size = new System.Drawing.Size(299, 22);
            this.txFile.TabIndex = 1;
            this.txFile.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(12, 10);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(56, 13);
            this.lblFile.TabIndex = 0;
            this.lblFile.Text = "Input File";
            // 
            // lblCert
            // 
            this.lblCert.AutoSize = true;
            this.lblCert.Location = new System.Drawing.Point(12, 55);
            this.lblCert.Name = "lblCert";
            this.lblCert.Size = new System.Drawing.Size(132, 13);
            this.lblCert.TabIndex = 3;
            this.lblCert.Text = "Code Signing Certificate";
            // 
            // txCert
            // 
            this.txCert.Cursor = System.Windows.Forms.Cursors.Default;
            this.txCert.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txCert.Location = new System.Drawing.Point(15, 71);
            this.txCert.Name = "txCert";
            this.txCert.ReadOnly = true;
            this.txCert.Size = new System.Drawing.Size(299, 22);
            this.txCert.TabIndex = 4;
            this.txCert.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txPass
            // 
            this.txPass.Location = new System.Drawing.Point(15, 116);
            this.txPass.Name = "txPass";
            this.txPass.PasswordChar = '•';
            this.txPass.Size = new System.Drawing.Size(380, 22);
            this.txPass.TabIndex = 7;
            // 
            // lblPass
            // 
            this.lblPass.AutoSize = true;
            this.lblPass.Location = new System.Drawing.Point(12, 100);
            this.lblPass.Name = "lblPass";
            this.lblPass.Size = new System.Drawing.Size(363, 13);
            this.lblPass.TabIndex = 6;
            this.lblPass.Text = "Certificate Password (required only when loading certificate from file)";
            // 
            // dlgOpenFile
            // 
            this.dlgOpenFile.Filter = "All signable files (*.exe, *.msi, *.dll, *.ocx, *.sys, *.cab, *.cat, *.stl, *.xap)" +
    "|*.exe;*.msi;*.dll;*.ocx;*.sys;*.cab;*.cat;*.stl;*.xap";
            this.dlgOpenFile.Title = "Select Input File";
            // 
            // dlgOpenCert
            // 
            this.dlgOpenCert.Filter = "Code Signing Certificates (*.pfx, *.p12)|*.pfx;*.p12";
            this.dlgOpenCert.Title = "Select Code Signing Certificate";
            // 
            // btnBrowseFile
            // 
            this.btnBrowseFile.Location = new System.Drawing.Point(320, 25);
            this.btnBrowseFile.Name = "btnBrowseFile";
            this.btnBrowseFile.Size = new System.Drawing.Size(75, 23);
            this.btnBrowseFile.TabIndex = 2;
            this.btnBrowseFile.Text = "Browse...";
            this.btnBrowseFile.UseVisualStyleBackColor = true;
            this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
            // 
            // btnBrowseCert
            // 
            this.btnBrowseCert.Location = new System.Drawing.Point(320, 71);
            this.btnBrowseCert.Name = "btnBrowseCert";
            this.btnBrowseCert.Size = new System.Drawing.Size(75, 23);
            this.btnBrowseCert.TabIndex = 5;
            this.btnBrowseCert.Text = "Browse...";
            this.btnBrowseCert.UseVisualStyleBackColor = true;
            this.btnBrowseCert.Click += new System.EventHandler(this.btnBrowseCert_Click);
            // 
            // dlgSave
            // 
            this.dlgSave.Title = "Save Signed File";
            // 
            // lblTimeStampingServer
            // 
            this.lblTimeStampingServer.AutoSize = true;
            this.lblTimeStampingServer.Location = new System.Drawing.Point(12, 145);
            this.lblTimeStampingServer.Name = "lblTimeStampingServer";
            this.lblTimeStampingServer.Size = new System.Drawing.Size(112, 13);
            this.lblTimeStampingServer.TabIndex = 8;
            this.lblTimeStampingServer.Text = "Timestamping Server";
            // 
            // cbTimeStampingServer
            // 
            this.cbTimeStampingServer.DisplayMember = "Name";
            this.cbTimeStampingServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTimeStampingServer.FormattingEnabled = true;
            this.cbTimeStampingServer.Location = new System.Drawing.Point(15, 161);
            this.cbTimeStampingServer.Name = "cbTimeStampingServer";
            this.cbTimeStampingServer.Size = new System.Drawing.Size(380, 21);
            this.cbTimeStampingServer.TabIndex = 9;
            this.cbTimeStampingServer.ValueMember = "Address";
            // 
            // cmBrowseCert
            // 
            this.cmBrowseCert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsFromFile,
            this.tsFromStore});
            this.cmBrowseCert.Name = "cmBrowseCert";
            this.cmBrowseCert.Size = new System.Drawing.Size(217, 48);
            // 
            // tsFromFile
            // 
            this.tsFromFile.Name = "tsFromFile";
            this.tsFromFile.Size = new System.Drawing.Size(216, 22);
            this.tsFromFile.Text = "Load from File";
            this.tsFromFile.Click += new System.EventHandler(this.tsFromFile_Click);
            // 
            // tsFromStore
            // 
            this.tsFromStore.Name = "tsFromStore";
            this.tsFromStore.Size = new System.Drawing.Size(216, 22);
            this.tsFromStore.Text = "Load from Certificate Store";
            this.tsFromStore.Click += new System.EventHandler(this.tsFromStore_Click);
            // 
            // comboBoxTsa
            // 
            this.comboBoxTsa.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTsa.FormattingEnabled = true;
            this.comboBoxTsa.Items.AddRange(new object[] {
            "Add TSA",
            "Edit TSA",
            "Delete TSA"});
            this.comboBoxTsa.Location = new System.Drawing.Point(74, 198);
            this.comboBoxTsa.Name = "comboBoxTsa";
            this.comboBoxTsa.Size = new System.Drawing.Size(95, 21);
            this.comboBoxTsa.TabIndex = 12;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(170, 197);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(34, 23);
            this.btnOk.TabIndex = 13;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 203);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Operation:";
            // 
            // CodeSignForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(410, 234);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.comboBoxTsa);
            this.Controls.Add(this.cbTimeStampingServer);
            this.Controls.Add(this.lblTimeStampingServer);
            this.Controls.Add(this.btnBrowseCert);
            this.Controls.Add(this.btnBrowseFile);
            this.Controls.Add(this.lblPass);
            this.Controls.Add(this.txPass);
            this.Controls.Add(this.txCert);
            this.Controls.Add(this.lblCert);
            this.Controls.Add(this.txFile);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSign);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CodeSignForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Code Signing";
            this.Shown += new System.EventHandler(this.CodeSignForm_Shown);
            this.cmBrowseCert.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

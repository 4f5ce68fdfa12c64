/*
 * Collects certificate subject fields, checks the common name and SAN entries, and turns them into
 * an InputCSR for either CSR.CreateCSR or CertGenerator.CreateSelfSignedCert. The Shown handler
 * sets defaults, fills fields from an optional source certificate, may open the key import dialog,
 * and disables the optional fields until the checkbox enables them. The last generated request is
 * kept in _csr and reused by the send, export and save handlers. Login state lives in static
 * MainForm fields, and the generate and send handlers prompt for login when it is missing. Editing
 * an input clears the output box, which in turn disables the output buttons.
 */
using LanneVex.Forms;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace LanneVex
{
    public partial class GenCSRForm : Form
    {
        /// <summary>
        /// Last result of CSR.CreateCSR. It stays set after inputs are edited, but the buttons that
        /// read it are disabled whenever the output box is empty.
        /// </summary>
        private OutputCSR _csr;
        /// <summary>
        /// Optional certificate whose subject fills the fields in the Shown handler; null when the
        /// parameterless constructor is used.
        /// </summary>
        private X509Certificate2 _source;
        /// <summary>
        /// Whatever ImportPrivateKeyForm.PrivateKey held when that dialog closed. It is passed into
        /// InputCSR on both the CSR path and the self-signed path.
        /// </summary>
        private object _importedPrivateKey;
        /// <summary>
        /// When true, the Shown handler opens the private key import dialog straight away.
        /// </summary>
        private bool _importPrivateKey;
        /// <summary>
        /// Changes the title, disables the SAN box, stops the common name from being copied into
        /// the SAN box, lets invalid domains through, selects the CurrentUser store and routes
        /// sending to SendCSRCodeSignForm.
        /// </summary>
        private bool _isCodeSigningRequest;

        #region CTOR
        /// <summary>
        /// InitializeComponent has to run first so every control exists. The source certificate is
        /// only stored here; its fields are read in the Shown handler.
        /// </summary>
        public GenCSRForm(X509Certificate2 source)
        {
            InitializeComponent();
            _source = source;
        }
        /// <summary>
        /// Chains to the certificate constructor with null, so controls are built and _source stays
        /// null before the flags are set.
        /// </summary>
        public GenCSRForm(bool importPrivateKey = false, bool isCodeSigningRequest = false) : this(null)
        {
            _importPrivateKey = importPrivateKey;
            _isCodeSigningRequest = isCodeSigningRequest;
        }
        #endregion CTOR

        /// <summary>
        /// Switches the form between busy and idle. lblWait and TopMost share the same flag, and
        /// the whole form is disabled while busy. Clearing txCSR on entry fires txCSR_TextChanged,
        /// which disables the output buttons. DoEvents lets the label repaint before the blocking
        /// work that runs next on the UI thread.
        /// </summary>
        private void Wait(bool wait)
        {
            lblWait.Visible = TopMost = wait;
            this.Enabled = !wait;
            if (wait) txCSR.Clear();
            this.BringToFront();
            Application.DoEvents();
            Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default;
        }

        /// <summary>
        /// Runs once the form is visible. Wait(false) hides lblWait, which the designer leaves
        /// visible. Index 1 of the key size list selects "2048". txCSR.Clear removes the designer
        /// placeholder text, so the output buttons start disabled.
        /// </summary>
        private void GenCSRForm_Shown(object sender, EventArgs e)
        {
            Text = string.Format("{0} - Generate SSL Certificate Request", "Certivo Desk");
            lblSubject.Text = "Subject Alternative Names (SAN)\r\n\r\n(comma-separated or one per line)";
            UpdateHint(txCommonName, null);
            Wait(false);
            cbKeySize.SelectedIndex = 1;
            txCSR.Clear();
            if (_isCodeSigningRequest)
            {
                Text = string.Format("{0} - Generate Code Signing Certificate Request", "Certivo Desk");
                txSubject.Enabled = false;
                lblCommonName.Text = "Common Name (CN)";
            }

            // The country list comes from Country.Countries, shown by Name with Code as the value.
            // The current region name, uppercased (for example "US"), is matched against Code, and
            // index 0 is used when nothing matches.
            cbCountry.DataSource = Country.Countries;
            string ccode = System.Globalization.RegionInfo.CurrentRegion.Name.ToUpper();
            int cindex = Country.Countries.FindIndex(x => x.Code == ccode);
            cbCountry.SelectedIndex = (cindex < 0) ? 0 : cindex;
            // Fills the fields from the source subject. The SAN box is left empty. The country
            // code from the subject replaces the region-based index only when it is found in the
            // list. For example, a subject C of "de" becomes "DE", and if "DE" is not listed the
            // region choice is kept.
            if (_source != null)
            {
                txCommonName.Text = _source.GetNameInfo(X509NameType.SimpleName, false);
                txSubject.Text = string.Empty;
                txOrg.Text = Utils.GetCertProperty(_source.Subject, "O");
                txDept.Text = Utils.GetCertProperty(_source.Subject, "OU");
                txEmail.Text = Utils.GetCertProperty(_source.Subject, "E");
                txCity.Text = Utils.GetCertProperty(_source.Subject, "L");
                txState.Text = Utils.GetCertProperty(_source.Subject, "S");
                ccode = Utils.GetCertProperty(_source.Subject, "C").ToUpper();
                if (!string.IsNullOrEmpty(ccode) && Country.Countries.Find(x => x.Code == ccode) != null)
                {
                    cindex = Country.Countries.FindIndex(x => x.Code == ccode);
                }
                cbCountry.SelectedIndex = (cindex < 0) ? 0 : cindex;
            }

            // The import dialog opens inside the Shown handler, before the optional fields are
            // disabled.
            if (_importPrivateKey)
            {
                btnImportPrivateKey_Click(sender, e);
            }

            // These 19 controls match the unchecked branch of chkMoreFields_CheckedChanged.
            // Disabling them does not clear their text: prefilled values and the 2048 default are
            // still read when generating.
            lblOrg.Enabled = false;
            txOrg.Enabled = false;
            lblDept.Enabled = false;
            txDept.Enabled = false;
            lblEmail.Enabled = false;
            txEmail.Enabled = false;
            lblCity.Enabled = false;
            txCity.Enabled = false;
            lblState.Enabled = false;
            txState.Enabled = false;
            lblCountry.Enabled = false;
            cbCountry.Enabled = false;
            lblStreet.Enabled = false;
            txtStreet.Enabled = false;
            lblPostalCode.Enabled = false;
            txtPostalCode.Enabled = false;
            lblKeySize.Enabled = false;
            cbKeySize.Enabled = false;
            ckShowPK.Enabled = false;
        }

        /// <summary>
        /// Clipboard, Export and Send are available only while the output box has text. ClearCSR
        /// and Wait(true) empty the box and so disable them.
        /// </summary>
        private void txCSR_TextChanged(object sender, EventArgs e)
        {
            btnClipboard.Enabled = btnExport.Enabled = btnSendCA.Enabled = !string.IsNullOrEmpty(txCSR.Text);
        }
        /// <summary>
        /// Right-clicking selects the whole read-only text so it can be copied.
        /// </summary>
        private void txCSR_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                txCSR.SelectAll();
            }
        }
        /// <summary>
        /// The field is reset before the dialog opens, and the dialog's PrivateKey is taken
        /// whatever DialogResult it closed with.
        /// </summary>
        private void btnImportPrivateKey_Click(object sender, EventArgs e)
        {
            _importedPrivateKey = null;
            using (ImportPrivateKeyForm importPrivateKeyForm = new ImportPrivateKeyForm())
            {
                importPrivateKeyForm.ShowDialog();
                _importedPrivateKey = importPrivateKeyForm.PrivateKey;
            }
        }
        /// <summary>
        /// If either static login object is missing, a login dialog is shown. Both objects are
        /// stored only when the dialog returns both. If login is still missing afterwards, the
        /// method ends without a message.
        /// </summary>
        private void btnGen_Click(object sender, EventArgs e)
        {
            if (MainForm.userLoginRequest == null || MainForm.userLoginResponse == null)
            {

                using (LoginRegisterForm loginForm = new LoginRegisterForm(true))
                {
                    loginForm.ShowDialog();
                    if (loginForm.UserLoginRequestData != null && loginForm.UserLoginResponseData != null)
                    {

                        MainForm.userLoginRequest = loginForm.UserLoginRequestData;
                        MainForm.userLoginResponse = loginForm.UserLoginResponseData;
                    }
                    else
                    {
                        loginForm.Close();
                    }
                }
            }



            if (MainForm.userLoginRequest != null && MainForm.userLoginResponse != null) {
                // The common name is required. The email field may be blank, but any text entered
                // must pass Utils.IsValidEmail.
                if (string.IsNullOrWhiteSpace(txCommonName.Text)) {

                    Utils.Warn("Please enter a valid Common Name!");
                    return;
                }

                // check for valid email address
                if (!string.IsNullOrWhiteSpace(txEmail.Text) && !Utils.IsValidEmail(txEmail.Text)) {

                    Utils.Warn("Please enter a valid email address!");
                    return;
                }


                // Every invalid name is collected into one message instead of stopping at the
                // first.
                System.Text.StringBuilder notValidDomains = new System.Text.StringBuilder();
                bool isDomainValid = true;
                notValidDomains.Append("The following are invalid domain(s):-\r\n\r\n");

                // check for valid domain
                if (!Utils.IsValidDomain(txCommonName.Text.Trim()))
                {
                    // A common name rejected by IsValidDomain is still accepted when it starts
                    // with "*." and has no "*.*". For example, "*.example.com" passes this step,
                    // while "*.*.example.com" or "foo*.com" is listed.
                    if (!((txCommonName.Text.Trim().IndexOf("*.") == 0) && !txCommonName.Text.Trim().Contains("*.*")))
                    {
                        notValidDomains.Append("   - " + txCommonName.Text.Trim() + "\r\n");
                        isDomainValid = false;
                    }
                }

                string subject = txSubject.Text.Trim();
                if (!String.IsNullOrWhiteSpace(subject))
                {

                    // Commas and line breaks separate entries, as in the request. The trailing
                    // comma added by LostFocus_commonName yields an empty last entry.
                    string[] subjectSplit = subject.Split(',', '\r', '\n');

                    // Each entry is trimmed and a leading "*." is removed before validation, so
                    // "*.shop.example.com" is checked as "shop.example.com". Blank entries, such
                    // as the one after a trailing comma or between "\r" and "\n", are skipped. The
                    // untrimmed entry is what gets listed.
                    for (int i = 0; i < subjectSplit.Length; i++)
                    {
                        string domain = subjectSplit[i].Trim();
                        if (domain.IndexOf("*.") == 0)
                        {
                            domain = domain.Substring(2);
                        }

                        Console.WriteLine("SAN : " + domain);

                        if (!String.IsNullOrWhiteSpace(domain) && !Utils.IsValidDomain(domain))
                        {
                            notValidDomains.Append("   - " + subjectSplit[i] + "\r\n");
                            isDomainValid = false;
                        }
                    }
                }



                // Code signing requests go on even when names failed the check, so the common name
                // need not look like a domain.
                if (!isDomainValid && !_isCodeSigningRequest)
                {
                    Utils.Warn(notValidDomains.ToString());
                    return;
                }

                // Busy state starts before the try block so that finally can always restore it.
                Wait(true);
                try
                {
                    // Blank optional fields are sent as empty strings, not null. Country is the
                    // selected item's Code value, and KeySize is parsed from the combo text
                    // ("1024", "2048" or "4096").
                    InputCSR input = new InputCSR
                    {
                        CommonName = string.IsNullOrWhiteSpace(txCommonName.Text.Trim()) ? "" : txCommonName.Text.Trim(),
                        Subject = txSubject.Text.Trim(),
                        Organization = string.IsNullOrWhiteSpace(txOrg.Text.Trim()) ? "" : txOrg.Text.Trim(),
                        Department = string.IsNullOrWhiteSpace(txDept.Text.Trim()) ? "" : txDept.Text.Trim(),
                        City = string.IsNullOrWhiteSpace(txCity.Text.Trim()) ? "" : txCity.Text.Trim(),
                        State = string.IsNullOrWhiteSpace(txState.Text.Trim()) ? "" : txState.Text.Trim(),
                        Email = string.IsNullOrWhiteSpace(txEmail.Text.Trim()) ? "" : txEmail.Text.Trim(),
                        Street = string.IsNullOrWhiteSpace(txtStreet.Text.Trim()) ? "" : txtStreet.Text.Trim(),
                        PostalCode = string.IsNullOrWhiteSpace(txtPostalCode.Text.Trim()) ? "" : txtPostalCode.Text.Trim(),
                        Country = cbCountry.SelectedValue.ToString(),
                        KeySize = Convert.ToInt32(cbKeySize.Text),
                        ImportedPrivateKey = _importedPrivateKey
                    };
                    _csr = CSR.CreateCSR(input, _isCodeSigningRequest);
                    string privateKey = string.Empty;
                    if (ckShowPK.Checked)
                    {
                        privateKey = _csr.PrivateKeyPem;
                    }
                    // Shows the CSR PEM, followed by the private key PEM only when Show Private
                    // Key is checked. Trim removes the trailing line break when the key is left
                    // out.
                    txCSR.Text = string.Format("{0}\r\n{1}", _csr.CSRPem, privateKey).Trim();
                }
                catch (System.IO.FileNotFoundException)
                {
                    // A missing-file error during generation is reported as a damaged
                    // installation.
                    Utils.Warn(string.Format("Your {0} installation seems to be corrupt!\r\nPlease reinstall the application to ensure proper functionality.\r\n\r\nFor details visit:\r\n{1}", "Certivo Desk", "http://www.certivo.example/desk"));
                }
                catch (Exception ex)
                {
                    // Exception messages "STORE-PK" and "SETTINGS-KCN" act as codes that map to
                    // user-facing text; any other message is shown unchanged.
                    if (ex.Message == "STORE-PK")
                    {
                        Utils.Warn("Failed to save Private Key to RSA Machine Store!\r\nPlease generate your CSR again.");
                    }
                    else if (ex.Message == "SETTINGS-KCN")
                    {
                        Utils.Warn("Failed to save Key Container Name to settings file!\r\nPlease generate your CSR again.");
                    }
                    else
                    {
                        Utils.Warn(ex.Message);
                    }
                }
                finally
                {
                    // Restores the form after success or failure. Wait(false) does not clear the
                    // output, so a generated CSR stays on screen.
                    Wait(false);
                }
            }
        }
        /// <summary>
        /// Uses the same login gate as generating. _csr is read here, and this button is enabled
        /// only after generation has filled the output box.
        /// </summary>
        private void btnSendCA_Click(object sender, EventArgs e)
        {
            if (MainForm.userLoginRequest == null || MainForm.userLoginResponse == null)
            {

                using (LoginRegisterForm loginForm = new LoginRegisterForm(true))
                {
                    loginForm.ShowDialog();
                    if (loginForm.UserLoginRequestData != null && loginForm.UserLoginResponseData != null)
                    {

                        MainForm.userLoginRequest = loginForm.UserLoginRequestData;
                        MainForm.userLoginResponse = loginForm.UserLoginResponseData;
                    }
                    else
                    {
                        loginForm.Close();
                    }
                }
            }



            if (MainForm.userLoginRequest != null && MainForm.userLoginResponse != null)
            {
                if (_isCodeSigningRequest)
                {
                    using (SendCSRCodeSignForm frm = new SendCSRCodeSignForm(_csr.CSRPem))
                    {
                        frm.ShowDialog();
                    }
                }
                else
                {
                    bool isWildcardCN = txCommonName.Text.Trim().StartsWith("*");
                    bool hasSAN = (!string.IsNullOrEmpty(txSubject.Text.Trim())) && txSubject.Text.Trim().Contains(".");
                    using (SendCSRForm frm = new SendCSRForm(_csr.CSRPem, isWildcardCN, hasSAN, _isCodeSigningRequest))
                    {
                        frm.ShowDialog();
                    }
                }




                // After the send dialog closes, the saved settings entry whose CSRContent equals
                // this PEM decides whether sending is disabled. The form then closes either way.
                var settings = Settings.Load().Find(x => x.CSRContent == _csr.CSRPem);
                if (settings != null && settings.SentToCA)
                {
                    btnSendCA.Enabled = false;
                }
                Close();
            }
        }
        /// <summary>
        /// Works on a file chosen by the user, not on the CSR shown in this form. Any exception
        /// from the check or the file read gives one generic warning.
        /// </summary>
        private void btnValidate_Click(object sender, EventArgs e)
        {
            dlgOpen.FileName = string.Empty;
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (CSR.IsValidCSR(dlgOpen.FileName))
                    {
                        if (Utils.Confirm("Selected Certificate Request is valid!\r\nWould you like to view more detailed information?") == DialogResult.Yes)
                        {
                            using (ViewCSRForm frm = new ViewCSRForm(System.IO.File.ReadAllText(dlgOpen.FileName)))
                            {
                                // A ViewCSRForm whose DialogResult is already Abort after
                                // construction is not shown.
                                if (frm.DialogResult != DialogResult.Abort)
                                {
                                    frm.ShowDialog();
                                }
                            }
                        }
                    }
                    else
                    {
                        Utils.Warn("Please select a valid CSR file to decode!");
                    }
                }
                catch
                {
                    Utils.Warn("Failed to open the file for validation!");
                }
            }
        }
        private void btnClipboard_Click(object sender, EventArgs e)
        {
            // Copies exactly what is shown, including the private key when it is displayed.
            System.Windows.Forms.Clipboard.SetText(txCSR.Text);
            Utils.Inform("Information was copied to clipboard.");
        }
        private void btnFile_Click(object sender, EventArgs e)
        {
            // Export opens a menu at the mouse position, and both of its items go to SaveData.
            cmFile.Show(System.Windows.Forms.Cursor.Position);
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// The sender tells which menu item was clicked: miPrivateKey saves the private key PEM and
        /// any other sender saves the CSR PEM. The private key is written even when Show Private
        /// Key is unchecked. Write failures are reported as a permission problem.
        /// </summary>
        private void SaveData(object sender, EventArgs e)
        {
            if (sender == null) return;
            dlgSave.FileName = string.Empty;
            if (dlgSave.ShowDialog() == DialogResult.OK)
            {
                string content = _csr.CSRPem;
                if (sender == miPrivateKey)
                {
                    content = _csr.PrivateKeyPem;
                }

                try
                {
                    System.IO.File.WriteAllText(dlgSave.FileName, content);
                    Utils.Inform(string.Format("File successfully saved as {0}.", System.IO.Path.GetFileName(dlgSave.FileName)));
                }
                catch
                {
                    Utils.Warn("Make sure you have permission to write to the selected location!");
                }
            }
        }
        /// <summary>
        /// For non-code-signing requests, leaving the common name box replaces the whole SAN box
        /// with the common name plus a comma. For example, "mail.example.com" gives
        /// "mail.example.com,", and any SAN text typed before is discarded.
        /// </summary>
        private void LostFocus_commonName(object sender, EventArgs e)
        {
            if (!_isCodeSigningRequest)
            {
                txSubject.Text = txCommonName.Text + ",";
            }
        }
        /// <summary>
        /// A null sender restores the default hint. Otherwise the hint is chosen by the control's
        /// Name, and names not listed leave the current hint unchanged. The Shown handler calls
        /// this directly with txCommonName.
        /// </summary>
        private void UpdateHint(object sender, EventArgs e)
        {
            if (sender == null)
            {
                lblInfo.Text = "Fill-in the fields and press Generate.";
                return;
            }
            switch ((sender as Control).Name)
            {
                case "txCommonName":
                    lblInfo.Text = _isCodeSigningRequest ? string.Empty : "Server FQDN or IP address. For example: mail.domain.com or 192.168.1.100.";
                    break;
                case "txSubject":
                    lblInfo.Text = "Subject Alternative Names. Comma-separated or one per line.";
                    break;
                case "txOrg":
                    lblInfo.Text = "The legal name of your organization or your own full name.";
                    break;
                case "txDept":
                    lblInfo.Text = "Organizational Unit name. For example: Marketing or Web Administration.";
                    break;
                case "txEmail":
                    lblInfo.Text = "E-mail address. For example: support@domain.com.";
                    break;
                case "txCity":
                    lblInfo.Text = "The city where your organization is legally located.";
                    break;
                case "txState":
                    lblInfo.Text = "The state your organization is located in.";
                    break;
                case "cbCountry":
                    lblInfo.Text = "The country your organization is located in.";
                    break;
                case "cbKeySize":
                    lblInfo.Text = "The RSA key size used for the CSR. Default value is 2048 bits.";
                    break;
            }
        }
        /// <summary>
        /// Fires when focus leaves the details panel and restores the default hint.
        /// </summary>
        private void ClearHint(object sender, EventArgs e)
        {
            UpdateHint(null, null);
        }
        /// <summary>
        /// Wired to TextChanged on the subject inputs and both combos, so any edit empties the
        /// output and disables the output buttons. The street and postal code boxes are not wired
        /// to it.
        /// </summary>
        private void ClearCSR(object sender, EventArgs e)
        {
            txCSR.Clear();
        }

        /// <summary>
        /// Unlike btnGen_Click, this path has no login gate and no email check. Domain checks run
        /// only for non-code-signing requests and use the same wildcard and SAN rules.
        /// </summary>
        private void GenSelfSignedCert_Click(object sender, EventArgs e)
        {

            if (string.IsNullOrWhiteSpace(txCommonName.Text))
            {
                Utils.Warn("Please enter a valid Common Name!");
                return;
            }

            if (!_isCodeSigningRequest)
            {

                System.Text.StringBuilder notValidDomains = new System.Text.StringBuilder();
                bool isDomainValid = true;
                notValidDomains.Append("The following are invalid domain(s):-\r\n\r\n");

                // check for valid domain
                if (!Utils.IsValidDomain(txCommonName.Text.Trim()))
                {
                    if (!((txCommonName.Text.Trim().IndexOf("*.") == 0) && !txCommonName.Text.Trim().Contains("*.*")))
                    {
                        notValidDomains.Append("   - " + txCommonName.Text.Trim() + "\r\n");
                        isDomainValid = false;
                    }
                }

                string subject = txSubject.Text.Trim();
                if (!String.IsNullOrWhiteSpace(subject))
                {

                    string[] subjectSplit = subject.Split(',', '\r', '\n');

                    for (int i = 0; i < subjectSplit.Length; i++)
                    {
                        string domain = subjectSplit[i].Trim();
                        if (domain.IndexOf("*.") == 0)
                        {
                            domain = domain.Substring(2);
                        }

                        Console.WriteLine("SAN : " + domain);

                        if (!String.IsNullOrWhiteSpace(domain) && !Utils.IsValidDomain(domain))
                        {
                            notValidDomains.Append("   - " + subjectSplit[i] + "\r\n");
                            isDomainValid = false;
                        }
                    }
                }



                if (!isDomainValid && !_isCodeSigningRequest)
                {
                    Utils.Warn(notValidDomains.ToString());
                    return;
                }

            }


            Wait(true);

        // Blank optional fields are passed as null here, unlike the empty strings used on the CSR
        // path.
        InputCSR input = new InputCSR
            {
                CommonName = string.IsNullOrWhiteSpace(txCommonName.Text.Trim()) ? null : txCommonName.Text.Trim(),
                Subject = txSubject.Text.Trim(),
                Organization = string.IsNullOrWhiteSpace(txOrg.Text.Trim()) ? null : txOrg.Text.Trim(),
                Department = string.IsNullOrWhiteSpace(txDept.Text.Trim()) ? null : txDept.Text.Trim(),
                City = string.IsNullOrWhiteSpace(txCity.Text.Trim()) ? null : txCity.Text.Trim(),
                State = string.IsNullOrWhiteSpace(txState.Text.Trim()) ? null : txState.Text.Trim(),
                Email = string.IsNullOrWhiteSpace(txEmail.Text.Trim()) ? null : txEmail.Text.Trim(),
                Street = string.IsNullOrWhiteSpace(txtStreet.Text.Trim()) ? null : txtStreet.Text.Trim(),
                PostalCode = string.IsNullOrWhiteSpace(txtPostalCode.Text.Trim()) ? null : txtPostalCode.Text.Trim(),
                Country = cbCountry.SelectedValue.ToString(),
                KeySize = Convert.ToInt32(cbKeySize.Text),
                ImportedPrivateKey = _importedPrivateKey
            };

            var cert = CertGenerator.CreateSelfSignedCert( input,  _isCodeSigningRequest);
            // When no certificate is produced, the form warns and closes without trying to
            // install.
            if (cert==null)
            {
                Wait(false);
                Utils.Warn("Failed to generate the certificate!");
                Close();
                return;
            }

            bool isInstalled = false;
            // Code signing certificates go to the CurrentUser personal store and others to
            // LocalMachine, which the failure message links to administrator rights. The form
            // closes after either outcome.
            if (_isCodeSigningRequest)
            {
                isInstalled=CertInstaller.InstallCertificate(cert, StoreName.My, StoreLocation.CurrentUser, false);
            }
            else
            {
                isInstalled = CertInstaller.InstallCertificate(cert, StoreName.My, StoreLocation.LocalMachine, false);
            }
            Wait(false);
            if (isInstalled)
            {
                Utils.Inform("Successfully installed the self-signed certificate");
                Close();
            }
            else
            {
                Utils.Warn(string.Format("The certificate was generated but couldn't be installed!\r\nMake sure you are running {0} with Administrator privileges.", "Certivo Desk"));
                Close();
            }


        }

        /// <summary>
        /// Enables or disables the same 19 optional controls that the Shown handler disables. Their
        /// values are kept and still go into InputCSR while they are disabled.
        /// </summary>
        private void chkMoreFields_CheckedChanged(object sender, EventArgs e)
        {
            if (chkMoreFields.Checked)
            {
                lblOrg.Enabled = true;
                txOrg.Enabled = true;
                lblDept.Enabled = true;
                txDept.Enabled = true;
                lblEmail.Enabled = true;
                txEmail.Enabled = true;
                lblCity.Enabled = true;
                txCity.Enabled = true;
                lblState.Enabled = true;
                txState.Enabled = true;
                lblCountry.Enabled = true;
                cbCountry.Enabled = true;
                lblStreet.Enabled = true;
                txtStreet.Enabled = true;
                lblPostalCode.Enabled = true;
                txtPostalCode.Enabled = true;
                lblKeySize.Enabled = true;
                cbKeySize.Enabled = true;
                ckShowPK.Enabled = true;
            }
            else
            {

                lblOrg.Enabled = false;
                txOrg.Enabled = false;
                lblDept.Enabled = false;
                txDept.Enabled = false;
                lblEmail.Enabled = false;
                txEmail.Enabled = false;
                lblCity.Enabled = false;
                txCity.Enabled = false;
                lblState.Enabled = false;
                txState.Enabled = false;
                lblCountry.Enabled = false;
                cbCountry.Enabled = false;
                lblStreet.Enabled = false;
                txtStreet.Enabled = false;
                lblPostalCode.Enabled = false;
                txtPostalCode.Enabled = false;
                lblKeySize.Enabled = false;
                cbKeySize.Enabled = false;
                ckShowPK.Enabled = false;
            }
        }
    }
}

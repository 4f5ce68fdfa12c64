/*
 * Submits a PEM CSR to a certificate service's REST API, either as a new order with a product code
 * and validity period or against an order chosen from a list that is loaded when the form is
 * shown. The click handler checks the contact fields and makes sure MainForm holds a login. It
 * then calls one of two request methods, each of which returns an order ref or an error text, plus
 * an optional base64 PKCS#7. From there it records the result through Settings and, when
 * certificates come back and auto install is on, merges the first certificate with the stored
 * private key and can deploy it with a saved SSH action. The product radio handlers keep
 * productCode and the validity list in step, and GetPeriod turns the chosen label into days. _csr,
 * _setting, productCode and MainForm's static login are the state these methods share.
 */
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using RestSharp;
using LanneVex.API;
using LanneVex.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// Sends a CSR to DormeNix, either as a new order or against an existing voucher. It records the
    /// order in Settings and, when certificates come back, installs them and can deploy them over
    /// SSH.
    /// </summary>
    public class SendCSRForm : Form
    {
        /// <summary>
        /// This is null when the form is built from a raw CSR, until an order succeeds and the
        /// setting is looked up.
        /// </summary>
        private SettingValue _setting;
        /// <summary>
        /// The PEM or bare base64 CSR text. Both request methods parse it for subject data and send
        /// it unchanged as "csr". After a successful order it is also the lookup key into Settings,
        /// so it must match the stored CSRContent character for character.
        /// </summary>
        private string _csr;
        /// <summary>
        /// This default matches rbTrial, which the designer checks at start.
        /// </summary>
        private string productCode = "104";
        private bool _isCodeSigningRequest;

        /// <summary>
        /// InitializeComponent runs before any field is set, so every control exists first,
        /// including the designer-checked rbTrial and its three-item validity list. On this path
        /// _setting stays null until an order succeeds.
        /// </summary>
        public SendCSRForm(string csr, bool isWildcard, bool isUcc, bool isCodeSignRequest)
        {
            InitializeComponent();
            _isCodeSigningRequest = isCodeSignRequest;
            _csr = csr;
        }

        //requesting with an existing csr
        public SendCSRForm(SettingValue input) : this(null, false, false, false)
        {
            // The chained constructor has already built the controls and stored a null CSR.
            // _setting is assigned first, and _csr is filled from it only after the check below
            // passes.
            _setting = input;

            // A null setting, or one without CSRContent, cannot be sent. DialogResult is set to
            // Abort before Close so the caller can see the refusal, and the early return leaves
            // _csr null.
            if (_setting == null || string.IsNullOrEmpty(_setting.CSRContent))
            {
                Utils.Warn(string.Format("Selected CSR cannot be sent to the Certification Authority!\r\nIt was generated with an older version of {0}.", "DormeNix Manager"));
                DialogResult = DialogResult.Abort;
                Close();
                return;
            }

            // Because _setting is already set, the click handler skips its lookup by CSR text and
            // updates this record directly.
            _csr = _setting.CSRContent;
        }

        /// <summary>
        /// Checks the form, makes sure a login exists, and sends the CSR through placeOrder or
        /// sendCsrExistingOrder depending on radioNewOrder. It then moves the stored status from
        /// submitted or issued on to installed and deployed, as far as each step succeeds. The two
        /// branches share the same structure, so a change to one usually needs the same change in
        /// the other.
        /// </summary>
        private void btnPlaceOrder_Click(object sender, EventArgs e)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Any failed check clears isOk, and the one warning below then lists every problem at
            // once. For example, a blank first name and a blank phone give the header followed by
            // the "First Name" and "Phone No" lines.
            bool isOk = true;

            // Values are passed on as typed, without trimming. Only blankness, the email format
            // and, for existing orders, a selection are checked.
            var firstName = txFirstName.Text;
            var lastName = txLastName.Text;
            var emailAddress = txEmail.Text;
            var phoneNo = txtPhone.Text;
            // SelectedValue is the country code, because ValueMember is "Code".
            var country = cbCountry.SelectedValue.ToString();

            // All missing fields are collected and reported in one warning before anything is
            // sent.
            stringBuilder.Append("Please enter the required information:-\r\n\r\n");
            if (string.IsNullOrWhiteSpace(firstName))
            {
                stringBuilder.Append("   - First Name\r\n");
                isOk = false;
            }

            if (string.IsNullOrWhiteSpace(lastName))
            {
                stringBuilder.Append("   - Last Name\r\n");
                isOk = false;
            }

            // Blank text and text rejected by Utils.IsValidEmail produce the same message line.
            if (string.IsNullOrWhiteSpace(emailAddress) || !Utils.IsValidEmail(emailAddress))
            {
                stringBuilder.Append("   - Email Address not present or invalid\r\n");
                isOk = false;
            }

            // Any non-blank text passes; the phone number's format is not checked.
            if (string.IsNullOrWhiteSpace(phoneNo))
            {
                stringBuilder.Append("   - Phone No\r\n");
                isOk = false;
            }

            // Only the existing-order mode needs a selection. The "No Order Exists" placeholder
            // added on load counts as one, so it passes this check.
            if (!radioNewOrder.Checked && cbOrders.SelectedItem == null)
            {
                stringBuilder.Append("   - Order No\r\n");
                isOk = false;
            }

            if (!isOk)
            {
                // Utils.Warn shows the collected text, and nothing is sent.
                Utils.Warn(stringBuilder.ToString());
                return;
            }

            // Both request methods read the account and secret keys from the static MainForm
            // login. A cancelled or failed login returns without sending anything.
            if (MainForm.userLoginRequest == null || MainForm.userLoginResponse == null)
            {
                // The dialog runs modally, and its data properties are read after it closes.
                using (var form = new LoginRegisterForm(true))
                {
                    form.ShowDialog();

                    // The login counts only when both the request data and the response data are
                    // non-null. They are then stored in MainForm's static fields for this request
                    // and later ones.
                    if (form.UserLoginRequestData != null && form.UserLoginResponseData != null)
                    {
                        MainForm.userLoginRequest = form.UserLoginRequestData;
                        MainForm.userLoginResponse = form.UserLoginResponseData;
                    }
                    else
                    {
                        // This return comes before Wait(true), so the form stays enabled with its
                        // entered data.
                        form.Close();
                        return;
                    }
                }
            }

            // When checked, a new order is placed. Otherwise control falls through to the
            // existing-voucher path further down, which uses cbOrders.
            if (radioNewOrder.Checked == true)
            {
                // Wait(true) disables the form before the synchronous request, and each normal
                // exit below calls Wait(false) before showing its message.
                Wait(true);

                string certificates = null;
                // certificates comes back non-null only when the response already carried issued
                // certificates. The return value is either a ref or an error text.
                string orderNumber = placeOrder(MainForm.userLoginResponse, firstName, lastName, emailAddress, phoneNo, country, out certificates);
                // The returned string is written to the console, whether it is a ref or an error
                // text.
                Console.WriteLine("Order No : " + orderNumber);
                // Both request methods return either the order ref or a readable error text. A ref
                // beginning with "co" is therefore the only success test, and any other string is
                // shown as the error.
                if (orderNumber.StartsWith("co"))
                {
                    if (_setting == null)
                    {
                        // A form built from a raw CSR has no setting yet. It is looked up by exact
                        // CSR text, so the CSR must already be saved in Settings.
                        _setting = Settings.Load().Find((x) => { return x.CSRContent == _csr; });
                    }
                    // A null certificates value means the order was accepted but not issued yet,
                    // so only the ref and a submitted status are stored.
                    if (certificates == null)
                    {
                        _setting.SentToCA = true;
                        _setting.CertificateOrderRef = orderNumber;
                        // No certificate has come back yet, so only the order ref is recorded. The
                        // status strings are compared with Equals further down, so their exact
                        // text is part of the logic.
                        _setting.CertificateStatus = "DormeNix Order Submitted";
                        Settings.UpdateSetting(_setting);
                        Wait(false);
                        Utils.Inform("Successfully placed the order to DormeNix");
                    }
                    else
                    {
                        // successfulMessage starts as the issued text and is replaced each time a
                        // later step succeeds.
                        string successfulMessage = null;
                        X509Certificate2 certificate = null;
                        // SentToCA, the ref, the PKCS#7 and the issued status are saved before any
                        // parsing. An exception thrown while parsing or installing therefore still
                        // leaves these values in Settings.
                        _setting.SentToCA = true;
                        _setting.CertificateOrderRef = orderNumber;
                        _setting.Pkcs7 = certificates;
                        _setting.CertificateStatus = Utils.CertificateIssued;
                        Settings.UpdateSetting(_setting);
                        Logger.Log(null, "Certificate issued for certificate order : " + _setting.CertificateOrderRef);
                        successfulMessage = ("Certificate issued for certificate order : " + _setting.CertificateOrderRef);

                        // Writes the full base64 PKCS#7 text to the log.
                        Logger.Log(null, certificates);

                        // Auto install defaults to on when no settings file is present.
                        bool isAutoInstallEnabled = true;

                        if (File.Exists("autoInstallSettings.bin"))
                        {
                            // The file is read relative to the current working directory, and a
                            // missing file means auto install is on. Convert.ToBoolean accepts
                            // only "True" or "False", in any case and with surrounding whitespace;
                            // any other content throws.
                            isAutoInstallEnabled = Convert.ToBoolean(File.ReadAllText("autoInstallSettings.bin"));
                        }
                        // With auto install off, install and deploy are skipped and only the
                        // issued message is shown.
                        if (isAutoInstallEnabled == true)
                        {
                            // The status was set just above, so this holds here. The check keeps
                            // the install step tied to that state.
                            if (_setting.CertificateStatus.Equals(Utils.CertificateIssued))
                            {
                                // netCertificates receives every certificate found in the PKCS#7,
                                // converted to the .NET type.
                                List<X509Certificate2> netCertificates = new List<X509Certificate2>();
                                byte[] bytes = null;
                                // Bare base64 is tried first, which is what the request methods
                                // produce. The fallback strips the PKCS7 armor, and
                                // FromBase64String skips the line breaks left inside.
                                try
                                {
                                    bytes = Convert.FromBase64String(certificates);
                                }
                                catch (Exception)
                                {
                                    bytes = Convert.FromBase64String(certificates.Replace("-----BEGIN PKCS7-----", "").Replace("-----END PKCS7-----", ""));
                                }

                                Org.BouncyCastle.X509.X509Certificate bouncyCertificate;
                                System.Security.Cryptography.X509Certificates.X509Certificate netCertificate;
                                // CmsSignedData parses the DER bytes. Data that is not CMS throws
                                // here, outside any catch.
                                CmsSignedData cmsSignedData = new CmsSignedData(bytes);
                                // The empty X509CertStoreSelector matches every certificate in the
                                // collection, and each match is converted and appended to
                                // netCertificates.
                                foreach (object o in new ArrayList(cmsSignedData.GetCertificates("Collection").GetMatches(new X509CertStoreSelector())))
                                {
                                    bouncyCertificate = o as Org.BouncyCastle.X509.X509Certificate;
                                    // DotNetUtilities converts the BouncyCastle certificate to a
                                    // .NET certificate. X509Certificate2 wraps it so it can be
                                    // merged and compared with store entries.
                                    netCertificate = DotNetUtilities.ToX509Certificate(bouncyCertificate);
                                    netCertificates.Add(new X509Certificate2(netCertificate));
                                }
                                // The first certificate from the PKCS#7 collection is taken as the
                                // issued one. It is the one merged with the stored private key and
                                // later looked up in the store. An empty collection throws here.
                                certificate = netCertificates[0];
                                // The setting was already saved as "Certificate Issued" with the
                                // PKCS#7 before this call. On failure the record therefore keeps
                                // the certificate, even though nothing was installed.
                                if (CSR.MergeCertificateWithPrivateKey(netCertificates[0], _setting) == false)
                                {
                                    // The return leaves the form open, with the status still saved
                                    // as issued.
                                    Wait(false);
                                    Utils.Warn("Unable to insatll certificate");
                                    return;
                                }
                                Logger.Log(null, "Successfully installed issued certificate to Windows key store");
                                // The same PKCS#7 text is written again, and the status moves to
                                // installed, the state the SSH step below checks.
                                _setting.Pkcs7 = certificates;
                                _setting.CertificateStatus = Utils.CertificateInstalled;
                                Settings.UpdateSetting(_setting);
                                Logger.Log(null, "Certificate installed for certificate order : " + _setting.CertificateOrderRef);
                                successfulMessage = ("Certificate isssued and installed for certificate order : " + _setting.CertificateOrderRef);
                            }
                            // Deployment runs only after a successful install in this same call.
                            // The action is matched on its exact, case-sensitive name, and every
                            // matching action is deployed.
                            if (_setting.SshAction != null && _setting.CertificateStatus.Equals(Utils.CertificateInstalled))
                            {
                                // Every saved SSH action is loaded and compared by name with the
                                // one stored on the setting.
                                foreach (var action in Helpers.DeploySshSettings.LoadSshSettings())
                                {
                                    if (action.ActionName.Equals(_setting.SshAction))
                                    {
                                        // The copy is taken from the LocalMachine personal store
                                        // because the one parsed from PKCS#7 has no private key.
                                        // X509Certificate.Equals matches on issuer and serial
                                        // number, so the merged certificate is found even though
                                        // it is a different instance.
                                        X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                                        // The store is opened read-only, so this step only reads
                                        // it.
                                        store.Open(OpenFlags.ReadOnly);
                                        var certEnum = store.Certificates.GetEnumerator();

                                        while (certEnum.MoveNext())
                                        {
                                            X509Certificate2 selCert = certEnum.Current;
                                            if (selCert.Equals(certificate))
                                            {
                                                // The store copy, which carries the private key, is
                                                // passed along with the action's host, user, key,
                                                // key password, commands and copy paths. Only a true
                                                // result advances the status to deployed.
                                                if (MainForm.deploy(action.ActionName, action.Hostname, action.Username, action.SshKey, action.PreDeployCommands, action.CopyCertLocation, action.CopyKeyLocation, action.PostDeployCommands, action.SshKeyPassword, selCert, true) == true)
                                                {
                                                    _setting.Pkcs7 = certificates;
                                                    _setting.CertificateStatus = Utils.CertificateDeployed;
                                                    Settings.UpdateSetting(_setting);
                                                    Logger.Log(null, "Certificate installed and deployed for certificate order : " + _setting.CertificateOrderRef);
                                                    successfulMessage = ("Certificate issued, installed and deployed for certificate order : " + _setting.CertificateOrderRef + ", SSH Action : " + _setting.SshAction);
                                                }
                                            }
                                        }
                                        // The store is closed only after the whole collection has
                                        // been scanned, so every entry that matches is deployed in
                                        // turn.
                                        store.Close();
                                    }
                                }
                            }
                        }
                        // successfulMessage reflects the furthest step reached: issued, installed
                        // or deployed.
                        Wait(false);
                        // Shows the message of the furthest step reached. This also runs when auto
                        // install is off.
                        Utils.Inform(successfulMessage);
                    }
                }
                else
                {
                    // The form is re-enabled, and the text from placeOrder is shown as the error,
                    // such as field error lines or the connection failure text.
                    Wait(false);
                    Utils.Error(orderNumber);
                    return;
                }
                // The form closes only after a success. On an error it stays open with the entered
                // data so the user can try again.
                this.Close();
                return;
            }

            // The existing-voucher path. Validation above has already made sure
            // cbOrders.SelectedItem is non-null here.
            Wait(true);

            string certificates2 = null;
            // Same flow as a new order, but the CSR goes against the voucher picked in cbOrders.
            string orderNumber2 = sendCsrExistingOrder(cbOrders.SelectedItem.ToString(), firstName, lastName, emailAddress, phoneNo, country, out certificates2);
            Console.WriteLine("Order No : " + orderNumber2);
            // The same "co" prefix test separates a ref from an error text.
            if (orderNumber2.StartsWith("co"))
            {
                if (_setting == null)
                {
                    // Same lookup by exact CSR text as in the new-order branch.
                    _setting = Settings.Load().Find((x) => { return x.CSRContent == _csr; });
                }
                if (certificates2 == null)
                {
                    _setting.SentToCA = true;
                    _setting.CertificateOrderRef = orderNumber2;
                    // Same status text as in the new-order branch; the status comparisons depend
                    // on its exact wording.
                    _setting.CertificateStatus = "DormeNix Order Submitted";
                    Settings.UpdateSetting(_setting);
                    Wait(false);
                    // The message names the ref returned by the service, not the list entry text.
                    Utils.Inform("Successfully submitted CSR against order " + orderNumber2 + " to DormeNix");
                }
                else
                {
                    string successfulMessage = null;
                    X509Certificate2 certificate = null;
                    // As in the new-order branch, the issued state and the PKCS#7 are saved before
                    // any parsing.
                    _setting.SentToCA = true;
                    _setting.CertificateOrderRef = orderNumber2;
                    _setting.Pkcs7 = certificates2;
                    _setting.CertificateStatus = Utils.CertificateIssued;
                    Settings.UpdateSetting(_setting);
                    Logger.Log(null, "Certificate issued for certificate order : " + _setting.CertificateOrderRef);
                    successfulMessage = ("Certificate issued for certificate order : " + _setting.CertificateOrderRef);

                    bool isAutoInstallEnabled = true;

                    if (File.Exists("autoInstallSettings.bin"))
                    {
                        // Same working-directory file and the same True/False parsing rules as in
                        // the new-order branch.
                        isAutoInstallEnabled = Convert.ToBoolean(File.ReadAllText("autoInstallSettings.bin"));
                    }
                    if (isAutoInstallEnabled == true)
                    {
                        if (_setting.CertificateStatus.Equals(Utils.CertificateIssued))
                        {
                            List<X509Certificate2> netCertificates = new List<X509Certificate2>();
                            byte[] bytes = null;
                            try
                            {
                                bytes = Convert.FromBase64String(certificates2);
                            }
                            catch (Exception)
                            {
                                // Fallback for armored PKCS#7 text, the same as in the new-order
                                // branch.
                                bytes = Convert.FromBase64String(certificates2.Replace("-----BEGIN PKCS7-----", "").Replace("-----END PKCS7-----", ""));
                            }

                            Org.BouncyCastle.X509.X509Certificate bouncyCertificate;
                            System.Security.Cryptography.X509Certificates.X509Certificate netCertificate;
                            CmsSignedData cmsSignedData = new CmsSignedData(bytes);
                            foreach (object o in new ArrayList(cmsSignedData.GetCertificates("Collection").GetMatches(new X509CertStoreSelector())))
                            {
                                bouncyCertificate = o as Org.BouncyCastle.X509.X509Certificate;
                                netCertificate = DotNetUtilities.ToX509Certificate(bouncyCertificate);
                                netCertificates.Add(new X509Certificate2(netCertificate));
                            }
                            // The first certificate of the collection is the one merged and later
                            // matched in the store. An empty collection throws on this line.
                            certificate = netCertificates[0];
                            // On failure the record stays at issued, with its PKCS#7.
                            if (CSR.MergeCertificateWithPrivateKey(netCertificates[0], _setting) == false)
                            {
                                Wait(false);
                                Utils.Warn("Unable to insatll certificate");
                                return;
                            }
                            Logger.Log(null, "Successfully installed issued certificate to Windows key store");
                            _setting.Pkcs7 = certificates2;
                            _setting.CertificateStatus = Utils.CertificateInstalled;
                            Settings.UpdateSetting(_setting);
                            Logger.Log(null, "Certificate installed for certificate order : " + _setting.CertificateOrderRef);
                            successfulMessage = ("Certificate isssued and installed for certificate order : " + _setting.CertificateOrderRef);
                        }
                        // Deployment runs only when an SSH action name is set and the install
                        // above succeeded in this same call.
                        if (_setting.SshAction != null && _setting.CertificateStatus.Equals(Utils.CertificateInstalled))
                        {
                            foreach (var action in Helpers.DeploySshSettings.LoadSshSettings())
                            {
                                if (action.ActionName.Equals(_setting.SshAction))
                                {
                                    // The store copy is needed for deployment because it carries
                                    // the merged private key.
                                    X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                                    store.Open(OpenFlags.ReadOnly);
                                    var certEnum = store.Certificates.GetEnumerator();

                                    while (certEnum.MoveNext())
                                    {
                                        X509Certificate2 selCert = certEnum.Current;
                                        if (selCert.Equals(certificate))
                                        {
                                            // A true result moves the status to deployed and sets
                                            // the message to the deployed text.
                                            if (MainForm.deploy(action.ActionName, action.Hostname, action.Username, action.SshKey, action.PreDeployCommands, action.CopyCertLocation, action.CopyKeyLocation, action.PostDeployCommands, action.SshKeyPassword, selCert, true) == true)
                                            {
                                                _setting.Pkcs7 = certificates2;
                                                _setting.CertificateStatus = Utils.CertificateDeployed;
                                                Settings.UpdateSetting(_setting);
                                                Logger.Log(null, "Certificate installed and deployed for certificate order : " + _setting.CertificateOrderRef);
                                                successfulMessage = ("Certificate issued, installed and deployed for certificate order : " + _setting.CertificateOrderRef + ", SSH Action : " + _setting.SshAction);
                                            }
                                        }
                                    }
                                    // Closed only after every entry has been scanned.
                                    store.Close();
                                }
                            }
                        }
                    }
                    Wait(false);
                    Utils.Inform(successfulMessage);
                }
            }
            else
            {
                // Shows the error text from sendCsrExistingOrder, for example one "field :
                // message" line per error.
                Wait(false);
                Utils.Error(orderNumber2);
                return;
            }
            // Reached only after a success, so a failure above leaves the form open for another
            // try.
            this.Close();
            return;
        }


        /// <summary>
        /// Returns the order ref on success, or an error text otherwise. certificates holds a
        /// base64 PKCS#7 only when the certificate is issued, and is null otherwise.
        /// </summary>
        private string sendCsrExistingOrder(string orderNo, string cont_firstName, string cont_lastName, string cont_email, string cont_phoneNo, string cont_country, out string certificates)
        {
            // The key pair comes from MainForm's static login, which the click handler sets before
            // calling this method.
            string accountKey = MainForm.userLoginResponse.AccountKey;
            string secretKey = MainForm.userLoginResponse.SecretKey;

            // The PEM armor is stripped before base64 decoding. The subject fields of the CSR
            // supply the organization and address data, so those values come from the CSR, not
            // from the form's contact fields.
            CertificationRequestInfo certificationRequestInfo = new Pkcs10CertificationRequest(Base64.Decode(_csr.Replace("-----BEGIN CERTIFICATE REQUEST-----", "").Replace("-----END CERTIFICATE REQUEST-----", ""))).GetCertificationRequestInfo();

            // Each subject value comes from its own ParseCSRInfo call on the same parsed request.
            string orga = CSR.ParseCSRInfo(certificationRequestInfo).Organization;
            string city = CSR.ParseCSRInfo(certificationRequestInfo).City;
            string state = CSR.ParseCSRInfo(certificationRequestInfo).State;
            string country = CSR.ParseCSRInfo(certificationRequestInfo).Country;
            string streetAddress = CSR.ParseCSRInfo(certificationRequestInfo).Street;
            string postalCode = CSR.ParseCSRInfo(certificationRequestInfo).PostalCode;

            // The base address comes from Utils.TestApiAddress, and the resource path below is
            // relative to it.
            RestClient client = new RestClient(Utils.TestApiAddress());

            // "{ref}" is a URL segment placeholder. It is filled by AddUrlSegment once the list
            // text has been cut back to the bare ref.
            RestRequest request = new RestRequest("certificate/{ref}");

            // 60000 ms, so the request gives up after 60 seconds.
            request.Timeout = 60000;
            if (orderNo.Contains("["))
            {
                // Entries in cbOrders read "ref [CN=name]". Cutting one character before "[" also
                // drops the separating space, so "co123 [CN=example.com]" becomes "co123". Entries
                // without "[", such as a bare ref or the "No Order Exists" placeholder, are sent
                // unchanged.
                orderNo = orderNo.Substring(0, orderNo.IndexOf("[") - 1);
            }
            // The bare ref replaces the placeholder, so "co123" produces the path
            // "certificate/co123".
            request.AddUrlSegment("ref", orderNo);
            request.Method = Method.POST;

            // The contact values are taken as typed on the form. country is the code selected in
            // cbCountry, not the CSR's country.
            var contacts = new Dictionary<string, string>();
            contacts.Add("first_name", cont_firstName);
            contacts.Add("last_name", cont_lastName);
            contacts.Add("email", cont_email);
            contacts.Add("phone", cont_phoneNo);
            contacts.Add("country", cont_country);


            var all = new Dictionary<string, object>();
            // The contact fields are nested under "all" inside "contacts".
            all.Add("all", contacts);



            // The body's top-level keys. The result looks like {"account_key": ..., "contacts":
            // {"all": {"first_name": ...}}, "csr": ...}.
            var payload = new Dictionary<string, object>();
            payload.Add("account_key", accountKey);
            payload.Add("secret_key", secretKey);
            // server_software is always sent as the string "1".
            payload.Add("server_software", "1");
            payload.Add("organization_name", orga);
            payload.Add("locality_name", city);
            payload.Add("state_or_province_name", state);
            payload.Add("street_address_1", streetAddress);
            payload.Add("postal_code", postalCode);
            payload.Add("country_name", country);
            payload.Add("contacts", all);
            // The CSR is sent as stored, PEM armor included, even though the armor was stripped
            // for local parsing.
            payload.Add("csr", _csr);

            // AddJsonBody serialises the dictionary, nested dictionaries included, into the
            // request's JSON body.
            request.AddJsonBody(payload);

            // Data is null when nothing could be deserialised, which covers a failed connection
            // and the 60 s timeout.
            var result = client.Execute<Dictionary<string, object>>(request).Data;
            // A null result returns the connection failure text with certificates set to null.
            if (result == null)
            {
                certificates = null;
                return "Failed to connect to DormeNix server or request timed out";
            }
            if (result.ContainsKey("ref"))
            {
                // A response with "ref" must also carry a "certificates" key, which is null while
                // the certificate is not issued yet. The indexer throws on a missing key.
                if (result["certificates"] != null)
                {
                    // The certificates value from the service is expected to be PEM text with one
                    // or more BEGIN CERTIFICATE blocks.
                    certificates = result["certificates"].ToString();

                    // Splitting on the BEGIN marker and putting it back on each piece gives one
                    // PEM block per certificate. RemoveEmptyEntries drops the empty piece before
                    // the first marker. The text must start with the marker, because anything
                    // before it becomes a piece of its own.
                    string[] split = certificates.Split(new string[] { "-----BEGIN CERTIFICATE-----" }, StringSplitOptions.RemoveEmptyEntries);
                    // Holds the BouncyCastle certificates that the collection store below wraps
                    // for the CMS generator.
                    IList certificateChain = new ArrayList();
                    foreach (string piece in split)
                    {
                        // Each piece still ends with its END marker, so adding the BEGIN marker
                        // back rebuilds a complete PEM block. For example, two blocks give two
                        // pieces and two chain certificates. A piece that does not parse throws
                        // here.
                        X509Certificate2 chainCertificate = new X509Certificate2(Encoding.ASCII.GetBytes("-----BEGIN CERTIFICATE-----" + piece));
                        // Converted to the BouncyCastle form, which the X509 collection store
                        // requires.
                        certificateChain.Add(DotNetUtilities.FromX509Certificate(chainCertificate));
                    }
                    // The chain is repackaged as a certs-only PKCS#7 with empty content and no
                    // signers, then base64 encoded. This is the form stored in Pkcs7 and parsed
                    // back by the click handler. Certificate order follows the response.
                    CmsSignedDataGenerator cmsSignedDataGenerator = new CmsSignedDataGenerator();
                    // Empty content, so no data is carried and the structure holds only the
                    // certificates.
                    CmsProcessableByteArray contentBytes = new CmsProcessableByteArray(Encoding.ASCII.GetBytes(""));
                    // "Certificate/Collection" is the BouncyCastle store type that wraps an
                    // in-memory list.
                    IX509Store certificateStore = X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(certificateChain));
                    cmsSignedDataGenerator.AddCertificates(certificateStore);
                    CmsSignedData signedData = cmsSignedDataGenerator.Generate(contentBytes);
                    // The service's PEM text is replaced by this base64 of the DER-encoded PKCS#7,
                    // which is what the caller stores and parses.
                    certificates = Convert.ToBase64String(signedData.GetEncoded());
                }
                else
                {
                    // A ref without certificates marks an order that was submitted but is not
                    // issued yet.
                    certificates = null;
                }
                // The ref is returned whether or not certificates were present, and the caller
                // tests it for the "co" prefix.
                return result["ref"].ToString();
            }
            else if (result.ContainsKey("errors"))
            {
                var errors = new StringBuilder();

                // "errors" maps each field name to a list of messages. Each pair becomes one
                // "field : message" line.
                foreach (var error in (Dictionary<string, object>)result["errors"])
                {
                    string errorKey = error.Key;

                    // The casts need a dictionary for "errors" and a list for each field's value;
                    // any other shape throws InvalidCastException.
                    foreach (var errorValue in (List<object>)error.Value)
                    {
                        // For example, {"errors":{"csr":["is invalid"]}} produces "csr : is
                        // invalid" followed by a line break.
                        errors.Append(errorKey + " : " + errorValue + "\r\n");
                    }
                }
                certificates = null;
                return errors.ToString();
            }

            // Every path without a ref clears certificates before returning its text.
            certificates = null;
            // When the response has neither ref nor errors, response_code and message must both be
            // present, or the indexer throws.
            return "Response Code : " + result["response_code"] + " - Reponse message : " + result["message"];
        }



        /// <summary>
        /// Same return contract as sendCsrExistingOrder, but it also sends the product code and
        /// validity period for a new order.
        /// </summary>
        private string placeOrder(UserLoginResponse userLoginResponse, string cont_firstName, string cont_lastName, string cont_email, string cont_phoneNo, string cont_country, out string certificates)
        {
            // The key pair is read from MainForm's static login, as in sendCsrExistingOrder.
            string accountKey = MainForm.userLoginResponse.AccountKey;
            string secretKey = MainForm.userLoginResponse.SecretKey;
            // cbValidity.SelectedItem must be non-null; the product handlers and the Shown handler
            // set an index. For example, "1 year" becomes "365".
            string period = GetPeriod(cbValidity.SelectedItem.ToString());

            // Same CSR parsing and subject extraction as in sendCsrExistingOrder.
            CertificationRequestInfo certificationRequestInfo = new Pkcs10CertificationRequest(Base64.Decode(_csr.Replace("-----BEGIN CERTIFICATE REQUEST-----", "").Replace("-----END CERTIFICATE REQUEST-----", ""))).GetCertificationRequestInfo();

            string orga = CSR.ParseCSRInfo(certificationRequestInfo).Organization;
            string city = CSR.ParseCSRInfo(certificationRequestInfo).City;
            string state = CSR.ParseCSRInfo(certificationRequestInfo).State;
            string country = CSR.ParseCSRInfo(certificationRequestInfo).Country;
            string streetAddress = CSR.ParseCSRInfo(certificationRequestInfo).Street;
            string postalCode = CSR.ParseCSRInfo(certificationRequestInfo).PostalCode;

            RestClient client = new RestClient(Utils.TestApiAddress());

            // New orders are posted to the "certificates" path rather than to a single
            // "certificate/{ref}".
            RestRequest request = new RestRequest("certificates");

            // Same 60-second timeout as sendCsrExistingOrder.
            request.Timeout = 60000;

            request.Method = Method.POST;

            var contacts = new Dictionary<string, string>();
            contacts.Add("first_name", cont_firstName);
            contacts.Add("last_name", cont_lastName);
            contacts.Add("email", cont_email);
            contacts.Add("phone", cont_phoneNo);
            contacts.Add("country", cont_country);


            var all = new Dictionary<string, object>();
            all.Add("all", contacts);



            var payload = new Dictionary<string, object>();

            payload.Add("account_key", accountKey);

            payload.Add("secret_key", secretKey);

            // productCode holds the value last written by a product radio handler, or "104" for
            // the designer's Trial default.
            payload.Add("product", productCode);

            // For example, "2 years" is sent as "730".
            payload.Add("period", period);

            payload.Add("server_software", "1");

            payload.Add("organization_name", orga);
            payload.Add("locality_name", city);
            payload.Add("state_or_province_name", state);
            payload.Add("street_address_1", streetAddress);
            payload.Add("postal_code", postalCode);
            payload.Add("country_name", country);
            payload.Add("contacts", all);
            payload.Add("csr", _csr);

            request.AddJsonBody(payload);

            // The result is handled the same way as in sendCsrExistingOrder: null data, a ref with
            // optional certificates, an errors map, or a response code and message.
            var result = client.Execute<Dictionary<string, object>>(request).Data;
            if (result == null)
            {
                certificates = null;
                return "Failed to connect to DormeNix server or request timed out";
            }
            if (result.ContainsKey("ref"))
            {
                if (result["certificates"] != null)
                {
                    certificates = result["certificates"].ToString();

                    string[] split = certificates.Split(new string[] { "-----BEGIN CERTIFICATE-----" }, StringSplitOptions.RemoveEmptyEntries);
                    IList certificateChain = new ArrayList();
                    foreach (string piece in split)
                    {
                        X509Certificate2 chainCertificate = new X509Certificate2(Encoding.ASCII.GetBytes("-----BEGIN CERTIFICATE-----" + piece));
                        certificateChain.Add(DotNetUtilities.FromX509Certificate(chainCertificate));
                    }
                    CmsSignedDataGenerator cmsSignedDataGenerator = new CmsSignedDataGenerator();
                    CmsProcessableByteArray contentBytes = new CmsProcessableByteArray(Encoding.ASCII.GetBytes(""));
                    IX509Store certificateStore = X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(certificateChain));
                    cmsSignedDataGenerator.AddCertificates(certificateStore);
                    CmsSignedData signedData = cmsSignedDataGenerator.Generate(contentBytes);
                    // The same certs-only PKCS#7 repackaging, base64 encoded, that the click
                    // handler parses.
                    certificates = Convert.ToBase64String(signedData.GetEncoded());
                }
                else
                {
                    certificates = null;
                }
                return result["ref"].ToString();
            }
            else if (result.ContainsKey("errors"))
            {
                var errors = new StringBuilder();

                foreach (var error in (Dictionary<string, object>)result["errors"])
                {
                    string errorKey = error.Key;

                    foreach (var errorValue in (List<object>)error.Value)
                    {
                        errors.Append(errorKey + " : " + errorValue + "\r\n");
                    }
                }
                certificates = null;
                return errors.ToString();
            }

            certificates = null;
            // Fallback text when the response has neither a ref nor errors.
            return "Response Code : " + result["response_code"] + " - Reponse message : " + result["message"];
        }

        /// <summary>
        /// Fills the country and order lists when the form is first shown. It reads the keys from
        /// MainForm, so a login must already exist.
        /// </summary>
        private void SendCSRForm_Shown(object sender, EventArgs e)
        {
            // Binding the list replaces the two items the designer adds. DisplayMember shows Name,
            // and ValueMember makes SelectedValue the Code that the click handler reads.
            cbCountry.DataSource = Country.Countries;
            // The current region name, upper-cased, is matched against the country codes. When
            // nothing matches, the first country is selected.
            string userCode = System.Globalization.RegionInfo.CurrentRegion.Name.ToUpper();
            // For example, a current region named "US" selects the country whose Code is "US". An
            // unmatched name gives -1, and the next line then picks index 0.
            int userIndex = Country.Countries.FindIndex((x) => { return x.Code == userCode; });
            cbCountry.SelectedIndex = userIndex < 0 ? 0 : userIndex;

            // Index 2 is "90 days" in the trial list the designer preloads.
            cbValidity.SelectedIndex = 2;
            // Checking radioExistingOrder raises its CheckedChanged handler, which sets the same
            // enabled states that the following lines set directly.
            radioExistingOrder.Checked = true;
            cbOrders.Enabled = true;
            rbTrial.Enabled = false;
            rbBasic.Enabled = false;
            rbPremium.Enabled = false;
            rbHighAssurance.Enabled = false;
            rbWildcardSsl.Enabled = false;
            rbEnterpriseEvSsl.Enabled = false;
            rbEvUcc.Enabled = false;
            rbUcc.Enabled = false;
            cbValidity.Enabled = false;

            // Same base address as the request methods.
            RestClient client = new RestClient(Utils.TestApiAddress());

            // The form is disabled during the synchronous listing request.
            Wait(true);

            // Only page 1, with up to 1000 orders, is requested, so orders beyond that are not
            // listed. The search limits the list to the named products.
            RestRequest request = new RestRequest("certificates?account_key={account_key}&secret_key={secret_key}&page=1&per_page=1000&fields=ref,common_name&search=product:basicssl,premiumssl,wildcard,ucc,evucc,highassurance");

            // 50000 ms, so the listing gives up after 50 seconds, sooner than the 60 seconds used
            // for sending.
            request.Timeout = 50000;

            // The key pair fills the placeholders in the query string.
            request.AddOrUpdateParameter("account_key", MainForm.userLoginResponse.AccountKey, ParameterType.QueryString);
            // Both keys are added as query parameters, so they travel in the request URL.
            request.AddOrUpdateParameter("secret_key", MainForm.userLoginResponse.SecretKey, ParameterType.QueryString);

            // The response is an array of objects, and an error comes back as an element without
            // "ref".
            var result = client.Execute<JsonArray>(request).Data;
            // The form is re-enabled before any message or return below.
            Wait(false);
            // A null result closes the form at once, so no order can be sent from it.
            if (result == null)
            {
                Utils.Error("Failed to connect to DormeNix server or request timed out");
                Close();
                return;
            }
            // Each element is cast to a dictionary, and an element of any other shape throws
            // InvalidCastException.
            foreach (Dictionary<string, object> dict in result)
            {
                if (dict.ContainsKey("ref"))
                {
                    // For example, ref "co123" with common name "example.com" becomes the entry
                    // "co123 [CN=example.com]".
                    if (dict["common_name"] != null)
                    {
                        // This "ref [CN=name]" format is what sendCsrExistingOrder cuts back to
                        // the bare ref.
                        cbOrders.Items.Add(dict["ref"] + " [CN=" + dict["common_name"] + "]");
                    }
                    else
                    {
                        // A null common name gives the bare ref, which sendCsrExistingOrder sends
                        // unchanged.
                        cbOrders.Items.Add(dict["ref"]);
                    }
                }
                else
                {
                    if (dict.ContainsKey("errors"))
                    {
                        // Same errors map shape as in the request methods, and the same casts.
                        foreach (var error in (Dictionary<string, object>)dict["errors"])
                        {
                            string errorKey = error.Key;

                            foreach (var errorValue in (List<object>)error.Value)
                            {
                                Utils.Error(errorKey + " : " + errorValue + "\r\n");
                                // The first error message ends loading. Entries already added stay
                                // in the list, and no order is selected.
                                return;
                            }
                        }
                    }
                    else
                    {
                        // An element with neither ref nor errors must carry response_code and
                        // message, or the indexer throws. Loading stops after this message.
                        Utils.Error("Response Code : " + dict["response_code"] + " - Reponse message : " + dict["message"]);
                        return;
                    }
                }
            }
            // Also true when the response array was empty.
            if (cbOrders.Items.Count == 0)
            {
                // The placeholder keeps SelectedIndex 0 valid when there are no orders. Its text
                // is what gets sent if the user submits anyway.
                cbOrders.Items.Add("No Order Exists");
            }
            // Selecting index 0 makes cbOrders.SelectedItem non-null for the click handler's
            // existing-order check.
            cbOrders.SelectedIndex = 0;
        }

        /// <summary>
        /// Closes without sending anything or changing Settings.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// CheckedChanged fires both when the button is checked and when it is unchecked. The list
        /// is rebuilt only on check, but SelectedIndex, btnPricingInfo and productCode are written
        /// in both cases.
        /// </summary>
        private void rbTrial_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTrial != null && rbTrial.Checked)
            {
                cbValidity.Items.Clear();
                cbValidity.Items.AddRange(new object[]{
                     "30 days",
                     "60 days",
                     "90 days"});
            }
            // Index 2 is "90 days" in the three-item list.
            cbValidity.SelectedIndex = 2;
            btnPricingInfo.Enabled = false;
            // "104" is sent as the product by placeOrder while Trial is chosen, and
            // btnPricingInfo_Click has no branch for it.
            productCode = "104";
        }

        /// <summary>
        /// Same pattern as rbTrial_CheckedChanged, with a five-item yearly list. Index 1 selects "2
        /// years", which GetPeriod turns into "730".
        /// </summary>
        private void rbBasic_CheckedChanged(object sender, EventArgs e)
        {
            if (rbBasic != null && rbBasic.Checked)
            {
                cbValidity.Items.Clear();
                cbValidity.Items.AddRange(new object[]{
                     "1 year",
                     "2 years",
                     "3 years",
                     "4 years",
                     "5 years"});
            }
            cbValidity.SelectedIndex = 1;
            btnPricingInfo.Enabled = true;
            productCode = "106";
        }

        /// <summary>
        /// Same five-item list and default as Basic; only productCode differs.
        /// </summary>
        private void rbPremium_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPremium != null && rbPremium.Checked)
            {
                cbValidity.Items.Clear();
                cbValidity.Items.AddRange(new object[]{
                     "1 year",
                     "2 years",
                     "3 years",
                     "4 years",
                     "5 years"});
            }
            cbValidity.SelectedIndex = 1;
            btnPricingInfo.Enabled = true;
            productCode = "107";
        }

        /// <summary>
        /// Same five-item list and default; productCode "103" is sent.
        /// </summary>
        private void rbHighAssurance_CheckedChanged(object sender, EventArgs e)
        {
            if (rbHighAssurance != null && rbHighAssurance.Checked)
            {
                cbValidity.Items.Clear();
                cbValidity.Items.AddRange(new object[]{
                     "1 year",
                     "2 years",
                     "3 years",
                     "4 years",
                     "5 years"});
            }
            cbValidity.SelectedIndex = 1;
            btnPricingInfo.Enabled = true;
            productCode = "103";
        }

        /// <summary>
        /// Same five-item list and default; productCode "105" is sent.
        /// </summary>
        private void rbWildcardSsl_CheckedChanged(object sender, EventArgs e)
        {
            if (rbWildcardSsl != null && rbWildcardSsl.Checked)
            {
                cbValidity.Items.Clear();
                cbValidity.Items.AddRange(new object[]{
                     "1 year",
                     "2 years",
                     "3 years",
                     "4 years",
                     "5 years"});
            }
            cbValidity.SelectedIndex = 1;
            btnPricingInfo.Enabled = true;
            productCode = "105";
        }

        /// <summary>
        /// Only two choices, so index 1 selects "2 years", the longest listed.
        /// </summary>
        private void rbEnterpriseEvSsl_CheckedChanged(object sender, EventArgs e)
        {
            if (rbEnterpriseEvSsl != null && rbEnterpriseEvSsl.Checked)
            {
                cbValidity.Items.Clear();
                cbValidity.Items.AddRange(new object[]{
                     "1 year",
                     "2 years"});
            }
            cbValidity.SelectedIndex = 1;
            btnPricingInfo.Enabled = true;
            productCode = "102";
        }

        /// <summary>
        /// Same two-item list as Enterprise EV; productCode "100" is sent.
        /// </summary>
        private void rbEvUcc_CheckedChanged(object sender, EventArgs e)
        {
            if (rbEvUcc != null && rbEvUcc.Checked)
            {
                cbValidity.Items.Clear();
                cbValidity.Items.AddRange(new object[]{
                     "1 year",
                     "2 years"});
            }
            cbValidity.SelectedIndex = 1;
            btnPricingInfo.Enabled = true;
            productCode = "100";
        }

        /// <summary>
        /// Five-item list with "2 years" preselected; productCode "101" is sent.
        /// </summary>
        private void rbUcc_CheckedChanged(object sender, EventArgs e)
        {
            if (rbUcc != null && rbUcc.Checked)
            {
                cbValidity.Items.Clear();
                cbValidity.Items.AddRange(new object[]{
                     "1 year",
                     "2 years",
                     "3 years",
                     "4 years",
                     "5 years"});
            }
            cbValidity.SelectedIndex = 1;
            btnPricingInfo.Enabled = true;
            productCode = "101";
        }

        /// <summary>
        /// Maps validity text to a number of days. From 4 years on, one leap day is added: 4 years
        /// = 4 × 365 + 1 = 1461, and 5 years = 5 × 365 + 1 = 1826. Unknown text falls back to 730.
        /// Matching uses Contains, so the combo labels must keep these exact phrases.
        /// </summary>
        private string GetPeriod(string validity)
        {
            // Checks run from top to bottom and the first match wins. No label here contains
            // another label's phrase, so the order does not change the result.
            if (validity.Contains("30 days"))
            {
                return "30";
            }
            else if (validity.Contains("60 days"))
            {
                return "60";
            }
            else if (validity.Contains("90 days"))
            {
                return "90";
            }
            else if (validity.Contains("1 year"))
            {
                return "365";
            }
            else if (validity.Contains("2 years"))
            {
                return "730";
            }
            else if (validity.Contains("3 years"))
            {
                // 3 × 365 = 1095, with no leap day added below 4 years.
                return "1095";
            }
            else if (validity.Contains("4 years"))
            {
                return "1461";
            }
            else if (validity.Contains("5 years"))
            {
                return "1826";
            }
            return "730";
        }

        private void Wait(bool wait)
        {
            // The requests run synchronously on the UI thread. Disabling the form blocks input,
            // and DoEvents lets the change repaint before the call blocks.
            Enabled = !wait;
            // Raises the form to the front so the disabled state is visible while waiting.
            BringToFront();
            Application.DoEvents();
            // Wait cursor while busy, default cursor afterwards.
            Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default;
        }

        /// <summary>
        /// productCode picks the pricing form. Trial ("104") has none, and its handler disables the
        /// button.
        /// </summary>
        private void btnPricingInfo_Click(object sender, EventArgs e)
        {
            if (productCode.Equals("106"))
            {
                var form = new Forms.Pricing.BasicSslForm(cbValidity);
                form.ShowDialog();
            }
            else if (productCode.Equals("107"))
            {
                var form = new Forms.Pricing.PremiumSslForm(cbValidity);
                form.ShowDialog();
            }
            else if (productCode.Equals("103"))
            {
                var form = new Forms.Pricing.HighAssuranceSslForm(cbValidity);
                form.ShowDialog();
            }
            else if (productCode.Equals("105"))
            {
                var form = new Forms.Pricing.WildcardSslForm(cbValidity);
                form.ShowDialog();
            }
            else if (productCode.Equals("102"))
            {
                var form = new Forms.Pricing.EnterpriseEvSslForm(cbValidity);
                form.ShowDialog();
            }
            else if (productCode.Equals("100"))
            {
                var form = new Forms.Pricing.EnterpriseEvUccSslForm(cbValidity);
                form.ShowDialog();
            }
            else if (productCode.Equals("101"))
            {
                var form = new Forms.Pricing.MultidomainUccSslForm(cbValidity);
                form.ShowDialog();
            }
            else if (productCode.Equals("350"))
            {
                var form = new Forms.Pricing.CodeSigningForm(cbValidity);
                form.ShowDialog();
            }
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Existing vouchers enable only the order list, while a new order enables the product and
        /// validity choices instead.
        /// </summary>
        private void radioExistingOrder_CheckedChanged(object sender, EventArgs e)
        {
            // The handler ignores Checked, so it applies these states on uncheck as well.
            cbOrders.Enabled = true;
            rbTrial.Enabled = false;
            rbBasic.Enabled = false;
            rbPremium.Enabled = false;
            rbHighAssurance.Enabled = false;
            rbWildcardSsl.Enabled = false;
            rbEnterpriseEvSsl.Enabled = false;
            rbEvUcc.Enabled = false;
            rbUcc.Enabled = false;
            cbValidity.Enabled = false;
        }

        /// <summary>
        /// The reverse of radioExistingOrder_CheckedChanged. It also ignores Checked and runs the
        /// same way when the button is unchecked.
        /// </summary>
        private void radioNewOrder_CheckedChanged(object sender, EventArgs e)
        {
            cbOrders.Enabled = false;
            rbTrial.Enabled = true;
            rbBasic.Enabled = true;
            rbPremium.Enabled = true;
            rbHighAssurance.Enabled = true;
            rbWildcardSsl.Enabled = true;
            rbEnterpriseEvSsl.Enabled = true;
            rbEvUcc.Enabled = true;
            rbUcc.Enabled = true;
            cbValidity.Enabled = true;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only base.Dispose
            // releases the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendCSRForm));
            this.gbContatcInfo = new System.Windows.Forms.GroupBox();
            this.cbCountry = new System.Windows.Forms.ComboBox();
            this.lblCountry = new System.Windows.Forms.Label();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.lblPhone = new System.Windows.Forms.Label();
            this.txEmail = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblLastName = new System.Windows.Forms.Label();
            this.lblFirstName = new System.Windows.Forms.Label();
            this.txLastName = new System.Windows.Forms.TextBox();
            this.txFirstName = new System.Windows.Forms.TextBox();
            this.rbUcc = new System.Windows.Forms.RadioButton();
            this.rbEvUcc = new System.Windows.Forms.RadioButton();
            this.rbEnterpriseEvSsl = new System.Windows.Forms.RadioButton();
            this.rbWildcardSsl = new System.Windows.Forms.RadioButton();
            this.rbHighAssurance = new System.Windows.Forms.RadioButton();
            this.rbPremium = new System.Windows.Forms.RadioButton();
            this.rbBasic = new System.Windows.Forms.RadioButton();
            this.rbTrial = new System.Windows.Forms.RadioButton();
            this.gbOption = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnPricingInfo = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnPlaceOrder = new System.Windows.Forms.Button();
            this.cbValidity = new System.Windows.Forms.ComboBox();
            this.lblValidity = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioNewOrder = new System.Windows.Forms.RadioButton();
            this.cbOrders = new System.Windows.Forms.ComboBox();
            this.radioExistingOrder = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.gbContatcInfo.SuspendLayout();
            this.gbOption.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbContatcInfo
            // 
            this.gbContatcInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gbContatcInfo.Controls.Add(this.cbCountry);
            this.gbContatcInfo.Controls.Add(this.lblCountry);
            this.gbContatcInfo.Controls.Add(this.txtPhone);
            this.gbContatcInfo.Controls.Add(this.lblPhone);
            this.gbContatcInfo.Controls.Add(this.txEmail);
            this.gbContatcInfo.Controls.Add(this.lblEmail);
            this.gbContatcInfo.Controls.Add(this.lblLastName);
            this.gbContatcInfo.Controls.Add(this.lblFirstName);
            this.gbContatcInfo.Controls.Add(this.txLastName);
            this.gbContatcInfo.Controls.Add(this.txFirstName);
            this.gbContatcInfo.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.gbContatcInfo.Location = new System.Drawing.Point(12, 373);
            this.gbContatcInfo.Name = "gbContatcInfo";
            this.gbContatcInfo.Size = new System.Drawing.Size(718, 113);
            this.gbContatcInfo.TabIndex = 2;
            this.gbContatcInfo.TabStop = false;
            this.gbContatcInfo.Text = "Contact Information";
            // 
            // cbCountry
            // 
            this.cbCountry.DisplayMember = "Name";
            this.cbCountry.DropDownHeight = 120;
            this.cbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountry.FormattingEnabled = true;
            this.cbCountry.IntegralHeight = false;
            this.cbCountry.Items.AddRange(new object[] {
            "Romania",
            "Unites States"});
            this.cbCountry.Location = new System.Drawing.Point(244, 85);
            this.cbCountry.Name = "cbCountry";
            this.cbCountry.Size = new System.Drawing.Size(220, 21);
            this.cbCountry.TabIndex = 17;
            this.cbCountry.ValueMember = "Code";
            // 
            // lblCountry
            // 
            this.lblCountry.AutoSize = true;
            this.lblCountry.Location = new System.Drawing.Point(241, 69);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(48, 13);
            this.lblCountry.TabIndex = 9;
            this.lblCountry.Text = "Country";
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new System.Drawing.Point(14, 84);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(220, 22);
            this.txtPhone.TabIndex = 8;
            // 
            // lblPhone
            // 
            this.lblPhone.AutoSize = true;
            this.lblPhone.Location = new System.Drawing.Point(11, 68);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(58, 13);
            this.lblPhone.TabIndex = 7;
            this.lblPhone.Text = "Phone No";
            // 
            // txEmail
            // 
            this.txEmail.Location = new System.Drawing.Point(477, 40);
            this.txEmail.Name = "txEmail";
            this.txEmail.Size = new System.Drawing.Size(220, 22);
            this.txEmail.TabIndex = 5;
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(474, 24);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(77, 13);
            this.lblEmail.TabIndex = 4;
            this.lblEmail.Text = "Email address";
            // 
            // lblLastName
            // 
            this.lblLastName.AutoSize = true;
            this.lblLastName.Location = new System.Drawing.Point(241, 24);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Size = new System.Drawing.Size(59, 13);
            this.lblLastName.TabIndex = 2;
            this.lblLastName.Text = "Last Name";
            // 
            // lblFirstName
            // 
            this.lblFirstName.AutoSize = true;
            this.lblFirstName.Location = new System.Drawing.Point(10, 24);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Size = new System.Drawing.Size(61, 13);
            this.lblFirstName.TabIndex = 0;
            this.lblFirstName.Text = "First Name";
            // 
            // txLastName
            // 
            this.txLastName.Location = new System.Drawing.Point(244, 40);
            this.txLastName.Name = "txLastName";
            this.txLastName.Size = new System.Drawing.Size(220, 22);
            this.txLastName.TabIndex = 3;
            // 
            // txFirstName
            // 
            this.txFirstName.Location = new System.Drawing.Point(13, 40);
            this.txFirstName.Name = "txFirstName";
            this.txFirstName.Size = new System.Drawing.Size(220, 22);
            this.txFirstName.TabIndex = 1;
            // 
            // rbUcc
            // 
            this.rbUcc.AutoSize = true;
            this.rbUcc.Location = new System.Drawing.Point(27, 176);
            this.rbUcc.Name = "rbUcc";
            this.rbUcc.Size = new System.Drawing.Size(209, 17);
            this.rbUcc.TabIndex = 7;
            this.rbUcc.Text = "DormeNix Multi-domain UCC/SAN SSL";
            this.rbUcc.UseVisualStyleBackColor = true;
            this.rbUcc.CheckedChanged += new System.EventHandler(this.rbUcc_CheckedChanged);
            // 
            // rbEvUcc
            // 
            this.rbEvUcc.AutoSize = true;
            this.rbEvUcc.Location = new System.Drawing.Point(27, 153);
            this.rbEvUcc.Name = "rbEvUcc";
            this.rbEvUcc.Size = new System.Drawing.Size(207, 17);
            this.rbEvUcc.TabIndex = 6;
            this.rbEvUcc.Text = "DormeNix Enterprise EV UCC/SAN SSL";
            this.rbEvUcc.UseVisualStyleBackColor = true;
            this.rbEvUcc.CheckedChanged += new System.EventHandler(this.rbEvUcc_CheckedChanged);
            // 
            // rbEnterpriseEvSsl
            // 
            this.rbEnterpriseEvSsl.AutoSize = true;
            this.rbEnterpriseEvSsl.Location = new System.Drawing.Point(27, 130);
            this.rbEnterpriseEvSsl.Name = "rbEnterpriseEvSsl";
            this.rbEnterpriseEvSsl.Size = new System.Drawing.Size(157, 17);
            this.rbEnterpriseEvSsl.TabIndex = 5;
            this.rbEnterpriseEvSsl.Text = "DormeNix Enterprise EV SSL";
            this.rbEnterpriseEvSsl.UseVisualStyleBackColor = true;
            this.rbEnterpriseEvSsl.CheckedChanged += new System.EventHandler(this.rbEnterpriseEvSsl_CheckedChanged);
            // 
            // rbWildcardSsl
            // 
            this.rbWildcardSsl.AutoSize = true;
            this.rbWildcardSsl.Location = new System.Drawing.Point(27, 108);
            this.rbWildcardSsl.Name = "rbWildcardSsl";
            this.rbWildcardSsl.Size = new System.Drawing.Size(190, 17);
            this.rbWildcardSsl.TabIndex = 4;
            this.rbWildcardSsl.Text = "DormeNix Wildcard SSL Certificate";
            this.rbWildcardSsl.UseVisualStyleBackColor = true;
            this.rbWildcardSsl.CheckedChanged += new System.EventHandler(this.rbWildcardSsl_CheckedChanged);
            // 
            // rbHighAssurance
            // 
            this.rbHighAssurance.AutoSize = true;
            this.rbHighAssurance.Location = new System.Drawing.Point(27, 86);
            this.rbHighAssurance.Name = "rbHighAssurance";
            this.rbHighAssurance.Size = new System.Drawing.Size(169, 17);
            this.rbHighAssurance.TabIndex = 3;
            this.rbHighAssurance.Text = "DormeNix High Assurance SSL";
            this.rbHighAssurance.UseVisualStyleBackColor = true;
            this.rbHighAssurance.CheckedChanged += new System.EventHandler(this.rbHighAssurance_CheckedChanged);
            // 
            // rbPremium
            // 
            this.rbPremium.AutoSize = true;
            this.rbPremium.Location = new System.Drawing.Point(27, 63);
            this.rbPremium.Name = "rbPremium";
            this.rbPremium.Size = new System.Drawing.Size(133, 17);
            this.rbPremium.TabIndex = 2;
            this.rbPremium.Text = "DormeNix Premium SSL";
            this.rbPremium.UseVisualStyleBackColor = true;
            this.rbPremium.CheckedChanged += new System.EventHandler(this.rbPremium_CheckedChanged);
            // 
            // rbBasic
            // 
            this.rbBasic.AutoSize = true;
            this.rbBasic.Location = new System.Drawing.Point(27, 41);
            this.rbBasic.Name = "rbBasic";
            this.rbBasic.Size = new System.Drawing.Size(115, 17);
            this.rbBasic.TabIndex = 1;
            this.rbBasic.Text = "DormeNix Basic SSL";
            this.rbBasic.UseVisualStyleBackColor = true;
            this.rbBasic.CheckedChanged += new System.EventHandler(this.rbBasic_CheckedChanged);
            // 
            // rbTrial
            // 
            this.rbTrial.AutoSize = true;
            this.rbTrial.Checked = true;
            this.rbTrial.Location = new System.Drawing.Point(27, 20);
            this.rbTrial.Name = "rbTrial";
            this.rbTrial.Size = new System.Drawing.Size(89, 17);
            this.rbTrial.TabIndex = 0;
            this.rbTrial.TabStop = true;
            this.rbTrial.Text = "DormeNix Trial";
            this.rbTrial.UseVisualStyleBackColor = true;
            this.rbTrial.CheckedChanged += new System.EventHandler(this.rbTrial_CheckedChanged);
            // 
            // gbOption
            // 
            this.gbOption.Controls.Add(this.rbUcc);
            this.gbOption.Controls.Add(this.rbEvUcc);
            this.gbOption.Controls.Add(this.rbEnterpriseEvSsl);
            this.gbOption.Controls.Add(this.rbWildcardSsl);
            this.gbOption.Controls.Add(this.rbHighAssurance);
            this.gbOption.Controls.Add(this.rbPremium);
            this.gbOption.Controls.Add(this.rbBasic);
            this.gbOption.Controls.Add(this.rbTrial);
            this.gbOption.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.gbOption.Location = new System.Drawing.Point(33, 91);
            this.gbOption.Name = "gbOption";
            this.gbOption.Size = new System.Drawing.Size(675, 199);
            this.gbOption.TabIndex = 9;
            this.gbOption.TabStop = false;
            this.gbOption.Text = "Certificate Type ";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnPricingInfo);
            this.groupBox1.Location = new System.Drawing.Point(34, 296);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(674, 53);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Validity Information";
            // 
            // btnPricingInfo
            // 
            this.btnPricingInfo.Enabled = false;
            this.btnPricingInfo.Location = new System.Drawing.Point(228, 17);
            this.btnPricingInfo.Name = "btnPricingInfo";
            this.btnPricingInfo.Size = new System.Drawing.Size(107, 23);
            this.btnPricingInfo.TabIndex = 0;
            this.btnPricingInfo.Text = "View Pricing Info";
            this.btnPricingInfo.UseVisualStyleBackColor = true;
            this.btnPricingInfo.Click += new System.EventHandler(this.btnPricingInfo_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(655, 491);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 12;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnPlaceOrder
            // 
            this.btnPlaceOrder.Location = new System.Drawing.Point(12, 491);
            this.btnPlaceOrder.Name = "btnPlaceOrder";
            this.btnPlaceOrder.Size = new System.Drawing.Size(100, 23);
            this.btnPlaceOrder.TabIndex = 11;
            this.btnPlaceOrder.Text = "Place Order";
            this.btnPlaceOrder.UseVisualStyleBackColor = true;
            this.btnPlaceOrder.Click += new System.EventHandler(this.btnPlaceOrder_Click);
            // 
            // cbValidity
            // 
            this.cbValidity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbValidity.FormattingEnabled = true;
            this.cbValidity.Items.AddRange(new object[] {
            "30 days",
            "60 days",
            "90 days"});
            this.cbValidity.Location = new System.Drawing.Point(147, 312);
            this.cbValidity.Name = "cbValidity";
            this.cbValidity.Size = new System.Drawing.Size(107, 21);
            this.cbValidity.TabIndex = 14;
            // 
            // lblValidity
            // 
            this.lblValidity.AutoSize = true;
            this.lblValidity.Location = new System.Drawing.Point(61, 317);
            this.lblValidity.Name = "lblValidity";
            this.lblValidity.Size = new System.Drawing.Size(81, 13);
            this.lblValidity.TabIndex = 13;
            this.lblValidity.Text = "Validity period";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioNewOrder);
            this.groupBox2.Controls.Add(this.cbValidity);
            this.groupBox2.Controls.Add(this.cbOrders);
            this.groupBox2.Controls.Add(this.lblValidity);
            this.groupBox2.Controls.Add(this.radioExistingOrder);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.gbOption);
            this.groupBox2.Controls.Add(this.groupBox1);
            this.groupBox2.Location = new System.Drawing.Point(13, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(717, 360);
            this.groupBox2.TabIndex = 15;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Certificate Order";
            this.groupBox2.Enter += new System.EventHandler(this.groupBox2_Enter);
            // 
            // radioNewOrder
            // 
            this.radioNewOrder.AutoSize = true;
            this.radioNewOrder.Location = new System.Drawing.Point(14, 68);
            this.radioNewOrder.Name = "radioNewOrder";
            this.radioNewOrder.Size = new System.Drawing.Size(136, 17);
            this.radioNewOrder.TabIndex = 17;
            this.radioNewOrder.TabStop = true;
            this.radioNewOrder.Text = "New Certificate Order";
            this.radioNewOrder.UseVisualStyleBackColor = true;
            this.radioNewOrder.CheckedChanged += new System.EventHandler(this.radioNewOrder_CheckedChanged);
            // 
            // cbOrders
            // 
            this.cbOrders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOrders.FormattingEnabled = true;
            this.cbOrders.Location = new System.Drawing.Point(87, 41);
            this.cbOrders.Name = "cbOrders";
            this.cbOrders.Size = new System.Drawing.Size(212, 21);
            this.cbOrders.TabIndex = 16;
            // 
            // radioExistingOrder
            // 
            this.radioExistingOrder.AutoSize = true;
            this.radioExistingOrder.Location = new System.Drawing.Point(14, 20);
            this.radioExistingOrder.Name = "radioExistingOrder";
            this.radioExistingOrder.Size = new System.Drawing.Size(115, 17);
            this.radioExistingOrder.TabIndex = 10;
            this.radioExistingOrder.TabStop = true;
            this.radioExistingOrder.Text = "Existing Vouchers";
            this.radioExistingOrder.UseVisualStyleBackColor = true;
            this.radioExistingOrder.CheckedChanged += new System.EventHandler(this.radioExistingOrder_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Order No";
            // 
            // SendCSRForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(737, 522);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnPlaceOrder);
            this.Controls.Add(this.gbContatcInfo);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendCSRForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Place Order";
            this.Shown += new System.EventHandler(this.SendCSRForm_Shown);
            this.gbContatcInfo.ResumeLayout(false);
            this.gbContatcInfo.PerformLayout();
            this.gbOption.ResumeLayout(false);
            this.gbOption.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the five contact inputs whose values go into the "contacts" part of each request.
        /// </summary>
        private GroupBox gbContatcInfo;
        private TextBox txEmail;
        private Label lblEmail;
        private Label lblLastName;
        private Label lblFirstName;
        private TextBox txLastName;
        private TextBox txFirstName;
        private TextBox txtPhone;
        private Label lblPhone;
        private Label lblCountry;
        /// <summary>
        /// Bound to Country.Countries in the Shown handler; SelectedValue is the country Code.
        /// </summary>
        private ComboBox cbCountry;
        private RadioButton rbUcc;
        private RadioButton rbEvUcc;
        private RadioButton rbEnterpriseEvSsl;
        private RadioButton rbWildcardSsl;
        private RadioButton rbHighAssurance;
        private RadioButton rbPremium;
        private RadioButton rbBasic;
        /// <summary>
        /// Checked by the designer, matching productCode's initial "104".
        /// </summary>
        private RadioButton rbTrial;
        private GroupBox gbOption;
        private GroupBox groupBox1;
        private Button btnClose;
        private Button btnPlaceOrder;
        /// <summary>
        /// Its items are rewritten by the product handlers, and GetPeriod reads the selected text.
        /// </summary>
        private ComboBox cbValidity;
        private Label lblValidity;
        /// <summary>
        /// Disabled by the designer; the product handlers enable it for every product except Trial.
        /// </summary>
        private Button btnPricingInfo;
        private GroupBox groupBox2;
        /// <summary>
        /// Shares groupBox2 with radioExistingOrder, so checking one unchecks the other.
        /// </summary>
        private RadioButton radioNewOrder;
        /// <summary>
        /// Holds "ref [CN=name]" entries, bare refs, or the "No Order Exists" placeholder.
        /// </summary>
        private ComboBox cbOrders;
        private RadioButton radioExistingOrder;
        private Label label1;
    }
}

/*
 * Collects contact details and a certificate choice, then submits a certificate request to a REST
 * API, either as a new order or against an existing order reference. The `Shown` handler fills the
 * country list, selects the default options and downloads the account's code-signing order
 * references into `cbOrders`. The radio-button handlers enable only the products allowed for the
 * stored certificate type and reload the validity choices. `btnPlaceOrder_Click` checks the inputs
 * and ensures a login, then calls `placeOrder` or `sendCsrExistingOrder`. It persists the returned
 * order reference on the matching `SettingValue`. Both request builders read the shared `_csr`,
 * `_setting` and attestation fields, and the login keys from `MainForm`.
 */
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Utilities.Encoders;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    public partial class SendCSRCodeSignForm : Form
    {
        /// <summary>
        /// Product codes sent as the "product" field; `placeOrder` picks one of them from whichever
        /// certificate-type radio button is checked.
        /// </summary>
        private string productOVCodeSign = "350";
        private string productESignerEVCodeSign = "360";
        private string productIVCodeSign = "400";
        private string productIVEVCodeSign = "450";
        private string productIVOVDocSign = "302";
        private string productIVDocSign = "500";
        private string productOVDocSign = "550";

        /// <summary>
        /// Stored settings record for the key or CSR. It is null when the form is built from a bare
        /// CSR string, and `btnPlaceOrder_Click` then looks it up by CSR content.
        /// </summary>
        private SettingValue _setting;
        /// <summary>
        /// PEM CSR text. When non-null, the request builders take the organization and address
        /// fields from the decoded CSR. When null, they take them from `_setting` instead.
        /// </summary>
        private string _csr;
        /// <summary>
        /// Attestation certificates, set only by the `SettingValue` constructor. They are sent in
        /// place of the CSR when no CSR is present.
        /// </summary>
        private String attestationCertificate;
        private String attestationIssuerCertificate;

        /// <summary>
        /// Builds the form around a CSR alone. `_setting` stays null until an order succeeds.
        /// </summary>
        public SendCSRCodeSignForm(String csr)
        {
            InitializeComponent();
            _csr = csr;
        }

        /// <summary>
        /// Chains to the CSR constructor with null so that `InitializeComponent` runs before any
        /// control is touched, then replaces `_csr` with the setting's CSR.
        /// </summary>
        public SendCSRCodeSignForm(SettingValue input) : this((string)null)
        {
            _setting = input;
            // `CertificateType` must be non-null here, because `Equals` is called on it directly.
            if (_setting.CertificateType.Equals("EVCS"))
            {
                // `_setting` is assigned first because checking a radio button raises its
                // `CheckedChanged` handler, and that handler calls `ShowProductCode`, which reads
                // `_setting`.
                rbOVCodeSign.Checked = true;
            }
            else
            {
                rbIVOVDocSigning.Checked = true;
            }

            // `CSRContent` may be null, in which case both request builders switch to the
            // attestation and settings-based path.
            _csr = _setting.CSRContent;
            attestationCertificate = _setting.AttestationCert;
            attestationIssuerCertificate = _setting.AttestationIssuerCert;
        }

        /// <summary>
        /// Validates the contact fields, ensures a login, submits the order, and on success records
        /// the returned reference in the settings store and closes the form.
        /// </summary>
        private void btnPlaceOrder_Click(object sender, EventArgs e)
        {
            try
            {


                StringBuilder sbWarn = new StringBuilder();
                bool isOK = true;

                String first_name = txFirstName.Text;
                String last_name = txLastName.Text;
                String email = txEmail.Text;
                String phoneNo = txtPhone.Text;
                // `SelectedValue` is the country code because `cbCountry` uses `ValueMember`
                // "Code" and gets `Country.Countries` as its data source in the `Shown` handler.
                String country = cbCountry.SelectedValue.ToString();

                // The heading is always appended, but it is shown only if at least one check below
                // fails.
                sbWarn.Append("Please enter the required information:-\r\n\r\n");

                if (string.IsNullOrWhiteSpace(first_name))
                {
                    sbWarn.Append("   - First Name\r\n");
                    isOK = false;
                }

                if (string.IsNullOrWhiteSpace(last_name))
                {
                    sbWarn.Append("   - Last Name\r\n");
                    isOK = false;
                }

                // An email counts as missing if it is blank or rejected by `Utils.IsValidEmail`;
                // both cases share one message.
                if (string.IsNullOrWhiteSpace(email) || !Utils.IsValidEmail(email))
                {
                    sbWarn.Append("   - Email Address not present or invalid\r\n");
                    isOK = false;
                }

                if (string.IsNullOrWhiteSpace(phoneNo))
                {
                    sbWarn.Append("   - Phone No\r\n");
                    isOK = false;
                }

                // Every failed check has added its own line by now, so one warning lists all
                // missing fields together. Example: empty first name and phone give two bullet
                // lines.
                if (!isOK)
                {
                    Utils.Warn(sbWarn.ToString());
                    return;
                }

                // Both static login objects must be present. Otherwise a modal login dialog runs,
                // and its results are copied to `MainForm` only when both are returned.
                if (MainForm.userLoginRequest == null || MainForm.userLoginResponse == null)
                {
                    using (LoginRegisterForm login = new LoginRegisterForm(true))
                    {
                        login.ShowDialog();
                        if (login.UserLoginRequestData != null && login.UserLoginResponseData != null)
                        {
                            MainForm.userLoginRequest = login.UserLoginRequestData;
                            MainForm.userLoginResponse = login.UserLoginResponseData;
                        }
                        else
                        {
                            // The dialog returned no login data, so nothing is submitted.
                            login.Close();
                            return;
                        }
                    }
                }


                // `radioNewOrder` decides between creating an order and attaching the request to
                // the order chosen in `cbOrders`.
                if (radioNewOrder.Checked)
                {

                    // The form stays disabled with a wait cursor during the blocking HTTP call.
                    Wait(true);

                    string result = placeOrder(MainForm.userLoginResponse, first_name, last_name, email, phoneNo, country);

                    Console.WriteLine("Order No : " + result);

                    Wait(false);

                    // Success is detected by the "co" prefix of a returned order reference. The
                    // error strings built by `placeOrder` are returned through the same value and
                    // are shown by the else branch instead.
                    if (result.StartsWith("co"))
                    {
                        Utils.Inform("Successfully placed the order to DormeNix");

                        // A form built from a CSR string has no setting, so the stored entry whose
                        // `CSRContent` equals `_csr` is found.
                        if (_setting == null)
                        {
                            _setting = Settings.Load().Find(x => x.CSRContent == _csr);
                        }

                        _setting.SentToCA = true;
                        _setting.CertificateOrderRef = result;
                        _setting.CertificateStatus = "DormeNix Order Submitted";

                        // Persists the sent flag, order reference and status so the stored entry
                        // reflects the submission.
                        Settings.UpdateSetting(_setting);

                    }
                    else
                    {
                        // On failure the form stays open so the user can correct the inputs and
                        // retry.
                        Utils.Error(result);
                        return;
                    }

                    Close();
                }
                else
                {

                    Wait(true);
                    // The selected item may carry a " [CN=...]" suffix, and `sendCsrExistingOrder`
                    // strips it before using the reference.
                    string result = sendCsrExistingOrder(cbOrders.SelectedItem.ToString(), first_name, last_name, email, phoneNo, country);

                    Console.WriteLine("Order No : " + result);

                    Wait(false);

                    if (result.StartsWith("co"))
                    {
                        Utils.Inform("Successfully submitted CSR against order " + result + " to DormeNix");

                        if (_setting == null)
                        {
                            _setting = Settings.Load().Find(x => x.CSRContent == _csr);
                        }

                        _setting.SentToCA = true;
                        _setting.CertificateOrderRef = result;
                        _setting.CertificateStatus = "DormeNix Order Submitted";

                        Settings.UpdateSetting(_setting);

                    }
                    else
                    {
                        Utils.Error(result);
                        return;
                    }

                    Close();
                }

            }
            catch (Exception ex)
            {
                // Any exception, including a failed settings lookup or request, is logged with its
                // message. The user gets a generic notice.
                Utils.Inform("Failed to create new order");
                Core.Logger.Log(ex, ex.Message);
            }


            // Re-enables the form after an exception thrown while `Wait(true)` was in effect.
            Wait(false);
        }

        /// <summary>
        /// POSTs the CSR or attestation data to `certificate/{ref}` for an existing order and
        /// returns the reference, a list of field errors, or a response code and message.
        /// </summary>
        private string sendCsrExistingOrder(string orderNo, string cont_firstName, string cont_lastName, string cont_email, string cont_phoneNo, string cont_country)
        {


            // Credentials come from the logged-in user held on `MainForm`, which
            // `btnPlaceOrder_Click` ensures before calling.
            String account_key = MainForm.userLoginResponse.AccountKey;
            String secret_key = MainForm.userLoginResponse.SecretKey;

            string first_name = null;
            string last_name = null;
            string email = null;
            string phone = null;
            string title = null;
            string ext = null;
            string fax = null;
            string organization = null;
            string organization_unit = null;
            string street_address_1 = null;
            string street_address_2 = null;
            string street_address3 = null;
            string post_office_box = null;
            string locality = null;
            string state_or_province = null;
            string postal_code = null;
            string country = null;
            string company_number = null;
            string duns_number = null;

            // With a CSR, only organization and address come from its subject, and the person
            // fields stay null. Without one, every field comes from `_setting`.
            if (_csr != null)
            {
                // Removes the PEM header and footer, Base64-decodes the remainder into a PKCS#10
                // request, and takes its request info for `CSR.ParseCSRInfo`.
                var cr = new Pkcs10CertificationRequest(Base64.Decode(_csr.Replace("-----BEGIN CERTIFICATE REQUEST-----", "").Replace("-----END CERTIFICATE REQUEST-----", "")))
                        .GetCertificationRequestInfo();
                DecodedCSR decodedCSR = CSR.ParseCSRInfo(cr);


                organization = decodedCSR.Organization;
                locality = decodedCSR.City;
                state_or_province = decodedCSR.State;
                country = decodedCSR.Country;
                street_address_1 = decodedCSR.Street;
                postal_code = decodedCSR.PostalCode;
            }
            else
            {
                // Without a CSR, `_setting` must be non-null, since every field is read from it.
                first_name = _setting.FirstName;
                last_name = _setting.LastName;
                email = _setting.Email;
                phone = _setting.Phone;
                title = _setting.Title;
                ext = _setting.Ext;
                fax = _setting.Fax;
                organization = _setting.Organization;
                organization_unit = _setting.Department;
                street_address_1 = _setting.Street;
                street_address_2 = _setting.Street2;
                street_address3 = _setting.Street3;
                post_office_box = _setting.PostOfficeBox;
                locality = _setting.locality;
                state_or_province = _setting.State;
                postal_code = _setting.PostalCode;
                country = _setting.Country;
                company_number = _setting.RegistrationNumber;
                duns_number = _setting.DunsNumber;
            }


            RestClient client = new RestClient(Utils.TestApiAddress());
            RestRequest request = new RestRequest("certificate/{ref}", Method.POST);
            // The timeout is in milliseconds, so 20000 gives 20 seconds.
            request.Timeout = 20000;
            // Cuts the display suffix. Example: "co42 [CN=x]" has "[" at index 5, and
            // `Substring(0, 4)` gives "co42", which also drops the space before the bracket.
            if (orderNo.Contains("["))
            {
                orderNo = orderNo.Substring(0, orderNo.IndexOf("[") - 1);
            }
            request.AddUrlSegment("ref", orderNo);

            // Contact data typed into the form is nested as contacts → "all" → fields, separate
            // from the top-level organization fields.
            Dictionary<string, string> cont_all = new Dictionary<string, string>();

            cont_all.Add("first_name", cont_firstName);
            cont_all.Add("last_name", cont_lastName);
            cont_all.Add("email", cont_email);
            cont_all.Add("phone", cont_phoneNo);
            cont_all.Add("country", cont_country);


            Dictionary<string, object> contacts = new Dictionary<string, object>();
            contacts.Add("all", cont_all);

            Dictionary<string, object> form = new Dictionary<string, object>();
            form.Add("account_key", account_key);
            form.Add("secret_key", secret_key);

            form.Add("first_name", first_name);
            form.Add("last_name", last_name);
            // The email goes under the key "emailRequired", while the contact email goes under
            // "email" inside contacts.
            form.Add("emailRequired", email);
            form.Add("phone", phone);
            form.Add("title", title);
            form.Add("ext", ext);
            form.Add("fax", fax);
            form.Add("organization", organization);
            form.Add("organization_unit", organization_unit);
            form.Add("street_address_1", street_address_1);
            form.Add("street_address_2", street_address_2);
            form.Add("street_address3", street_address3);
            form.Add("post_office_box", post_office_box);
            form.Add("locality", locality);
            form.Add("state_or_province", state_or_province);
            form.Add("postal_code", postal_code);
            form.Add("country", country);
            form.Add("company_number", company_number);
            form.Add("duns_number", duns_number);
            form.Add("contacts", contacts);

            // Exactly one of the CSR or the attestation pair is sent here, chosen by whether
            // `_csr` is null.
            if (_csr != null)
            {
                form.Add("csr", _csr);
            }
            else
            {
                form.Add("attestation_cert", attestationCertificate);
                form.Add("attestation_issuer_cert", attestationIssuerCertificate);
            }


            request.AddJsonBody(form);

            // `Data` is null when the call fails, times out or returns a body that does not
            // deserialize to a dictionary.
            var resobj = client.Execute<Dictionary<String, Object>>(request).Data;

            if (resobj == null)
            {
                return "Failed to connect to DormeNix server or request timed out";
            }

            // A "ref" key means success, and its value becomes the return value that the caller
            // tests for the "co" prefix.
            if (resobj.ContainsKey("ref"))
            {
                return resobj["ref"].ToString();
            }
            else if (resobj.ContainsKey("errors"))
            {
                // "errors" maps each field name to an array of messages. Each message becomes one
                // "field : message" line.
                StringBuilder ebuilder = new StringBuilder();

                foreach (KeyValuePair<String, Object> error_item in (Dictionary<string, object>)resobj["errors"])
                {
                    String field = error_item.Key;
                    foreach (var value in (JsonArray)error_item.Value)
                    {
                        ebuilder.Append(field + " : " + value + "\r\n");
                    }
                }
                return ebuilder.ToString();
            }
            else
            {
                // Any other body is reported through its "response_code" and "message" entries.
                return "Response Code : " + resobj["response_code"].ToString() + " - Reponse message : " + resobj["message"].ToString();
            }
        }

        /// <summary>
        /// Creates a new order by POSTing to "certificates" with the chosen product and period plus
        /// the same organization and contact fields as the existing-order request.
        /// </summary>
        private string placeOrder(API.UserLoginResponse userLoginResponse, String cont_firstName, String cont_lastName, String cont_email, String cont_phoneNo, String cont_country)
        {

            // Credentials are read from `MainForm.userLoginResponse`, which `btnPlaceOrder_Click`
            // has already ensured is set.
            String account_key = MainForm.userLoginResponse.AccountKey;
            String secret_key = MainForm.userLoginResponse.SecretKey;

            // `cbValidity` always has a selection here, because every list loaded by the radio
            // handlers is followed by `SelectedIndex = 1`.
            string period = GetPeriod(cbValidity.SelectedItem.ToString());
            string first_name = null;
            string last_name = null;
            string email = null;
            string phone = null;
            string title = null;
            string ext = null;
            string fax = null;
            string organization = null;
            string organization_unit = null;
            string street_address_1 = null;
            string street_address_2 = null;
            string street_address3 = null;
            string post_office_box = null;
            string locality = null;
            string state_or_province = null;
            string postal_code = null;
            string country = null;
            string company_number = null;
            string duns_number = null;

            if (_csr != null)
            {
                var cr = new Pkcs10CertificationRequest(Base64.Decode(_csr.Replace("-----BEGIN CERTIFICATE REQUEST-----", "").Replace("-----END CERTIFICATE REQUEST-----", "")))
                        .GetCertificationRequestInfo();
                DecodedCSR decodedCSR = CSR.ParseCSRInfo(cr);


                organization = decodedCSR.Organization;
                locality = decodedCSR.City;
                state_or_province = decodedCSR.State;
                country = decodedCSR.Country;
                street_address_1 = decodedCSR.Street;
                postal_code = decodedCSR.PostalCode;
            }
            else
            {
                first_name = _setting.FirstName;
                last_name = _setting.LastName;
                email = _setting.Email;
                phone = _setting.Phone;
                title = _setting.Title;
                ext = _setting.Ext;
                fax = _setting.Fax;
                organization = _setting.Organization;
                organization_unit = _setting.Department;
                street_address_1 = _setting.Street;
                street_address_2 = _setting.Street2;
                street_address3 = _setting.Street3;
                post_office_box = _setting.PostOfficeBox;
                locality = _setting.locality;
                state_or_province = _setting.State;
                postal_code = _setting.PostalCode;
                country = _setting.Country;
                company_number = _setting.RegistrationNumber;
                duns_number = _setting.DunsNumber;
            }


            RestClient client = new RestClient(Utils.TestApiAddress());

            RestRequest request = new RestRequest("certificates", Method.POST);
            request.Timeout = 20000;

            Dictionary<string, string> cont_all = new Dictionary<string, string>();
            cont_all.Add("first_name", cont_firstName);
            cont_all.Add("last_name", cont_lastName);
            cont_all.Add("email", cont_email);
            cont_all.Add("phone", cont_phoneNo);
            cont_all.Add("country", cont_country);


            Dictionary<string, object> contacts = new Dictionary<string, object>();
            contacts.Add("all", cont_all);

            Dictionary<string, object> form = new Dictionary<string, object>();
            form.Add("account_key", account_key);
            form.Add("secret_key", secret_key);

            // Unlike the existing-order request, the CSR and the attestation pair are added
            // independently, so both may be sent. The pair is added only when both values are
            // non-empty.
            if (!String.IsNullOrEmpty(_csr))
            {
                form.Add("csr", _csr);
            }

            if (!String.IsNullOrEmpty(attestationCertificate) && !String.IsNullOrEmpty(attestationIssuerCertificate))
            {
                form.Add("attestation_cert", attestationCertificate);
                form.Add("attestation_issuer_cert", attestationIssuerCertificate);
            }

            // Starts from the OV code-signing product so that a value is always sent. The first
            // checked radio button in this chain then overrides it.
            string product = productOVCodeSign;
            if (rbOVCodeSign.Checked)
            {
                product = productOVCodeSign;
            }
            else if (rbESignerEVCodeSign.Checked)
            {
                product = productESignerEVCodeSign;
            }
            else if (rbIVCodeSign.Checked)
            {
                product = productIVCodeSign;
            }
            else if (rbIVEVCodeSign.Checked)
            {
                product = productIVEVCodeSign;
            }
            else if (rbSignerOVDoc.Checked)
            {
                product = productOVDocSign;
            }
            else if (rbIVOVDocSigning.Checked)
            {
                product = productIVOVDocSign;
            }
            else if (rbIVDocSigning.Checked)
            {
                product = productIVDocSign;
            }

            form.Add("product", product);
            form.Add("period", period);
            // A fixed "server_software" value is sent with every new order.
            form.Add("server_software", "1");

            form.Add("first_name", first_name);
            form.Add("last_name", last_name);
            form.Add("emailRequired", email);
            form.Add("phone", phone);
            form.Add("title", title);
            form.Add("ext", ext);
            form.Add("fax", fax);
            form.Add("organization", organization);
            form.Add("organization_unit", organization_unit);
            form.Add("street_address_1", street_address_1);
            form.Add("street_address_2", street_address_2);
            form.Add("street_address3", street_address3);
            form.Add("post_office_box", post_office_box);
            form.Add("locality", locality);
            form.Add("state_or_province", state_or_province);
            form.Add("postal_code", postal_code);
            form.Add("country", country);
            form.Add("company_number", company_number);
            form.Add("duns_number", duns_number);
            form.Add("contacts", contacts);

            request.AddJsonBody(form);

            // The response is interpreted exactly as in `sendCsrExistingOrder`: a reference, field
            // errors, or a code and message.
            var resobj = client.Execute<Dictionary<String, Object>>(request).Data;

            if (resobj == null)
            {
                return "Failed to connect to DormeNix server or request timed out";
            }

            if (resobj.ContainsKey("ref"))
            {
                return resobj["ref"].ToString();
            }
            else if (resobj.ContainsKey("errors"))
            {
                StringBuilder ebuilder = new StringBuilder();

                foreach (KeyValuePair<String, Object> error_item in (Dictionary<string, object>)resobj["errors"])
                {
                    String field = error_item.Key;
                    foreach (var value in (JsonArray)error_item.Value)
                    {
                        ebuilder.Append(field + " : " + value + "\r\n");
                    }
                }
                return ebuilder.ToString();
            }
            else
            {
                return "Response Code : " + resobj["response_code"].ToString() + " - Reponse message : " + resobj["message"].ToString();
            }
        }



        /// <summary>
        /// Runs once the form is visible. It sets the defaults and existing-order mode, then blocks
        /// while it downloads the account's code-signing orders into `cbOrders`.
        /// </summary>
        private void SendCSRCodeSignForm_Shown(object sender, EventArgs e)
        {
            cbCountry.DataSource = Country.Countries;
            // The current region's two-letter name, upper-cased, is matched against country codes.
            // When nothing matches, the first country is used.
            string userCode = RegionInfo.CurrentRegion.Name.ToUpper();
            int countryIndex = Country.Countries.FindIndex(x => x.Code == userCode);
            cbCountry.SelectedIndex = countryIndex < 0 ? 0 : countryIndex;

            // Index 1 selects the second validity entry, "2 years" in the designer list, which
            // `GetPeriod` turns into "730".
            cbValidity.SelectedIndex = 1;

            // Checking this button raises `radioExistingOrder_CheckedChanged` when its state
            // changes, and the lines below apply the same existing-order state directly.
            radioExistingOrder.Checked = true;
            cbOrders.Enabled = true;
            rbOVCodeSign.Enabled = false;
            rbESignerEVCodeSign.Enabled = false;
            rbIVCodeSign.Enabled = false;
            rbIVEVCodeSign.Enabled = false;
            rbSignerOVDoc.Enabled = false;
            cbValidity.Enabled = false;

            RestClient client = new RestClient(Utils.TestApiAddress());
            Wait(true);
            // Requests up to 1000 orders on page 1, limited to the "ref" and "common_name" fields
            // and filtered by a code-signing product search. The keys are filled in as query
            // parameters below.
            RestRequest request = new RestRequest(
                    "certificates?account_key={account_key}&secret_key={secret_key}" +
                    "&page=1&per_page=1000&fields=ref,common_name&search=product:code-signing"
                    , Method.GET);
            // Allows 50 seconds for the listing, longer than the 20 seconds allowed for
            // submissions.
            request.Timeout = 50000;
            request.AddOrUpdateParameter("account_key", MainForm.userLoginResponse.AccountKey, ParameterType.QueryString);
            request.AddOrUpdateParameter("secret_key", MainForm.userLoginResponse.SecretKey, ParameterType.QueryString);

            // The listing is expected as a JSON array. A null result ends in an error message and
            // closes the form.
            var resobj = client.Execute<JsonArray>(request).Data;
            Wait(false);


            if (resobj == null)
            {
                Utils.Error("Failed to connect to DormeNix server or request timed out");
                Close();
                return;
            }

            // Each element is either an order, an "errors" object, or a status/error object. The
            // latter two close the form at once.
            foreach (var obj in resobj)
            {
                Dictionary<String, Object> dict = (Dictionary<string, object>)obj;

                if (dict.ContainsKey("ref"))
                {
                    if (dict["common_name"] != null)
                    {
                        // The common name is shown in brackets after the reference.
                        // `sendCsrExistingOrder` removes that suffix before use.
                        cbOrders.Items.Add(dict["ref"] + " [CN=" + dict["common_name"] + "]");
                    }
                    else
                    {
                        cbOrders.Items.Add(dict["ref"]);
                    }

                }
                else if (dict.ContainsKey("errors"))
                {
                    foreach (KeyValuePair<String, Object> error_item in (Dictionary<string, object>)dict["errors"])
                    {
                        String field = error_item.Key;
                        // Only the first error message is shown before the form closes and the
                        // handler returns.
                        foreach (var value in (JsonArray)error_item.Value)
                        {
                            Utils.Error(field + " : " + value + "\r\n");
                            Close();
                            return;
                        }
                    }
                }
                else
                {
                    Utils.Error("Response Code : " + dict["status"].ToString() + " - Reponse message : " + dict["error"].ToString());
                    Close();
                    return;
                }
            }

            // Adds a placeholder entry so that `SelectedIndex = 0` below has an item to select.
            if (cbOrders.Items.Count == 0)
            {
                cbOrders.Items.Add("No Order Exists");
            }

            cbOrders.SelectedIndex = 0;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Disables or re-enables the whole form and switches the cursor. `Application.DoEvents`
        /// lets the change repaint before a blocking call starts.
        /// </summary>
        private void Wait(bool wait)
        {
            Enabled = !wait;
            BringToFront();
            Application.DoEvents();
            Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default;
        }

        /// <summary>
        /// For an "EVCS" setting, enables the four code-signing options and disables the three
        /// document-signing ones; otherwise, including when `_setting` is null, it does the
        /// reverse.
        /// </summary>
        private void ShowProductCode()
        {
            var ev = _setting != null && _setting.CertificateType.Equals("EVCS");

            rbOVCodeSign.Enabled = ev;
            rbESignerEVCodeSign.Enabled = ev;
            rbIVCodeSign.Enabled = ev;
            rbIVEVCodeSign.Enabled = ev;

            rbSignerOVDoc.Enabled = !ev;
            rbIVDocSigning.Enabled = !ev;
            rbIVOVDocSigning.Enabled = !ev;
        }

        private void btnPricingInfo_Click_1(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turns a validity label into a day count by substring match, tested in order. Example: "4
        /// years" gives "1461", which is 4 × 365 + 1. Unmatched text gives "730".
        /// </summary>
        private string GetPeriod(string validity)
        {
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
            else return "730";
        }

        private void SendCSRCodeSignForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// In existing-order mode every product button and the validity list are disabled, because
        /// `sendCsrExistingOrder` sends neither a product nor a period.
        /// </summary>
        private void radioExistingOrder_CheckedChanged(object sender, EventArgs e)
        {
            cbOrders.Enabled = true;
            rbOVCodeSign.Enabled = false;
            rbESignerEVCodeSign.Enabled = false;
            rbIVCodeSign.Enabled = false;
            rbIVEVCodeSign.Enabled = false;
            rbSignerOVDoc.Enabled = false;
            rbIVDocSigning.Enabled = false;
            rbIVOVDocSigning.Enabled = false;
            cbValidity.Enabled = false;
        }

        /// <summary>
        /// New-order mode enables the validity list and the product group allowed by the stored
        /// certificate type, using the same rule as `ShowProductCode`.
        /// </summary>
        private void radioNewOrder_CheckedChanged(object sender, EventArgs e)
        {
            cbOrders.Enabled = false;
            cbValidity.Enabled = true;
            var ev = _setting != null && _setting.CertificateType.Equals("EVCS");
            rbOVCodeSign.Enabled = ev;
            rbESignerEVCodeSign.Enabled = ev;
            rbIVCodeSign.Enabled = ev;
            rbIVEVCodeSign.Enabled = ev;
            rbSignerOVDoc.Enabled = !ev;
            rbIVOVDocSigning.Enabled = !ev;
            rbIVDocSigning.Enabled = !ev;
        }

        /// <summary>
        /// Reapplies the product restrictions, reloads the five validity choices, and selects "2
        /// years".
        /// </summary>
        private void rbCodeSign_CheckedChanged(object sender, EventArgs e)
        {
            ShowProductCode();
            cbValidity.Items.Clear();
            cbValidity.Items.AddRange(new object[] {
            "1 year",
            "2 years",
            "3 years",
            "4 years",
            "5 years"});
            cbValidity.SelectedIndex = 1;
        }

        /// <summary>
        /// This product offers only three validity choices. Index 1 still selects "2 years".
        /// </summary>
        private void rbESignerEVCodeSign_CheckedChanged(object sender, EventArgs e)
        {
            ShowProductCode();
            cbValidity.Items.Clear();
            cbValidity.Items.AddRange(new object[] {
            "1 year",
            "2 years",
            "3 years"});
            cbValidity.SelectedIndex = 1;
        }

        private void rbIVCodeSign_CheckedChanged(object sender, EventArgs e)
        {
            ShowProductCode();
            cbValidity.Items.Clear();
            cbValidity.Items.AddRange(new object[] {
            "1 year",
            "2 years",
            "3 years",
            "4 years",
            "5 years"});
            cbValidity.SelectedIndex = 1;
        }

        /// <summary>
        /// Same three-choice list as the EV option. Selecting index 1 gives "2 years".
        /// </summary>
        private void rbIVEVCodeSign_CheckedChanged(object sender, EventArgs e)
        {
            ShowProductCode();
            cbValidity.Items.Clear();
            cbValidity.Items.AddRange(new object[] {
            "1 year",
            "2 years",
            "3 years"});
            cbValidity.SelectedIndex = 1;
        }

        private void rbSignerIVDoc_CheckedChanged(object sender, EventArgs e)
        {
            ShowProductCode();
        }

        /// <summary>
        /// Document-signing options get the five-choice validity list, again defaulting to "2
        /// years".
        /// </summary>
        private void rbSignerOVDoc_CheckedChanged(object sender, EventArgs e)
        {
            ShowProductCode();
            cbValidity.Items.Clear();
            cbValidity.Items.AddRange(new object[] {
            "1 year",
            "2 years",
            "3 years",
            "4 years",
            "5 years"});
            cbValidity.SelectedIndex = 1;
        }

        /// <summary>
        /// Both remaining document-signing buttons reuse the OV document handler, so all three
        /// share one validity list.
        /// </summary>
        private void rbIVOVDocSigning_CheckedChanged(object sender, EventArgs e)
        {
            rbSignerOVDoc_CheckedChanged(sender, e);
        }

        private void rbIVDocSigning_CheckedChanged(object sender, EventArgs e)
        {
            rbSignerOVDoc_CheckedChanged(sender, e);
        }
    }
}

/*
 * Fetches the domain-validation options for one certificate order, lets the user pick a method per
 * domain, and sends the choice back to the API. The constructor loads the saved order record,
 * makes sure the user is logged in, and GETs the options into validationInfo. The domain combo box
 * and the radio buttons then drive which details are shown and which controls are usable. The
 * Validate button builds a PUT body from that state. On success, the method is stored in Settings
 * so the next opening of this form preselects it.
 */
using RestSharp;
using RestSharp.Serializers;
using RestSharp.Serialization.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;







namespace LanneVex.Forms

{
    public partial class ValidationInfoForm : Form
    {
        /// <summary>
        /// Maps each domain name to its parsed validation-method object from the GET response. It
        /// is filled once in the constructor and read by cbSelectedIndex_Changed whenever another
        /// domain is chosen.
        /// </summary>
        Dictionary<string, object> validationInfo;

        private string certOrderNo;

        /// <summary>
        /// Holds the email address picked for each domain, keyed by the domain text. A later pick
        /// for the same domain overwrites the earlier one. It is emptied when HTTP or DNS is
        /// chosen.
        /// </summary>
        private Dictionary<string, string> selectedEmails = new Dictionary<string, string>();

        /// <summary>
        /// The steps run in this order: preselect the last method, ensure login, GET the methods,
        /// fill the controls. Every failure path shows an error, calls Close and returns before any
        /// control is filled.
        /// </summary>
        public ValidationInfoForm(string certOrderNo)
       {

            InitializeComponent();

            this.certOrderNo = certOrderNo;

            // The saved record for this order supplies lastDcvMethod, which button1_Click writes
            // after a successful PUT.
            var certInfo = Settings.Load().Find(x => x.CertificateOrderRef == certOrderNo);

            // A null value keeps the designer's default HTTP radio checked, and any value other
            // than EMAIL or HTTP_CSR_HASH selects DNS. Setting Checked raises that radio's
            // CheckedChanged handler, so the list box and checkbox states follow.
            if (certInfo.lastDcvMethod != null)
            {
                if (certInfo.lastDcvMethod.Equals("EMAIL"))
                {
                    this.radioEmail.Checked = true;
                }
                else if (certInfo.lastDcvMethod.Equals("HTTP_CSR_HASH"))
                {
                    this.radioHttp.Checked = true;
                }
                else
                {
                    this.radioDns.Checked = true;
                }
            }



            // Check if user is logged in
            if (MainForm.userLoginRequest == null || MainForm.userLoginResponse == null)
            {
                // Open the Login Register Form as a modal
                using (LoginRegisterForm loginForm = new LoginRegisterForm(true)) // Pass the flag to indicate it's from ValidationInfoForm
                {
                    // ShowDialog blocks until the login form closes. Both requests in this form
                    // read the credentials from the MainForm statics set below.
                    loginForm.ShowDialog();

                    // Check if the login was successful
                    if (loginForm.UserLoginRequestData != null && loginForm.UserLoginResponseData != null)
                    {
                        MainForm.userLoginRequest = loginForm.UserLoginRequestData;
                        MainForm.userLoginResponse = loginForm.UserLoginResponseData;
                    }
                    else
                    {
                        loginForm.Close();
                        Close();
                        return;
                    }


                }



            }

            var client = new RestClient(Utils.TestApiAddress());

            Wait(true);
            // Here the account and secret keys travel in the query string, whereas the PUT in
            // button1_Click sends them in the JSON body.
            var request = new RestRequest("certificate/{Certificate_order}/validations/methods?account_key={account_key}&secret_key={secret_key}", Method.GET);
            request.Timeout = 10000;
            Console.WriteLine("Certificate Order No : " + certOrderNo);
            request.AddUrlSegment("Certificate_order", certOrderNo);
            request.AddOrUpdateParameter("account_key", MainForm.userLoginResponse.AccountKey, ParameterType.QueryString);
            request.AddOrUpdateParameter("secret_key", MainForm.userLoginResponse.SecretKey, ParameterType.QueryString);

            // Data is null when no dictionary could be read from the response, for example after
            // the 10-second timeout.
            var responseObject = client.Execute<Dictionary<string, object>>(request).Data;

            if (responseObject == null)
            {
                Wait(false);
                Utils.Error("Failed to connect to SSL.com server or request timed out");
                
                Close();
                
                return;
            }
            // The errors object maps a field name to a JSON array of messages. Only the first
            // message is shown, because the inner loop closes the form and returns at once.
            if (responseObject.ContainsKey("errors"))
            {
                foreach (KeyValuePair<string, object> error in ((Dictionary<string, object>)responseObject["errors"]))
                {
                    string field = error.Key;
                    foreach (var value in (JsonArray)error.Value)
                    {
                        Wait(false);
                        Utils.Error(field + " : " + value?.ToString() + "\r\n");
                        Close();
                        return;
                    }
                }

            }
            else if (responseObject.ContainsKey("response_code"))
            {
                Wait(false);
                Utils.Error("Response Code : " + responseObject["response_code"].ToString() + " - Reponse message : " + responseObject["message"].ToString());
                Close();
                return;
            }


            Wait(false);

            // The keys of dcv_methods are domain names, and their order sets the order of the
            // combo box items.
            Dictionary<string, object> domainInfo = (Dictionary<string, object>)responseObject["dcv_methods"];
            validationInfo = new Dictionary<string, object>();

            foreach (KeyValuePair<string, object> domain in domainInfo)
            {
                validationInfo.Add(domain.Key, domain.Value);
                cbDomain.Items.Add(domain.Key);
            }

            // Setting SelectedIndex raises SelectedIndexChanged, which reads validationInfo. That
            // is why validationInfo must be filled before this line.
            cbDomain.SelectedIndex = 0;

            Dictionary<string, object> domainObject = (Dictionary<string, object>)validationInfo[cbDomain.Items[0].ToString()];
            // Each domain object is read as having email_addresses, http_csr_hash (http,
            // allow_https, contents) and cname_csr_hash (cname, name, value).
            JsonArray emailAddresses = (JsonArray)domainObject["email_addresses"];
            listBox1.Items.Clear();

            foreach (var emailAddress in emailAddresses)
            {
                listBox1.Items.Add(emailAddress);
            }

            Dictionary<string, object> httpObject = (Dictionary<string, object>)domainObject["http_csr_hash"];
            txHttp.Text = httpObject["http"].ToString();
            textAllowHttps.Text = httpObject["allow_https"].ToString();
            txtContents.Text = httpObject["contents"].ToString();

            Dictionary<string, object> cNameObject = (Dictionary<string, object>)domainObject["cname_csr_hash"];
            txtCname.Text = cNameObject["cname"].ToString();
            txtName.Text = cNameObject["name"].ToString();
            txtValue.Text = cNameObject["value"].ToString();


            


        }

        /// <summary>
        /// Looks up the domain by the combo's text, which always matches a key because every item
        /// came from validationInfo. It then refills the email list and the HTTP and CNAME fields
        /// from that domain's object.
        /// </summary>
        private void cbSelectedIndex_Changed(object sender, EventArgs e)
        {

            Dictionary<string, object> domainObject = (Dictionary<string, object>)validationInfo[this.cbDomain.Text];
            JsonArray emailAddresses = (JsonArray)domainObject["email_addresses"];
            listBox1.Items.Clear();

            foreach (var emailAddress in emailAddresses)
            {
                listBox1.Items.Add(emailAddress);
            }


            Dictionary<string, object> httpObject = (Dictionary<string, object>)domainObject["http_csr_hash"];
            txHttp.Text = httpObject["http"].ToString();
            textAllowHttps.Text = httpObject["allow_https"].ToString();
            txtContents.Text = httpObject["contents"].ToString();


            Dictionary<string, object> cNameObject = (Dictionary<string, object>)domainObject["cname_csr_hash"];
            txtCname.Text = cNameObject["cname"].ToString();
            txtName.Text = cNameObject["name"].ToString();
            txtValue.Text = cNameObject["value"].ToString();

            
        }

        private void btnClose_Click(object sender, EventArgs e)
        {

            Close();

        }

        /// <summary>
        /// Disables the whole form and shows the wait cursor while a request runs; Wait(false)
        /// restores both.
        /// </summary>
        private void Wait(bool wait)
        {

            Enabled = !wait;
            BringToFront();
            // DoEvents lets the form repaint in its disabled state before the synchronous Execute
            // call blocks the UI thread.
            Application.DoEvents();
            Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default;
        }

        /// <summary>
        /// Builds the domains map from the chosen method. Email takes one entry per domain recorded
        /// in selectedEmails. HTTP or DNS takes either every combo domain or only the shown one,
        /// depending on the checkbox. The map is then PUT with the credentials.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string dcvMethodType = null;

            String account_key = MainForm.userLoginResponse.AccountKey;
            String secret_key = MainForm.userLoginResponse.SecretKey;

            Dictionary<string, string> domainObject = null;

            if (radioEmail.Checked)
            {
                // This checks only the list box for the domain shown now. Its pick is recorded in
                // selectedEmails, which the body below is built from, as a click records it.
                if (listBox1.SelectedItem == null)
                {
                    Utils.Inform("Please select email address.");
                    return;
                }
                selectedEmails[cbDomain.Text] = listBox1.SelectedItem.ToString();
            }
            else if (radioHttp.Checked)
            {
                // For HTTP and DNS, a single dcv object serves the domains, and dcvMethodType is
                // the value saved on success.
                domainObject = new Dictionary<string, string>();
                domainObject.Add("dcv", "HTTP_CSR_HASH");
                dcvMethodType = "HTTP_CSR_HASH";
            }
            else
            {
                domainObject = new Dictionary<string, string>();
                domainObject.Add("dcv", "CNAME_CSR_HASH");
                dcvMethodType = "CNAME_CSR_HASH";
            }

            

            var domains = new Dictionary<string, object>();

            if (radioEmail.Checked)
            {

                foreach (var x in selectedEmails)
                {

                    domainObject = new Dictionary<string, string>();
                    domainObject.Add("dcv", x.Value);
                    domains.Add(x.Key, domainObject);
                    Console.WriteLine("Selected Domain Item : " + x.Key + " : " + x.Value);
                }

                dcvMethodType = "EMAIL";

            }
            else if(this.chkBoxApAllDomains.Checked){
                Console.WriteLine("Apply All Domains : " + this.chkBoxApAllDomains.Checked.ToString());
                foreach (object domainItem in this.cbDomain.Items)
                {
                    domains.Add(domainItem.ToString(), domainObject);

                    Console.WriteLine("Selected Domain Item : " + domainItem.ToString());
                }
            }
            else
            {
                Console.WriteLine("Apply All Domains : " + this.chkBoxApAllDomains.Checked.ToString());
                domains.Add(cbDomain.Text, domainObject);

                Console.WriteLine("Selected Domain Item : " + cbDomain.Text);
            }

            var bodyObject = new Dictionary<string, object>();
            bodyObject.Add("account_key", account_key);
            bodyObject.Add("secret_key", secret_key);
            bodyObject.Add("domains", domains);

            
            var client = new RestClient(Utils.TestApiAddress());


            Wait(true);
            var request = new RestRequest("certificate/{Certificate_order}", Method.PUT);
            request.Timeout = 10000;
            request.AddUrlSegment("Certificate_order", certOrderNo);
            // Unlike the GET in the constructor, the credentials are sent inside the JSON body
            // here.
            request.AddJsonBody(bodyObject);

            var responseObject = client.Execute<Dictionary<string, object>>(request).Data;


            if (responseObject == null)
            {
                Wait(false);
                Utils.Error("Failed to connect to SSL.com server or request timed out");
                
                return;
            }




            Wait(false);

                // The presence of order_status is treated as success. The status is shown, then
                // the order's saved record is marked as validation-triggered and the method is
                // remembered.
                if (responseObject.ContainsKey("order_status"))
                {
                Utils.Inform(responseObject["order_status"].ToString());
                    


                var apiSettings = Settings.Load().Find(x => x.CertificateOrderRef == certOrderNo);

                apiSettings.CertificateStatus = Utils.DomainValidationTriggered;
                // The constructor maps this value back to a radio button the next time the form
                // opens for this order.
                apiSettings.lastDcvMethod = dcvMethodType;

                Settings.UpdateSetting(apiSettings);
                }


                else if (responseObject.ContainsKey("errors"))
                {
                    // Same shape as the constructor's errors object. Only the first message is
                    // shown, but the form stays open so the user can retry.
                    foreach (KeyValuePair<string, object> error in ((Dictionary<string, object>)responseObject["errors"]))
                    {
                        string field = error.Key;
                        foreach (var value in (JsonArray)error.Value)
                        {
                            Utils.Error(field + " : " + value?.ToString() + "\r\n");
                            return;
                        }
                    }


                }
                else
                {
                    // Any other response is read as carrying response_code and message keys.
                    Utils.Error("Response Code : " + responseObject["response_code"].ToString() + " - Reponse message : " + responseObject["message"].ToString());
                    return;
                }
        }

        /// <summary>
        /// Runs both when Email becomes checked and when it becomes unchecked. The checkbox is
        /// hidden only while Email is checked, since email validation is chosen per domain through
        /// selectedEmails.
        /// </summary>
        private void radioEmail_CheckedChanged(object sender, EventArgs e)
        {
            listBox1.Enabled = true;
            this.chkBoxApAllDomains.Checked = false;

            if (radioEmail.Checked)
            {
                this.chkBoxApAllDomains.Visible = false;
            }
            
        }

        /// <summary>
        /// Clearing selectedEmails drops any email picks, so a later switch back to Email starts
        /// with an empty map.
        /// </summary>
        private void radioHttp_CheckedChanged(object sender, EventArgs e)
        {
            listBox1.Enabled = false;

            this.chkBoxApAllDomains.Checked = false;
            this.chkBoxApAllDomains.Visible = true;
            selectedEmails.Clear();
            
            

        }

        private void radioDns_CheckedChanged(object sender, EventArgs e)
        {
            listBox1.Enabled = false;
            this.chkBoxApAllDomains.Checked = false;
            this.chkBoxApAllDomains.Visible = true;
            selectedEmails.Clear();
        }

        /// <summary>
        /// Records the clicked address for the domain shown now, but only while Email is checked.
        /// This lets picks on several domains build up in selectedEmails before Validate is
        /// pressed.
        /// </summary>
        private void listBox1_Click(object sender, EventArgs e)
        {


            if (radioEmail.Checked)
            {

                
                ListBox listbox = (ListBox)sender;
                //Domain Item, email string combination "domainItem", "email@domain.com"
                if (listbox.SelectedItem != null)
                {
                    selectedEmails[cbDomain.Text] = listbox.SelectedItem.ToString();
                }
            }

        }
    }
}

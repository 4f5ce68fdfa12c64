/*
 * Fetches HTML for a typed server address through HTMLParser and scrapes certificate fields from
 * it into a tree. btnGet_Click adds one root node for the address, then the section nodes
 * "General", "Security", "Other", "Certificate chain" and "Status", filling each through helpers.
 * AddChildNode and AddServerVersionChildNode always append under the last section of the last
 * root, so a section must be added before its helpers run. Any exception during a lookup clears
 * the tree and shows a warning. A second button opens an online lookup page for the same address
 * in the default browser.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using LanneVex.Core;

namespace LanneVex
{
    public class DiagnosticsForm : Form
    {
        private IContainer components = null;
        private Label lblURL;
        private TextBox txURL;
        private Button btnGetInfo;
        private Button btnClose;
        private TreeView tvResults;
        private Button btnOnline;

        public DiagnosticsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the title at show time, replacing the designer text, and moves focus to the address
        /// box so typing can begin at once.
        /// </summary>
        private void DiagnosticsForm_Shown(object sender, EventArgs e)
        {
            Text = string.Format("{0} - SSL Diagnostics", AppInfo.AppName);
            txURL.Focus();
        }

        /// <summary>
        /// Enter in the address box runs the same lookup as the Get button; other keys pass
        /// through.
        /// </summary>
        private void txURL_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Return))
            {
                btnGet_Click(sender, e);
            }
        }

        #region Utils

        /// <summary>
        /// Reads one labelled field and, if found, adds it formatted through label (a format string
        /// with {0}) under the last section node. An empty result or a parser error adds nothing.
        /// </summary>
        private void AddChildNode(string html, string lookupField, string label)
        {
            string result;
            try
            {
                result = HTMLParser.GetField(html, lookupField);
                // Only for the "Incorrect" lookup that found nothing. The search repeats for
                // "<br>Correct :" starting 10 characters past its first match, so a later
                // occurrence of that label is read instead.
                if (string.IsNullOrEmpty(result) && lookupField.Contains("Incorrect"))
                {
                    int index = HTMLParser.GetCertFieldIndex(html, "<br>Correct :");
                    result = HTMLParser.GetField(html, "<br>Correct :", index + 10);
                }
            }
            catch
            {
                result = string.Empty;
            }

            if (!string.IsNullOrEmpty(result))
            {
                if (label.StartsWith("Serial"))
                {
                    // Example: a serial read as "0a1b" is shown as "0A1B".
                    result = result.ToUpper();
                }
                if (result.ToLower().StartsWith("certificate"))
                {
                    // Only the first letter is raised: "certificate is valid" becomes "Certificate
                    // is valid".
                    result = result[0].ToString().ToUpper() + result.Substring(1);
                }

                string text = string.Format(label, result);
                // Last root, then its last section; this throws if either has no nodes yet, which
                // is why a section node is always added first.
                tvResults.Nodes[tvResults.Nodes.Count - 1].Nodes[tvResults.Nodes[tvResults.Nodes.Count - 1].Nodes.Count -
                                                                 1].Nodes
                    .Add(text);
            }
        }

        /// <summary>
        /// Requests the address over plain HTTP and adds "Web server is ..." from the Server
        /// header. Network errors are not caught here; they reach btnGet_Click's catch, which
        /// clears the whole tree.
        /// </summary>
        private void AddServerVersionChildNode(string url)
        {
            string altUrl = url.Replace("https://", "http://");
            string output = "Web server is {0}";
            if (!altUrl.Contains("http://"))
            {
                altUrl = "http://" + altUrl;
            }
            HttpWebRequest webRequest = WebRequest.Create(altUrl) as HttpWebRequest;
            Utils.SetProxyParamsAndTimeout(webRequest, 10);
            using (WebResponse webResponse = webRequest.GetResponse())
            {
                // A response without a Server header is reported as unknown rather than left
                // blank.
                string serverType = webResponse.Headers["Server"] ?? "unknown or unspecified";
                output = string.Format(output, serverType);
            }
            tvResults.Nodes[tvResults.Nodes.Count - 1].Nodes[tvResults.Nodes[tvResults.Nodes.Count - 1].Nodes.Count - 1].Nodes
                .Add(output);
        }

        /// <summary>
        /// Finds lookupField at or after start and, if it has content, adds a formatted node to
        /// coll and returns it. A missing field or parser error returns null, so callers can skip
        /// adding children.
        /// </summary>
        private TreeNode AddChildIfExists(string html, string lookupField, string label, int start,
            TreeNodeCollection coll)
        {
            int index;
            string content = string.Empty;
            try
            {
                index = HTMLParser.GetCertFieldIndex(html, lookupField, start);
                content = HTMLParser.GetField(html, lookupField, index);
            }
            catch
            {
                content = string.Empty;
            }
            if (!string.IsNullOrEmpty(content))
            {
                return coll.Add(string.Format(label, content));
            }
            return null;
        }

        /// <summary>
        /// Builds one chain entry: the issuer read after start becomes a node under the last
        /// section, with Subject and Valid from lines as its children. Returns the Subject field's
        /// index plus its text length, or -1 when the index lookup failed.
        /// </summary>
        private int AddCertChildNode(string html, string lookupField, string label, int start)
        {
            int index;
            string result = string.Empty;
            try
            {
                index = HTMLParser.GetCertFieldIndex(html, lookupField, start);            }
            catch
            {
                index = -1;
            }

            // Nothing is added when the Subject label could not be located.
            if (index >= 0)
            {
                try
                {
                    result = HTMLParser.GetField(html, lookupField, index);
                }
                catch
                {
                    result = string.Empty;
                }
                string parent = string.Format(label, result);
                var sections = tvResults.Nodes[tvResults.Nodes.Count - 1].Nodes;
                var chainNodes = sections[sections.Count - 1].Nodes;
                // All three lookups start from the same offset, so issuer, subject and date come
                // from the text after this occurrence.
                TreeNode node = AddChildIfExists(html, "Issuer Name :", "{0}", start, chainNodes);
                if (node != null)
                {
                    AddChildIfExists(html, "Subject :", "Subject: {0}", start, node.Nodes);
                    AddChildIfExists(html, "<br>Valid from", "Valid from {0}", start, node.Nodes);
                }
            }
            return index + result.Length;
        }


        #endregion

        private void btnGet_Click(object sender, EventArgs e)

        {
            tvResults.Nodes.Clear();
            // DoEvents lets the cleared tree repaint and the wait cursor show before the blocking
            // download.
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                string inputUrl;
                if (HTMLParser.BuildUrl(string.Empty, txURL.Text.Trim(), out inputUrl))
                {
                    string htmlContent = HTMLParser.GetUrlContent(inputUrl);
                    string ip = HTMLParser.GetField(htmlContent, "Valid Domain Name IP Resolves To");
                    //Add the parent, i.e. user, Url
                    tvResults.Nodes.Add(string.Format("{0} (IP resolves to {1})", inputUrl, ip));
                    // Only a value whose first character is 1 to 9 passes. Text or a leading 0
                    // throws, and an empty string throws on the index itself; each case reaches
                    // the generic warning.
                    if (ip[0] < '1' || ip[0] > '9') //When IP is not found, exit. We are not ready for IPV6 yet
                        throw new Exception();

                    //It's Online!
                    string noCertificateFound =
                        HTMLParser.GetSimpleField(htmlContent, @"Can not find SSL Certificate", "</form>");
                    if (!string.IsNullOrEmpty(noCertificateFound)) //It's online but cert not found, yet ip is resolved.
                    {
                        tvResults.Nodes[tvResults.Nodes.Count - 1].Nodes.Add("No SSL Certificate found");
                        // Returning here still runs the finally, which expands the root to show
                        // this single child.
                        return;
                    }
                    //Add general certificate parent node
                    tvResults.Nodes[tvResults.Nodes.Count - 1].Nodes.Add("General");
                    AddChildNode(htmlContent, "Common Name :", "Common Name: {0}");
                    AddChildNode(htmlContent, "Subject Alternative Names :", "Subject Alternative Names: {0}");
                    AddChildNode(htmlContent, "Issuer Name :", "Issuer Name: {0}");
                    //Add security parent node
                    tvResults.Nodes[tvResults.Nodes.Count - 1].Nodes.Add("Security");
                    AddChildNode(htmlContent, "Serial Number :", "Serial Number: {0}");
                    AddChildNode(htmlContent, "SHA1 Thumbprint :", "SHA1 Thumbprint: {0}");
                    AddChildNode(htmlContent, "Key Length :", "Key Size: {0}");
                    AddChildNode(htmlContent, "Signature Algorithm :", "Signature Algorithm: {0}");
                    AddChildNode(htmlContent, "Secure Renegotiation:", "Secure Renegotiation: {0}");
                    //Add Other parent node
                    tvResults.Nodes[tvResults.Nodes.Count - 1].Nodes.Add("Other");
                    AddChildNode(htmlContent, "<br>This", "{0}");
                    AddChildNode(htmlContent, "<br>Correct :", "{0}");
                    AddChildNode(htmlContent, "<br>Incorrect :", "{0}");
                    //Add Certificate chain parent node
                    tvResults.Nodes[tvResults.Nodes.Count - 1].Nodes.Add("Certificate chain");
                    //We need this after the Sha1-thumbprint in order to get the correct output
                    string newContent = htmlContent.Substring(HTMLParser.GetCertFieldIndex(htmlContent, "generic-server-cert.gif"));
                    // One chain entry is added per "Subject :" occurrence, each passing its own
                    // offset as start.
                    var indexes = HTMLParser.IndexOfAll(newContent, "Subject :");
                    foreach (int i in indexes)
                    {
                        AddCertChildNode(newContent, "Subject :", "Subject: {0}", i);
                    }
                    //Add status parent node
                    tvResults.Nodes[tvResults.Nodes.Count - 1].Nodes.Add("Status");
                    AddChildNode(htmlContent, "<br>SSL Certificate ", "SSL Certificate {0}");
                    // Runs last because it makes a second network request; if it fails, the catch
                    // clears every section already built.
                    AddServerVersionChildNode(inputUrl);
                    
                    Application.DoEvents();
                    Cursor.Current = Cursors.Default;
                }
                else
                {
                    // An address BuildUrl cannot form is sent to the catch to get the address
                    // warning.
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                tvResults.Nodes.Clear();
                Application.DoEvents();
                Cursor.Current = Cursors.Default;
                // The exact message text picks the warning; every other error, including the
                // deliberate throws above, gets the address-check message.
                if (ex.Message == "Unable to connect to the remote server")
                {
                    Utils.Warn(string.Format("{0}!\r\nPlease try again in a few minutes.", ex.Message));
                }
                else
                {
                    Utils.Warn("Please make sure that the entered server address is valid!");
                }
            }
            finally
            {
                // Only the root is expanded; section nodes stay collapsed.
                if (tvResults.Nodes.Count > 0)
                {
                    tvResults.Nodes[0].Expand();
                }
            }
        }
        
        private void btnOnline_Click(object sender, EventArgs e)
        {
            string inputUrl;
            if (HTMLParser.BuildUrl(string.Empty, txURL.Text.Trim(), out inputUrl, true))
            {
                string newUrl = "http://www.certtools.example/certificate_lookup/" +
                                inputUrl.Replace("https", "http").Replace("http://", string.Empty);
                // Process.Start with a URL opens it in the default browser through the shell.
                Process.Start(newUrl);
            }
            else
            {
                Utils.Warn("Please make sure that the entered server address is valid!");
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires the Enter-key, button click and Shown handlers that drive the
        /// form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DiagnosticsForm));
            this.lblURL = new System.Windows.Forms.Label();
            this.txURL = new System.Windows.Forms.TextBox();
            this.btnGetInfo = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.tvResults = new System.Windows.Forms.TreeView();
            this.btnOnline = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblURL
            // 
            this.lblURL.AutoSize = true;
            this.lblURL.Location = new System.Drawing.Point(12, 9);
            this.lblURL.Name = "lblURL";
            this.lblURL.Size = new System.Drawing.Size(82, 13);
            this.lblURL.TabIndex = 0;
            this.lblURL.Text = "Server Address";
            // 
            // txURL
            // 
            this.txURL.Location = new System.Drawing.Point(15, 26);
            this.txURL.Name = "txURL";
            this.txURL.Size = new System.Drawing.Size(587, 22);
            this.txURL.TabIndex = 1;
            this.txURL.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txURL_KeyDown);
            // 
            // btnGetInfo
            // 
            this.btnGetInfo.Location = new System.Drawing.Point(15, 235);
            this.btnGetInfo.Name = "btnGetInfo";
            this.btnGetInfo.Size = new System.Drawing.Size(125, 23);
            this.btnGetInfo.TabIndex = 3;
            this.btnGetInfo.Text = "Get SSL Information";
            this.btnGetInfo.UseVisualStyleBackColor = true;
            this.btnGetInfo.Click += new System.EventHandler(this.btnGet_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(527, 235);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tvResults
            // 
            this.tvResults.Location = new System.Drawing.Point(15, 54);
            this.tvResults.Name = "tvResults";
            this.tvResults.Size = new System.Drawing.Size(587, 175);
            this.tvResults.TabIndex = 2;
            // 
            // btnOnline
            // 
            this.btnOnline.Location = new System.Drawing.Point(146, 235);
            this.btnOnline.Name = "btnOnline";
            this.btnOnline.Size = new System.Drawing.Size(125, 23);
            this.btnOnline.TabIndex = 4;
            this.btnOnline.Text = "View More Online";
            this.btnOnline.UseVisualStyleBackColor = true;
            this.btnOnline.Click += new System.EventHandler(this.btnOnline_Click);
            // 
            // DiagnosticsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(614, 272);
            this.Controls.Add(this.btnOnline);
            this.Controls.Add(this.tvResults);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnGetInfo);
            this.Controls.Add(this.txURL);
            this.Controls.Add(this.lblURL);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiagnosticsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Check Server";
            this.Shown += new System.EventHandler(this.DiagnosticsForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

/*
 * Adds or replaces an https binding on an IIS site through Microsoft.Web.Administration. The
 * constructor fills a read-only site list from the caller's names, plus an editable IP list
 * holding an all-unassigned entry and each IPv4 address of the local network interfaces. Bind
 * turns the IP, port and host name into IIS binding information and drops any https binding with
 * identical information. It then adds one that references the certificate's hash in the My store
 * and commits. Failures are logged and reported, and the form stays open.
 */
using LanneVex.Core;
using Microsoft.Web.Administration;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// Binds an SSL certificate to an IIS website: an https binding on the chosen IP, port and
    /// host name, pointing at the certificate's hash in the My store.
    /// </summary>
    public class IISWebsitesForm : Form
    {
        #region Variables

        private IContainer components;

        private Label lblSite;
        private ComboBox cbSites;
        private Label lblIP;
        private ComboBox cbIP;
        private Label lblPort;
        private NumericUpDown nudPort;
        private Label lblHostName;
        private TextBox txHostName;
        private Button btnBind;
        private Button btnClose;

        private readonly X509Certificate2 certificate;

        /// <summary>
        /// Display text for the IIS wildcard address; btnBind_Click maps it to "*".
        /// </summary>
        private const string AllUnassigned = "All Unassigned";

        #endregion

        #region Constructors

        public IISWebsitesForm(ArrayList siteNames, X509Certificate2 certificate)
        {
            InitializeComponent();

            this.certificate = certificate;
            Text = string.Format("{0} - Bind \"{1}\" to Website", Constants.PROD_NAME, certificate.GetNameInfo(X509NameType.SimpleName, false));

            foreach (string siteName in siteNames)
                cbSites.Items.Add(siteName);
            if (cbSites.Items.Count > 0)
                cbSites.SelectedIndex = 0;

            // As in IIS Manager: all unassigned addresses, or one of this machine's IPv4 addresses.
            cbIP.Items.Add(AllUnassigned);
            foreach (var address in NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses))
            {
                // Only IPv4 addresses are offered; IPv6 ones are skipped.
                if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                    cbIP.Items.Add(address.Address.ToString());
            }
            // Index 0 is always the all-unassigned entry, so by default the binding listens on
            // every address.
            cbIP.SelectedIndex = 0;
        }

        #endregion

        #region Events

        private void btnBind_Click(object sender, EventArgs e)
        {
            // The IP box is editable, so typed text is trimmed and checked; only the wildcard
            // skips validation.
            string ip = cbIP.Text.Trim() == AllUnassigned ? "*" : cbIP.Text.Trim();
            if (ip != "*" && !Utils.ValidateIPAddress(ip))
            {
                Utils.Warn("Please enter a valid IP address!");
                return;
            }

            // IIS binding information is ip:port:host, for example "*:443:" for all addresses on
            // port 443 with no host name.
            string bindingInformation = string.Format("{0}:{1}:{2}", ip, nudPort.Value, txHostName.Text.Trim());

            try
            {
                using (ServerManager sm = new ServerManager())
                {
                    // The site is looked up by the exact name shown in the drop-down.
                    Site site = sm.Sites[cbSites.Text];

                    // An https binding on the same IP, port and host name is replaced.
                    var existing = site.Bindings.FirstOrDefault(b => b.Protocol == "https" && b.BindingInformation == bindingInformation);
                    // Matching needs the same protocol and the exact same string, so "*:443:" and
                    // "*:443:a" count as different bindings and both stay.
                    if (existing != null)
                        site.Bindings.Remove(existing);

                    // This overload creates an https binding that references the certificate by
                    // its SHA-1 hash in the My store, so the certificate must already be in that
                    // store.
                    site.Bindings.Add(bindingInformation, certificate.GetCertHash(), "My");
                    // Nothing reaches the IIS configuration until this commit; an exception before
                    // it leaves the configuration unchanged.
                    sm.CommitChanges();
                }

                Utils.Inform(string.Format("The certificate was bound to website \"{0}\" on https {1}.", cbSites.Text, bindingInformation));
                Close();
            }
            catch (Exception ex)
            {
                // The full exception goes to the log, and the user sees only a short message.
                Logger.Log(ex, "Binding a certificate to website " + cbSites.Text);
                Utils.Error(string.Format("Failed to bind the certificate to website \"{0}\"!", cbSites.Text));
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblSite = new System.Windows.Forms.Label();
            this.cbSites = new System.Windows.Forms.ComboBox();
            this.lblIP = new System.Windows.Forms.Label();
            this.cbIP = new System.Windows.Forms.ComboBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.nudPort = new System.Windows.Forms.NumericUpDown();
            this.lblHostName = new System.Windows.Forms.Label();
            this.txHostName = new System.Windows.Forms.TextBox();
            this.btnBind = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSite
            // 
            this.lblSite.AutoSize = true;
            this.lblSite.Location = new System.Drawing.Point(12, 15);
            this.lblSite.Name = "lblSite";
            this.lblSite.Size = new System.Drawing.Size(50, 13);
            this.lblSite.TabIndex = 0;
            this.lblSite.Text = "Website";
            // 
            // cbSites
            // 
            this.cbSites.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSites.FormattingEnabled = true;
            this.cbSites.Location = new System.Drawing.Point(100, 12);
            this.cbSites.Name = "cbSites";
            this.cbSites.Size = new System.Drawing.Size(250, 21);
            this.cbSites.TabIndex = 1;
            // 
            // lblIP
            // 
            this.lblIP.AutoSize = true;
            this.lblIP.Location = new System.Drawing.Point(12, 42);
            this.lblIP.Name = "lblIP";
            this.lblIP.Size = new System.Drawing.Size(62, 13);
            this.lblIP.TabIndex = 2;
            this.lblIP.Text = "IP address";
            // 
            // cbIP
            // 
            this.cbIP.FormattingEnabled = true;
            this.cbIP.Location = new System.Drawing.Point(100, 39);
            this.cbIP.Name = "cbIP";
            this.cbIP.Size = new System.Drawing.Size(250, 21);
            this.cbIP.TabIndex = 3;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(12, 69);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(28, 13);
            this.lblPort.TabIndex = 4;
            this.lblPort.Text = "Port";
            // 
            // nudPort
            // 
            this.nudPort.Location = new System.Drawing.Point(100, 66);
            this.nudPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudPort.Name = "nudPort";
            this.nudPort.Size = new System.Drawing.Size(80, 22);
            this.nudPort.TabIndex = 5;
            this.nudPort.Value = new decimal(new int[] { 443, 0, 0, 0 });
            // 
            // lblHostName
            // 
            this.lblHostName.AutoSize = true;
            this.lblHostName.Location = new System.Drawing.Point(12, 97);
            this.lblHostName.Name = "lblHostName";
            this.lblHostName.Size = new System.Drawing.Size(64, 13);
            this.lblHostName.TabIndex = 6;
            this.lblHostName.Text = "Host name";
            // 
            // txHostName
            // 
            this.txHostName.Location = new System.Drawing.Point(100, 94);
            this.txHostName.Name = "txHostName";
            this.txHostName.Size = new System.Drawing.Size(250, 22);
            this.txHostName.TabIndex = 7;
            // 
            // btnBind
            // 
            this.btnBind.Location = new System.Drawing.Point(194, 126);
            this.btnBind.Name = "btnBind";
            this.btnBind.Size = new System.Drawing.Size(75, 23);
            this.btnBind.TabIndex = 8;
            this.btnBind.Text = "Bind";
            this.btnBind.UseVisualStyleBackColor = true;
            this.btnBind.Click += new System.EventHandler(this.btnBind_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(275, 126);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // IISWebsitesForm
            // 
            this.AcceptButton = this.btnBind;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(364, 161);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnBind);
            this.Controls.Add(this.txHostName);
            this.Controls.Add(this.lblHostName);
            this.Controls.Add(this.nudPort);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.cbIP);
            this.Controls.Add(this.lblIP);
            this.Controls.Add(this.cbSites);
            this.Controls.Add(this.lblSite);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IISWebsitesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bind to Website";
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

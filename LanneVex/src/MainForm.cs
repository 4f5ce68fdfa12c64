using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Diagnostics;
using LanneVex.API;
using RestSharp;
using System.Collections;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Cms;
using LanneVex.Core;
using System.Security.Cryptography.X509Certificates;
using LanneVex.Forms;
using Renci.SshNet;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Asn1.Pkcs;
using System.Security.Cryptography;
using System.ServiceProcess;
using YubikeyTool;
using Net.Pkcs11Interop.HighLevelAPI;
using Net.Pkcs11Interop.Common;

namespace LanneVex
{
    public partial class MainForm : Form
    {
        public static bool yubikeyDeviceInsert;
        /// <summary>
        /// Static, so the import prompt at the end of RefreshCerts runs at most once per process.
        /// It is set before that prompt can call RefreshCerts again, which stops the nested call
        /// from prompting a second time.
        /// </summary>
        public static bool yubikeyCheckIssued;

        private List<X509Certificate2> certificates;
        private CheckBoxState selectAllCheckboxState;

        /// <summary>
        /// Both fields non-null means a user is logged in. The menus, the refresh button and the
        /// API-host handlers test the two together.
        /// </summary>
        public static API.UserLoginRequest userLoginRequest;
        public static API.UserLoginResponse userLoginResponse;

        /// <summary>
        /// Set only when the options menu opens on a certificate row. The IIS binding and SSH
        /// deploy actions read it later, so it holds whichever certificate that menu last opened
        /// on.
        /// </summary>
        private X509Certificate2 sslCert;

        #region Interop stuff

        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000; // system detected a new device        
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004; // device is gone      
        private const int DBT_DEVTYP_VOLUME = 0x00000002; // drive type is logical volume

        /// <summary>
        /// Every device change, such as a token being plugged in or removed, reloads the list so
        /// device certificates appear or disappear. CustomCtxMenu sees each message before default
        /// processing.
        /// </summary>
        protected override void WndProc(ref Message msg)
        {
            CustomCtxMenu.WndProcContext(msg);
            base.WndProc(ref msg);

            if (msg.Msg == WM_DEVICECHANGE)
            {
                RefreshCerts();
            }
        }

        #endregion

        public MainForm()
        {
            InitializeComponent();
            CustomCtxMenu.AppendMenuGroup(this.Handle, this.Icon);
            pnlMenu.Height = mnuMain.Height;
            tsDebugSep.Visible = tsRemoveFiddlerCerts.Visible = Utils.IsDebugMode;
            tsSendLog.Enabled = lvCert.OwnerDraw = false;
            // hostname.bin is resolved against the working directory. On first run it is created
            // with the production host. The same host string is also used as the folder name for
            // user and team files.
            if (!File.Exists("hostname.bin"))
            {
                using (StreamWriter sw = File.CreateText("hostname.bin"))
                {
                    sw.Write("manager-api.example");
                }
            }

            string invokedApiUrl = File.ReadAllText("hostname.bin");
            // Exact comparison: any other content, including a trailing newline, is reported as
            // custom mode.
            if (invokedApiUrl.Equals("manager-api-test.example"))
            {
                lblLanneVexMode.Text = "Currently in Test Mode. Go to Settings -> SSL Manager API to change the Mode";
                lblLanneVexMode.ForeColor = System.Drawing.Color.Red;
            }
            else if (invokedApiUrl.Equals("manager-api.example"))
            {
                lblLanneVexMode.Text = "Currently in Production Mode. Go to Settings -> SSL Manager API to change the Mode";
                lblLanneVexMode.ForeColor = System.Drawing.Color.Blue;
            }
            else
            {
                lblLanneVexMode.Text = "Currently in Custom API Mode. Go to Settings -> SSL Manager API to change the Mode";
                lblLanneVexMode.ForeColor = System.Drawing.Color.Blue;
            }
        }

        #region UI related: DashboardForm

        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Index 4 is My and index 1 is LocalMachine, following the +1 enum mapping in
                // RefreshCerts.
                cbStoreName.SelectedIndex = 4;
                cbStoreLoc.SelectedIndex = 1;
                Logger.Log(null, "cbStoreLoc.SelectedIndex : " + cbStoreLoc.SelectedIndex);
            }
            catch
            {
                // The fallback keeps My but uses CurrentUser (index 0).
                cbStoreName.SelectedIndex = 4;
                cbStoreLoc.SelectedIndex = 0;
            }
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            UpdateApplicationTitle();
            // The designer text holds a {0} placeholder. Shown is raised only once, so the text is
            // formatted only once.
            lblDesc.Text = string.Format(lblDesc.Text, "DormeNix Manager");
            tsAbout.Text = string.Format(tsAbout.Text, "DormeNix Manager");
        }

        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // The first column takes all extra width beyond the minimum. At 200 pixels wider than
            // the minimum size it is 436.
            lvCert.Columns[0].Width = 236 + this.ClientSize.Width - this.MinimumSize.Width;
        }

        private void UpdateApplicationTitle(string additionalData = null)
        {
            // The title reads name, version, bitness, then any extra text, for example " -
            // available funds 100" after login.
            string bitsInfo = Environment.Is64BitProcess ? "64-bit" : "32-bit";
            this.Text = string.Format("{0} {1} ({2}) {3}", "DormeNix Manager", Utils.AppVersion, bitsInfo, additionalData);
        }

        /// <summary>
        /// Show and hide a wait cursor icon and disable all the controls of the form 
        /// </summary>
        private void Wait(bool wait)
        {
            // Disabling the form blocks input during long work. DoEvents lets it repaint before
            // the blocking call starts.
            this.Enabled = !wait;
            this.BringToFront();
            Application.DoEvents();
            Cursor.Current = wait ? System.Windows.Forms.Cursors.WaitCursor : System.Windows.Forms.Cursors.Default;
        }

        private void lblDesc_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/manager");
        }

        #endregion

        #region Certificate Listview

        private void RefreshCerts(object sender, EventArgs e)
        {
            RefreshCerts();
        }

        private void AutoRefresh(object sender, EventArgs e)
        {
            RefreshCerts();
        }

        private void RefreshCerts()
        {
            // Either combo can still be unselected while the form initialises; no store can be
            // opened until both have a selection.
            if (cbStoreName.SelectedIndex < 0 || cbStoreLoc.SelectedIndex < 0)
            {
                return;
            }

            StoreName storeName;
            StoreLocation storeLocation;
            X509Store store = null;

            try
            {
                certificates = new List<X509Certificate2>();
                lvCert.BeginUpdate();
                lvCert.Items.Clear();
                lvCert.Groups.Clear();

                List<SettingValue> settings = Settings.Load();


                ListViewGroup lvGroupPending = new ListViewGroup();
                ListViewGroup lvGroupIssued = new ListViewGroup();

                List<SettingValue> filteredSettings = new List<SettingValue>();

                foreach (var setting in settings)
                {
                    // Placeholder requests are written when a team's store is first created during
                    // team switching. They are removed on the next refresh and never shown as
                    // rows.
                    if (setting.RequestId.Equals("dummy-request-id-123"))
                    {
                        Settings.RemoveSetting(setting);
                        continue;
                    }

                    string orderNo = setting.CertificateOrderRef;

                    ListViewItem itemPending = null;
                    // Issued requests are set aside for a second pass. That way every pending row
                    // is added to Items before any row that has a certificate, which is the order
                    // the index arithmetic in the menu handlers depends on.
                    if (Utils.CertificateIssued.Equals(setting.CertificateStatus))
                    {
                        //Full implementation is taken care of below
                        filteredSettings.Add(setting);
                    }
                    else
                    {
                        itemPending = new ListViewItem(setting.DomainName + " (" + setting.CertificateStatus + ")", lvGroupPending);
                        // Three empty sub-items pad the issued-to, expiry and serial columns. This
                        // puts the order reference in the same column it occupies on issued rows.
                        Utils.AddSubItem(itemPending);
                        Utils.AddSubItem(itemPending);
                        Utils.AddSubItem(itemPending);
                        itemPending.SubItems.Add(orderNo);
                        itemPending.Tag = setting.RequestId;
                        lvCert.Items.Add(itemPending);
                    }
                }

                // Rows built here are added to lvCert and to certificates in the same order, so
                // the rows with certificates stay aligned with the list.
                foreach (var fSetting in filteredSettings)
                {
                    ListViewItem itemTemp = null;
                    string itemText = fSetting.DomainName + " (" + fSetting.CertificateStatus + ")";
                    X509Certificate2 issuedCert = null;
                    if (fSetting.Pkcs7 != null && fSetting.Pkcs7.Length > 0)
                    {
                        try
                        {
                            // A PKCS#7 that fails to parse leaves issuedCert null. The row is then
                            // skipped by the null check below and the request does not appear at
                            // all.
                            issuedCert = getCertificate(fSetting.Pkcs7);
                        }
                        catch
                        {

                        }

                        if (issuedCert != null)
                        {
                            certificates.Add(issuedCert);
                            // An issued request goes to the issued group in bold. Its certificate
                            // is also added to certificates, unlike pending rows.
                            itemTemp = new ListViewItem(itemText, lvGroupIssued);
                            itemTemp.SubItems.Add(issuedCert.GetNameInfo(X509NameType.SimpleName, true));
                            itemTemp.SubItems.Add(issuedCert.NotAfter.ToShortDateString().Replace("//", "////"));
                            itemTemp.SubItems.Add(issuedCert.GetSerialNumberString());
                            itemTemp.Font = new System.Drawing.Font(itemTemp.Font, System.Drawing.FontStyle.Bold);
                        }
                    }
                    else
                    {
                        itemTemp = new ListViewItem(fSetting.DomainName + " (" + fSetting.CertificateStatus + ")", lvGroupPending);
                    }

                    // Reached only when a PKCS#7 was present but did not yield a certificate.
                    if (itemTemp == null)
                    {
                        continue;
                    }

                    string orderNo = fSetting.CertificateOrderRef;
                    itemTemp.SubItems.Add(orderNo);
                    itemTemp.Tag = fSetting.RequestId;
                    lvCert.Items.Add(itemTemp);
                }

                // Groups are added to lvCert only when they have rows, and pending first. So
                // Groups[0] is the pending group only when pending rows exist; otherwise it is the
                // next non-empty group.
                if (lvGroupPending.Items.Count > 0)
                {
                    // Other handlers identify groups by header text: "Issued" for issued requests
                    // and "Yubikey" for device certificates. Rewording a header must keep those
                    // substrings, and Contains is case-sensitive.
                    lvGroupPending.Header = string.Format("Pending Certificate Requests ({0})", lvGroupPending.Items.Count);
                    lvCert.Groups.Add(lvGroupPending);
                }

                if (lvGroupIssued.Items.Count > 0)
                {
                    lvGroupIssued.Header = string.Format("Issued Certificate ({0})", lvGroupIssued.Items.Count);
                    lvCert.Groups.Add(lvGroupIssued);
                }

                try
                {
                    // The combo positions map onto the enum values. StoreName starts at
                    // AddressBook = 1, so index 4 gives 5 = My. StoreLocation has CurrentUser = 1
                    // and LocalMachine = 2, so index 0 gives CurrentUser and index 1 gives
                    // LocalMachine. The combo items must stay in enum order.
                    storeName = (StoreName)(cbStoreName.SelectedIndex + 1);

                    if (this.cbStoreLoc.SelectedIndex < 0)
                    {
                        storeLocation = StoreLocation.CurrentUser;
                    }
                    else
                    {
                        storeLocation = (StoreLocation)(cbStoreLoc.SelectedIndex + 1);
                    }
                }
                catch
                {
                    storeName = StoreName.My;
                    storeLocation = StoreLocation.CurrentUser;
                }

                // Open the selected store
                store = new X509Store(storeName, storeLocation);
                // OpenExistingOnly makes a missing store throw rather than be created. The catch
                // below then reports the message, and the list keeps only the request rows added
                // above.
                store.Open(OpenFlags.OpenExistingOnly);

                #region Diving certificates into groups

                // Prepeare the list view groups with empty headers
                ListViewGroup lvGroupSsl = new ListViewGroup();
                ListViewGroup lvGroupCs = new ListViewGroup();
                ListViewGroup lvGroupOther = new ListViewGroup();
                ListViewGroup lvGroupFiddler = new ListViewGroup();
                ListViewGroup lvGroupEmail = new ListViewGroup();
                ListViewGroup lvGroupYubiKey = new ListViewGroup();

                ListViewGroup groupAssoc = null;

                // Device certificates are read and saved to file on every refresh. The saved copy
                // is what IsCertFromYubikeyDevice checks store certificates against.
                var yubikeyCertificates = new YubikeyToolImpl().GetCertificates();
                YubikeyFileUtils.SaveCerts(yubikeyCertificates);
                // Enumerate and parse over the certificates in the store
                foreach (X509Certificate2 certificate in store.Certificates)
                {
                    // A store certificate that also lives on the device is skipped so it appears
                    // only once, in the device group. In the checks that follow, the first match
                    // wins: a certificate that is both SSL and code signing is listed as SSL.
                    if (YubikeyFileUtils.IsCertFromYubikeyDevice(certificate))
                    {
                        continue;
                    }
                    // Clasify the found certificate and assign to the right group
                    if (Utils.IsSSL(certificate))
                    {
                        groupAssoc = lvGroupSsl;
                    }
                    else if (Utils.IsCodeSigning(certificate, false))
                    {
                        groupAssoc = lvGroupCs;
                    }
                    else if (Utils.IsFiddler(certificate))
                    {
                        groupAssoc = lvGroupFiddler;
                    }
                    else if (Utils.IsEmailProtection(certificate))
                    {
                        groupAssoc = lvGroupEmail;
                    }
                    else
                    {
                        groupAssoc = lvGroupOther;
                    }

                    // Create item and assign it to the specific group                    
                    ListViewItem item = new ListViewItem(certificate.GetNameInfo(X509NameType.SimpleName, false), groupAssoc);
                    item.SubItems.Add(certificate.GetNameInfo(X509NameType.SimpleName, true));
                    item.SubItems.Add(certificate.NotAfter.ToShortDateString());
                    item.SubItems.Add(certificate.SerialNumber);
                    // The text inside the parentheses of the friendly name fills the fifth column.
                    // "Web (backup)" gives "backup": it takes everything after the first "(" and
                    // drops the final character. A name without "(" gives an empty cell.
                    string[] friendlyNameParts = certificate.FriendlyName.Split("(".ToCharArray());
                    if (friendlyNameParts.Length > 1)
                    {
                        item.SubItems.Add(friendlyNameParts[1].Substring(0, friendlyNameParts[1].Length - 1));
                    }
                    else
                    {
                        item.SubItems.Add("");
                    }
                    // For expired certificates the whole row is greyed. Sub-item 2, the expiry
                    // date column, is then coloured dark red on top.
                    if (DateTime.Now > certificate.NotAfter)
                    {
                        Utils.ChangeColor(item, System.Drawing.Color.DarkGray);
                        item.SubItems[2].ForeColor = System.Drawing.Color.DarkRed;
                    }
                    // Finally add the item to the listview
                    lvCert.Items.Add(item);
                    certificates.Add(certificate);
                }

                // Device certificates always go to their own group, whatever their usage. They are
                // still added to certificates, so they count in the index mapping like store
                // certificates.
                foreach (X509Certificate2 certificate in yubikeyCertificates)
                {
                    groupAssoc = lvGroupYubiKey;

                    // Create item and assign it to the specific group                    
                    ListViewItem item = new ListViewItem(certificate.GetNameInfo(X509NameType.SimpleName, false), groupAssoc);
                    item.SubItems.Add(certificate.GetNameInfo(X509NameType.SimpleName, true));
                    item.SubItems.Add(certificate.NotAfter.ToShortDateString());
                    item.SubItems.Add(certificate.SerialNumber);
                    string[] friendlyNameParts = certificate.FriendlyName.Split("(".ToCharArray());
                    if (friendlyNameParts.Length > 1)
                    {
                        item.SubItems.Add(friendlyNameParts[1].Substring(0, friendlyNameParts[1].Length - 1));
                    }
                    else
                    {
                        item.SubItems.Add("");
                    }
                    if (DateTime.Now > certificate.NotAfter)
                    {
                        Utils.ChangeColor(item, System.Drawing.Color.DarkGray);
                        item.SubItems[2].ForeColor = System.Drawing.Color.DarkRed;
                    }
                    // Finally add the item to the listview
                    lvCert.Items.Add(item);
                    certificates.Add(certificate);
                }

                // Configure and calculate the groups headers
                if (lvGroupSsl.Items.Count != 0)
                {
                    // Headers for store groups include the combo texts, so they name the store
                    // actually opened.
                    lvGroupSsl.Header = string.Format("SSL Certificates installed in {0} {1} store ({2})", cbStoreLoc.Text, cbStoreName.Text, lvGroupSsl.Items.Count);
                    lvCert.Groups.Add(lvGroupSsl);
                }
                if (lvGroupCs.Items.Count != 0)
                {
                    lvGroupCs.Header = string.Format("Code Signing Certificates installed in {0} {1} store ({2})", cbStoreLoc.Text, cbStoreName.Text, lvGroupCs.Items.Count);
                    lvCert.Groups.Add(lvGroupCs);
                }
                if (lvGroupEmail.Items.Count != 0)
                {
                    lvGroupEmail.Header = string.Format("Email (S/MIME) Certificates installed in {0} {1} store ({2})", cbStoreLoc.Text, cbStoreName.Text, lvGroupEmail.Items.Count);
                    lvCert.Groups.Add(lvGroupEmail);
                }
                if (lvGroupOther.Items.Count != 0)
                {
                    lvGroupOther.Header = string.Format("Other Certificates installed in {0} {1} store ({2})", cbStoreLoc.Text, cbStoreName.Text, lvGroupOther.Items.Count);
                    lvCert.Groups.Add(lvGroupOther);
                }
                if (lvGroupFiddler.Items.Count != 0)
                {
                    lvGroupFiddler.Header = string.Format("Fiddler Certificates installed in {0} {1} store ({2})", cbStoreLoc.Text, cbStoreName.Text, lvGroupFiddler.Items.Count);
                    lvCert.Groups.Add(lvGroupFiddler);
                }
                if (lvGroupYubiKey.Items.Count != 0)
                {
                    lvGroupYubiKey.Header = string.Format("Certificates on Yubikey Device ({0})", lvGroupYubiKey.Items.Count);
                    lvCert.Groups.Add(lvGroupYubiKey);
                }
                #endregion
            }
            catch (Exception ex)
            {
                Utils.Error(ex.Message);
            }
            finally
            {
                // EndUpdate must match the BeginUpdate above even when loading fails; otherwise
                // the list stops repainting. Clearing the selection afterwards means no menu
                // handler acts on a stale index from the previous list.
                lvCert.EndUpdate();
                Utils.CloseStore(store);
                lvCert.SelectedItems.Clear();
            }

            // This runs after the list is rebuilt and outside the try block. Only the first order
            // not yet installed is offered. Answering "No" returns, and because the flag is
            // already set, no other order is offered again in this process.
            if (!yubikeyCheckIssued)
            {
                yubikeyCheckIssued = true;

                var ordersToUpdate = YubikeyFileUtils.LoadCerts();
                if (ordersToUpdate != null && ordersToUpdate.Count > 0)
                {
                    foreach (var orderToUpdate in ordersToUpdate)
                    {
                        if (!orderToUpdate.IsInstalled)
                        {
                            if (MessageBox.Show("Your DormeNix certificate has been issued. Do you want to import the certificate into the Yubikey device?", "Certificate Import", MessageBoxButtons.YesNo) == DialogResult.No)
                            {
                                return;
                            }

                            ImportCodeSignCertYubiKeyForm importCodeSignCertYubiKeyForm = new ImportCodeSignCertYubiKeyForm(orderToUpdate);

                            importCodeSignCertYubiKeyForm.ShowDialog();
                            importCodeSignCertYubiKeyForm.Close();
                            // The nested refresh cannot re-enter this prompt because
                            // yubikeyCheckIssued is already true.
                            RefreshCerts();
                            return;

                        }
                    }
                }
            }
        }

        private static bool certIssuePrompt = false;

        private void lvCert_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            if (lvCert.OwnerDraw)
            {
                if (e.ColumnIndex.Equals(0))
                {
                    e.DrawBackground();
                    Point point = new Point(e.Bounds.Location.X + 4, e.Bounds.Location.Y + 4);
                    Rectangle rect = new Rectangle(point, new Size(120, 16));
                    // The select-all checkbox is drawn 4 pixels into column 0's header, in a
                    // 120×16 box, with the state set by the column click.
                    CheckBoxRenderer.DrawCheckBox(e.Graphics, point, rect, e.Header.Text, e.Font, false, selectAllCheckboxState);
                }
                else
                {
                    e.DrawDefault = true;
                }
            }
        }

        private void lvCert_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            if (lvCert.OwnerDraw)
            {
                e.DrawDefault = true;
            }

        }

        private void lvCert_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            if (lvCert.OwnerDraw)
            {
                e.DrawDefault = true;
            }
        }

        private bool selectAllCheckboxClicked;

        private void lvCert_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column.Equals(0))
            {
                selectAllCheckboxClicked = !selectAllCheckboxClicked;
                // CheckedPressed shows the header box as just clicked; RefreshColumnCheckboxState
                // later settles it to CheckedNormal.
                selectAllCheckboxState = selectAllCheckboxClicked ? CheckBoxState.CheckedPressed : CheckBoxState.UncheckedNormal;
                lvCert.Items.OfType<ListViewItem>().ToList<ListViewItem>().ForEach(i => i.Checked = selectAllCheckboxClicked);
                lvCert.Invalidate();
            }
        }

        private void lvCert_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int indx = lvCert.SelectedItems[0].Index;
                // Groups[0] is the pending-request group only when that group exists. The Requests
                // check covers the case where Groups[0] is some other group because there are no
                // pending rows.
                if (lvCert.Items[indx].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0)
                {
                    //view CSR                    
                    tsViewCSR_Click(sender, e);
                }
                else
                {
                    //view properties
                    tsProperties_Click(sender, e);
                }
            }
        }

        private void lvCert_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Delete) && (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1))
            {
                tsDelete_Click(sender, e);
                e.Handled = true;
            }
        }

        private void lvCert_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Resizing is cancelled by keeping the old width, so users cannot change column
            // widths; only MainForm_SizeChanged does.
            e.NewWidth = lvCert.Columns[e.ColumnIndex].Width;
            e.Cancel = true;
        }

        private void cmOptions_Opening(object sender, CancelEventArgs e)
        {
            cmCSR.Close();

            int count = Utils.CheckedCertificates(lvCert);
            string txt = string.Format("Check ({0} checked)", count);
            if (count.Equals(0))
                txt = "Check";
            tsCheck.Text = txt;
            tsCheckDeleteChecked.Enabled = !count.Equals(0);

            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;

                try
                {
                    // Rows from the device group get no context menu. If reading the header fails,
                    // the ordinary menu is used.
                    if (lvCert.Items[i].Group.Header.Contains("Yubikey"))
                    {
                        e.Cancel = true;
                        cmCSR.Close();
                        cmOptions.Close();
                        return;
                    }
                }
                catch
                {

                }

                // Issued rows and pending rows use the request menu (cmCSR), opened at the cursor,
                // instead of this one.
                if (lvCert.Items[i].Group.Header.Contains("Issued") || (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0))
                {
                    e.Cancel = true;
                    cmCSR.Show(Cursor.Position);
                }
                else
                {
                    foreach (var menuItem in cmOptions.Items)
                    {
                        if (menuItem is ToolStripMenuItem)
                            (menuItem as ToolStripMenuItem).Enabled = lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1;
                    }

                    // Items holds the request rows first, then the rows with a parsed certificate
                    // in the order they were added to certificates. Subtracting
                    // Utils.Requests(lvCert) turns a list index into a certificates index only
                    // while it equals the number of rows ahead of the first certificate row. With
                    // 3 such rows, the row at index 5 maps to certificates[2].
                    this.sslCert = certificates[i - Utils.Requests(lvCert)];
                    tsBindToIIS.Visible = tsBindSep.Visible = this.sslCert != null && Utils.IsSSL(this.sslCert) && Utils.IsIISInstalled();

                    if (File.Exists(Helpers.DeploySshSettings.SshSettingsFilename))
                    {
                        if (Utils.IsSSL(this.sslCert))
                        {
                            tsDeploySsh.Visible = true;
                            tsSepDeploySsh.Visible = true;
                            // The deploy submenu is rebuilt every time the menu opens, so it
                            // reflects the saved SSH actions at that moment.
                            tsDeploySsh.DropDownItems.Clear();

                            List<DTO.DeploySsh> list = Helpers.DeploySshSettings.LoadSshSettings();

                            if (list.Count != 0)
                            {
                                List<ToolStripMenuItem> items = new System.Collections.Generic.List<System.Windows.Forms.ToolStripMenuItem>();

                                foreach (var item in list)
                                {
                                    ToolStripMenuItem toolStripMenuItem1 = new ToolStripMenuItem();

                                    // tsAction_Click passes sender.ToString() as the action name.
                                    // For a ToolStripItem that returns Text, so Text must stay
                                    // equal to ActionName.
                                    toolStripMenuItem1.Name = item.ActionName;
                                    toolStripMenuItem1.Size = new System.Drawing.Size(167, 22);
                                    toolStripMenuItem1.Text = item.ActionName;
                                    toolStripMenuItem1.Click += new System.EventHandler(this.tsAction_Click);

                                    items.Add(toolStripMenuItem1);
                                }

                                this.tsDeploySsh.DropDownItems.AddRange(items.ToArray());
                            }
                            else
                            {
                                tsDeploySsh.Visible = false;
                                tsSepDeploySsh.Visible = false;
                            }
                        }
                        else
                        {
                            tsDeploySsh.Visible = false;
                            tsSepDeploySsh.Visible = false;
                        }

                    }
                    else
                    {
                        tsDeploySsh.Visible = false;
                        tsSepDeploySsh.Visible = false;
                    }
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void cmCSR_Opening(object sender, CancelEventArgs e)
        {
            if (File.Exists(Helpers.DeploySshSettings.SshSettingsFilename))
            {
                if (Helpers.DeploySshSettings.LoadSshSettings().Count == 0)
                {
                    this.tsSepBindSsh.Visible = false;
                    this.tsBindSsh.Visible = false;
                }
                else
                {
                    this.tsSepBindSsh.Visible = true;
                    this.tsBindSsh.Visible = true;
                }
            }
            else
            {
                this.tsSepBindSsh.Visible = false;
                this.tsBindSsh.Visible = false;
            }

            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;

                if (lvCert.Items[i].Group.Header.Contains("Issued") || (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0))
                {
                    SettingValue setting = SettingOf(i);

                    // When the request was attested, its attestation certificates are shown in
                    // place of the CSR.
                    if (setting.AttestationCert != null && setting.AttestationIssuerCert != null)
                    {
                        tsViewAttCerts.Visible = true;
                        tsViewCSR.Visible = false;
                    }
                    else
                    {
                        tsViewAttCerts.Visible = false;
                        tsViewCSR.Visible = true;
                    }

                    if (setting.SshAction == null)
                    {
                        this.tsUnbindSsh.Visible = false;
                    }
                    else
                    {
                        this.tsUnbindSsh.Visible = true;
                    }

                    tsExportPK.Visible = true;
                    // EVCS and DS requests never offer private-key export. The next check also
                    // removes the SSH bind for every code-signing or DS type.
                    if (setting.CertificateType.Equals("EVCS") || setting.CertificateType.Equals("DS"))
                    {
                        tsExportPK.Visible = false;
                    }

                    if (setting.CertificateType.Equals("CS") || setting.CertificateType.Equals("EVCS") || setting.CertificateType.Equals("DS"))
                    {
                        tsSepBindSsh.Visible = false;
                        tsBindSsh.Visible = false;
                    }

                    // Only the statuses listed here set these three items. A status matching none
                    // of them leaves the items as the previous opening set them.
                    if (setting.CertificateStatus.Equals(Utils.CsrGenerated) || setting.CertificateStatus.Equals(Utils.KeyPairAttested))
                    {
                        tsSendToCA.Visible = true;
                        tsValidationInfo.Visible = false;
                        tsInstallCert.Visible = false;
                    }
                    else if (setting.CertificateStatus.Equals("DormeNix Order Submitted") || setting.CertificateStatus.Equals(Utils.DomainValidationTriggered))
                    {
                        tsSendToCA.Visible = false;
                        if (setting.CertificateType.Equals("CS") || setting.CertificateType.Equals("EVCS") || setting.CertificateType.Equals("DS"))
                        {
                            tsValidationInfo.Visible = false;
                        } else
                        {
                            tsValidationInfo.Visible = true;
                        }
                        
                        tsInstallCert.Visible = false;
                    }
                    else if (setting.CertificateStatus.Equals(Utils.CertificateIssued))
                    {
                        tsSendToCA.Visible = false;
                        tsValidationInfo.Visible = false;
                        tsInstallCert.Visible = true;
                    }
                    else if (setting.CertificateStatus.Equals(Utils.CertificateInstalled))
                    {
                        tsSendToCA.Visible = false;
                        tsValidationInfo.Visible = false;
                        tsInstallCert.Visible = true;
                    }
                    else if (setting.CertificateStatus.Equals(Utils.CertificateDeployed))
                    {
                        // A deployed request keeps no install or SSH bind/unbind entries, whatever
                        // the earlier checks decided.
                        tsSendToCA.Visible = false;
                        tsValidationInfo.Visible = false;
                        tsInstallCert.Visible = false;
                        tsSepBindSsh.Visible = false;
                        tsBindSsh.Visible = false;
                        tsUnbindSsh.Visible = false;
                    }
                }
            }

            cmOptions.Close();

            int count = Utils.CheckedRequests(lvCert);
            string txt = string.Format("Check ({0} checked)", count);
            if (count.Equals(0))
                txt = "Check";
            tsCheckCSR.Text = txt;
            tsDeleteCheckedCSR.Enabled = !count.Equals(0);
        }

        private void tsExport_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0)
                {
                    return;
                }

                X509Certificate2 cert = certificates[i - Utils.Requests(lvCert)];
                if (cert != null)
                {
                    Wizard.InvokeExportWizard(cert);
                }
            }
        }

        private void RefreshColumnCheckboxState()
        {
            if (lvCert.OwnerDraw)
            {
                // An empty list counts as all checked, since 0 equals 0.
                bool allChecked = lvCert.Items.Count.Equals(lvCert.CheckedItems.Count);
                selectAllCheckboxClicked = allChecked;
                selectAllCheckboxState = selectAllCheckboxClicked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
                lvCert.Invalidate(true);
            }
        }

        private void SetItemCheckedState(bool forCSRGroup, bool isChecked)
        {
            // With no pending rows, Groups[0] is not a request group, so every row is changed.
            // Otherwise the flag chooses between the pending group and all other groups.
            if (Utils.Requests(lvCert).Equals(0))
            {
                lvCert.Items.OfType<ListViewItem>().ToList<ListViewItem>().ForEach(i => i.Checked = isChecked);
            }
            else
            {
                if (forCSRGroup)
                {
                    lvCert.Items.OfType<ListViewItem>().Where<ListViewItem>(i => i.Group == lvCert.Groups[0]).ToList<ListViewItem>().ForEach(i => i.Checked = isChecked);
                }
                else
                {
                    lvCert.Items.OfType<ListViewItem>().Where<ListViewItem>(i => i.Group != lvCert.Groups[0]).ToList<ListViewItem>().ForEach(i => i.Checked = isChecked);
                }
            }
        }

        private void tsCheckAll_Click(object sender, EventArgs e)
        {
            SetItemCheckedState(false, true);
        }

        private void tsCheckNone_Click(object sender, EventArgs e)
        {
            SetItemCheckedState(false, false);
        }

        private void tsCheckDeleteChecked_Click(object sender, EventArgs e)
        {
            int count = Utils.CheckedCertificates(lvCert);
            string msg = string.Format("You have checked {0} certificates for removal.\r\nDo you want to continue?", count);
            if (count.Equals(0)) return;
            if (count.Equals(1))
                msg = msg.Replace("certificates", "certificate");

            if (Utils.Confirm(msg) == System.Windows.Forms.DialogResult.Yes)
            {
                // Collect from which store to delete                    
                StoreName storeName = (StoreName)(cbStoreName.SelectedIndex + 1);
                // The removal targets the store currently chosen in the combos, which is the store
                // the list was loaded from.
                StoreLocation storeLocation = (StoreLocation)(cbStoreLoc.SelectedIndex + 1);

                foreach (ListViewItem item in lvCert.CheckedItems)
                {
                    // Pending rows have no entry in certificates and are left to the request
                    // delete.
                    if (!(lvCert.Items[item.Index].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0))
                        Utils.RemoveFromStore(certificates[item.Index - Utils.Requests(lvCert)], storeName, storeLocation);
                }

                RefreshCerts(sender, e);
            }
        }

        private void tsCheckAllCSR_Click(object sender, EventArgs e)
        {
            SetItemCheckedState(true, true);
        }

        private void tsCheckNoneCSR_Click(object sender, EventArgs e)
        {
            SetItemCheckedState(true, false);
        }

        private void tsDeleteCheckedCSR_Click(object sender, EventArgs e)
        {
            int count = Utils.CheckedRequests(lvCert);
            string msg = string.Format("You have checked {0} requests for removal.\r\nDo you want to continue?", count);
            if (count.Equals(0)) return;
            if (count.Equals(1))
                msg = msg.Replace("requests", "request");

            if (Utils.Confirm(msg) == System.Windows.Forms.DialogResult.Yes)
            {
                List<string> requestIdsToRemove = new List<string>();

                List<SettingValue> settings = Settings.Load();

                foreach (ListViewItem item in lvCert.CheckedItems)
                {
                    // Only rows in the pending group are collected. The Tag of each row is the
                    // RequestId written by RefreshCerts.
                    if ((lvCert.Items[item.Index].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0))
                    {
                        requestIdsToRemove.Add((string)item.Tag);
                    }
                }

                // The freshly loaded list is saved without the collected ids. Any request whose id
                // was not collected is written back unchanged.
                Settings.Save(settings.Where<SettingValue>(s => !requestIdsToRemove.Contains(s.RequestId)).ToList<SettingValue>());
                RefreshCerts(sender, e);
            }
        }

        private void tsFriendlyName_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0)
                {
                    return;
                }

                X509Certificate2 cert = certificates[i - Utils.Requests(lvCert)];
                StoreName sn = (StoreName)(cbStoreName.SelectedIndex + 1);
                StoreLocation sl = (StoreLocation)(cbStoreLoc.SelectedIndex + 1);

                bool refreshNeeded = false;
                using (FriendlyNameForm ff = new FriendlyNameForm(cert, sn, sl))
                {
                    refreshNeeded = ff.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                }

                if (refreshNeeded)
                    RefreshCerts(sender, e);
            }
        }

        private void tsSetReminder_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0)
                {
                    return;
                }

                X509Certificate2 cert = certificates[i - Utils.Requests(lvCert)];

                using (ReminderForm rf = new ReminderForm(cert))
                {
                    rf.ShowDialog();
                }
            }
        }

        private void tsBindSsh_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group.Header.Contains("Issued") || (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0))
                {
                    SshBindingForm form = new SshBindingForm((string)lvCert.Items[i].Tag, "BIND");
                    form.ShowDialog();
                }
            }
        }

        private void tsUnbindSsh_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group.Header.Contains("Issued") || (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0))
                {
                    SshBindingForm form = new SshBindingForm((string)lvCert.Items[i].Tag, "UNBIND");
                    form.ShowDialog();
                }
            }
        }

        private void tsDelete_Click(object sender, EventArgs e)
        {
            int countCSR = Utils.CheckedRequests(lvCert);
            int countCert = Utils.CheckedCertificates(lvCert);

            // Checked requests take precedence over checked certificates, and both take precedence
            // over the single selected row. A Delete keypress on a selected row therefore removes
            // the checked items if any exist.
            if (!countCSR.Equals(0))
            {
                tsDeleteCheckedCSR_Click(sender, e);
            }
            else if (!countCert.Equals(0))
            {
                tsCheckDeleteChecked_Click(sender, e);
            }
            else if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                string msg = string.Empty;

                // Issued rows are stored requests, so deleting one removes the request rather than
                // a store certificate.
                if (lvCert.Items[i].Group.Header.Contains("Issued")
                    || (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0))
                {
                    msg = string.Format("You have selected {0} request for removal.\r\nDo you want to continue?", 1);
                    if (Utils.Confirm(msg) == System.Windows.Forms.DialogResult.Yes)
                    {
                        if (Settings.RemoveSetting(SettingOf(i)))
                        {
                            RefreshCerts(sender, e);
                        }
                        else
                            Utils.Warn("Failed to delete the request from the store!");
                    }
                }
                else
                {
                    X509Certificate2 cert = certificates[i - Utils.Requests(lvCert)];
                    string name = cert.GetNameInfo(X509NameType.SimpleName, false);

                    msg = string.Format("You have selected {0} certificate for removal.\r\nDo you want to continue?", 1);
                    bool error = false;
                    if (cert != null && Utils.Confirm(msg) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Collect from which store to delete                    
                        StoreName storeName = (StoreName)(cbStoreName.SelectedIndex + 1);
                        StoreLocation storeLocation = (StoreLocation)(cbStoreLoc.SelectedIndex + 1);

                        try
                        {
                            Utils.RemoveFromStore(cert, storeName, storeLocation);
                            // The subject is compared with the issuer's simple name, which picks
                            // out self-signed certificates. Those are also removed from the
                            // LocalMachine Root store, where the self-signed generators below
                            // install a second copy.
                            if (cert.GetNameInfo(X509NameType.SimpleName, true).Equals(name))
                                Utils.RemoveFromStore(cert, StoreName.Root, StoreLocation.LocalMachine);
                        }
                        catch (CryptographicException ce)
                        {
                            error = true;
                            string ceMsg = ce.Message;
                            // Only a multi-line message mentioning "denied" is rewritten: its
                            // periods become "!" and a sentence is appended. Any other message is
                            // shown as it is.
                            if (ceMsg.Contains("denied") && ceMsg.Contains(Environment.NewLine))
                            {
                                ceMsg = ceMsg.Replace(".", "!");
                                ceMsg = ceMsg + "Cannot remove the specified certificate from the store.";
                            }
                            Utils.Error(ceMsg);
                        }
                        catch (Exception ex)
                        {
                            error = true;
                            Utils.Error(ex.Message);
                        }
                        finally
                        {
                            // The list is refreshed only when the removal succeeded, so a failed
                            // delete leaves the row in place.
                            if (!error)
                                RefreshCerts(sender, e);
                        }
                    }
                }
            }
        }

        private void tsCertMatchContext_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0)
                {
                    return;
                }

                X509Certificate2 cert = certificates[i - Utils.Requests(lvCert)];

                using (CertMatcherForm cmf = new CertMatcherForm(sender as ToolStripMenuItem, cert))
                {
                    cmf.ShowDialog();
                }
            }
        }

        private void tsBindToIIS_Click(object sender, EventArgs e)
        {
            ArrayList websites = new ArrayList();
            // The site names are only read to fill the picker. The menu item is visible only when
            // IIS is installed and the certificate is SSL.
            Microsoft.Web.Administration.ServerManager sm = new Microsoft.Web.Administration.ServerManager();
            foreach (var website in sm.Sites)
            {
                websites.Add(website.Name);
            }
            sm.CommitChanges();
            sm.Dispose();

            IISWebsitesForm iw = new IISWebsitesForm(websites, this.sslCert);
            iw.Show();
        }

        #endregion

        #region Certificate Right click Context Menu

        private void tsProperties_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0)
                {
                    return;
                }

                X509Certificate2 cert = certificates[i - Utils.Requests(lvCert)];

                if (cert != null)
                {
                    X509Certificate2UI.DisplayCertificate(cert);
                }
            }
        }

        private void tsViewAttCerts_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group.Header.Contains("Issued") || (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0))
                {
                    SettingValue setting = SettingOf(i);

                    ViewAttCertsForm viewAttCertsForm = new ViewAttCertsForm(setting.AttestationCert, setting.AttestationIssuerCert);

                    viewAttCertsForm.ShowDialog();
                }
            }
        }

        private void tsViewCSR_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group.Header.Contains("Issued") || (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0))
                {
                    SettingValue setting = SettingOf(i);

                    if (setting.CertificateType.Equals("EVCS") || setting.CertificateType.Equals("DS"))
                    {
                        ViewAttestationRequestForm attestationRequestForm = new ViewAttestationRequestForm(setting);
                        attestationRequestForm.ShowDialog();
                    }
                    else
                    {
                        using (ViewCSRForm cf = new ViewCSRForm(setting.CSRContent))
                        {
                            // The dialog's constructor can set DialogResult to Abort; such a form
                            // is disposed without being shown.
                            if (cf.DialogResult != DialogResult.Abort)
                                cf.ShowDialog();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// The stored request of the list's row i, found by the RequestId that the row carries.
        /// </summary>
        private SettingValue SettingOf(int i)
        {
            // Reads the settings file on every call. Find returns null when no stored request
            // carries the row's RequestId, for example one deleted since the list was built.
            return Settings.Load().Find(s => s.RequestId.Equals(lvCert.Items[i].Tag));
        }

        private void tsSendToCA_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0)
                {
                    SettingValue setting = SettingOf(i);

                    // A request already sent is not resubmitted. The refresh at the end is skipped
                    // by this return.
                    if (setting.SentToCA)
                    {
                        Utils.Warn("You have already submited this request to the Certification Authority!");
                        return;
                    }
                    else
                    {
                        // Only SSL requests use the SSL submission form; every other type goes
                        // through the code-signing form.
                        if (setting.CertificateType.Equals("SSL"))
                        {
                            using (SendCSRForm scf = new SendCSRForm(setting))
                            {
                                if (scf.DialogResult != DialogResult.Abort)
                                    scf.ShowDialog();
                            }
                        }
                        else
                        {
                            using (SendCSRCodeSignForm scf = new SendCSRCodeSignForm(setting))
                            {
                                if (scf.DialogResult != DialogResult.Abort)
                                    scf.ShowDialog();
                            }
                        }

                    }
                }
            }

            // Reached after any other path, including when nothing is selected, so the list always
            // reloads once a submission form closes.
            RefreshCerts(sender, e);
        }

        private void tsValidationInfo_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0)
                {
                    SettingValue setting = SettingOf(i);

                    if (setting.SentToCA == true && setting.CertificateType.Equals("SSL"))
                    {
                        ValidationInfoForm vif = new ValidationInfoForm(setting.CertificateOrderRef);
                        // The form disposes itself in its constructor when there is nothing to
                        // show. In that case the method returns without refreshing.
                        if (!vif.IsDisposed)
                        {
                            vif.ShowDialog();
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (setting.CertificateType.Equals("CS"))
                        {
                            Utils.Warn("No validation information available for code signing certificates");
                        } else
                        {
                            Utils.Warn("You need to submit the certificate order before asking for validation information");
                        }

                        return;
                    }
                }
            }

            RefreshCerts(sender, e);
        }

        private void tsInstallCert_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group.Header.Contains("Issued") || (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0))
                {
                    SettingValue setting = SettingOf(i);

                    if (setting.CertificateStatus.Equals(Utils.CertificateIssued) || setting.CertificateStatus.Equals(Utils.CertificateInstalled))
                    {
                        string pkcs7 = setting.Pkcs7;
                        Logger.Log(null, "PEM : " + pkcs7);

                        List<X509Certificate2> certs = new List<X509Certificate2>();
                        byte[] enc = null;
                        try
                        {
                            // The stored PKCS#7 may be bare base64 or PEM-armoured. If the first
                            // decode fails, the BEGIN/END lines are stripped and the decode is
                            // retried. Convert.FromBase64String skips the line breaks left behind.
                            enc = System.Convert.FromBase64String(pkcs7);
                        }
                        catch (Exception)
                        {
                            pkcs7 = pkcs7.Replace("-----BEGIN PKCS7-----", "");
                            pkcs7 = pkcs7.Replace("-----END PKCS7-----", "");
                            enc = System.Convert.FromBase64String(pkcs7);
                        }

                        CmsSignedData cms = new CmsSignedData(enc);

                        foreach (Org.BouncyCastle.X509.X509Certificate cer in new ArrayList(cms.GetCertificates("Collection").GetMatches(new Org.BouncyCastle.X509.Store.X509CertStoreSelector())))
                        {
                            // Every certificate in the bundle is converted, but only certs[0] is
                            // used below as the issued certificate.
                            X509Certificate cert = DotNetUtilities.ToX509Certificate(cer);
                            certs.Add(new X509Certificate2(cert));
                        }

                        // An attested request is imported onto the device instead of being merged
                        // into the Windows store. IsInstalled false marks the order for the import
                        // flow.
                        if (setting.AttestationCert != null && setting.AttestationIssuerCert != null)
                        {
                            YubikeyCert yubikeyCert = new YubikeyCert();
                            yubikeyCert.CertType = setting.CertificateType;
                            yubikeyCert.IsInstalled = false;
                            yubikeyCert.OderId = setting.CertificateOrderRef;
                            yubikeyCert.Pkcs7 = setting.Pkcs7;
                            yubikeyCert.Thumbprint = certs[0].Thumbprint;
                            yubikeyCert.ValidTo = certs[0].NotAfter.ToShortDateString().Replace("//", "////");
                            yubikeyCert.ValidFrom = certs[0].NotBefore.ToShortDateString().Replace("//", "////");
                            yubikeyCert.IssuedTo = certs[0].GetNameInfo(X509NameType.SimpleName, false);
                            yubikeyCert.IssuedBy = certs[0].GetNameInfo(X509NameType.SimpleName, true);

                            ImportCodeSignCertYubiKeyForm importForm = new ImportCodeSignCertYubiKeyForm(yubikeyCert);
                            importForm.ShowDialog();
                            importForm.Close();
                            RefreshCerts(sender, e);
                            return;
                        }

                        // Merging needs the stored request, which holds the key material the
                        // certificate is joined with.
                        if (!CSR.MergeCertificateWithPrivateKey(certs[0], setting))
                        {
                            Utils.Warn("Unable to install certificate");
                            return;
                        }

                        // The Installed status is saved before any SSH deployment. A failed deploy
                        // still leaves the request marked installed, and btnRefresh_Click will
                        // retry the deploy.
                        setting.CertificateStatus = Utils.CertificateInstalled;
                        Settings.UpdateSetting(setting);

                        if (setting.SshAction != null && setting.CertificateType.Equals("SSL"))
                        {
                            foreach (DTO.DeploySsh dsInfo in Helpers.DeploySshSettings.LoadSshSettings())
                            {
                                if (dsInfo.ActionName.Equals(setting.SshAction))
                                {
                                    // certs[0] comes from the bundle alone and has no private key.
                                    // The matching instance in LocalMachine My is passed to deploy
                                    // instead. X509Certificate.Equals compares issuer and serial
                                    // number.
                                    X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                                    store.Open(OpenFlags.ReadOnly);

                                    foreach (X509Certificate2 certificate in store.Certificates)
                                    {
                                        if (certificate.Equals(certs[0]))
                                        {
                                            if (!deploy(dsInfo.ActionName, dsInfo.Hostname, dsInfo.Username, dsInfo.SshKey, dsInfo.PreDeployCommands, dsInfo.CopyCertLocation, dsInfo.CopyKeyLocation, dsInfo.PostDeployCommands, dsInfo.SshKeyPassword, certificate, false))
                                            {
                                                Utils.Inform("Successfully installed issued certificate but unable to deploy to SSH server");
                                            }
                                            else
                                            {
                                                setting.CertificateStatus = Utils.CertificateDeployed;
                                                Settings.UpdateSetting(setting);
                                                Utils.Inform("Successfully installed issued certificate and also deployed to SSH server");
                                            }
                                        }
                                    }
                                    store.Close();
                                }
                            }
                        }
                        else
                        {
                            Utils.Inform("Successfully installed issued certificate to Windows key store");
                        }
                    }
                    else
                    {
                        Utils.Warn("No issued certificate available for installation");
                        return;
                    }
                }
            }

            RefreshCerts(sender, e);
        }

        /// <summary>
        /// Returns the first certificate of a PKCS#7 given as bare base64 or PEM. A bundle that
        /// decodes but holds no certificates throws on certs[0]; undecodable text throws from the
        /// second decode. Callers in RefreshCerts catch this.
        /// </summary>
        private X509Certificate2 getCertificate(string pkcs7)
        {
            List<X509Certificate2> certs = new List<X509Certificate2>();
            CmsSignedData cms = null;
            byte[] enc = null;
            try
            {
                enc = System.Convert.FromBase64String(pkcs7);
            }
            catch (Exception)
            {
                pkcs7 = pkcs7.Replace("-----BEGIN PKCS7-----", "");
                pkcs7 = pkcs7.Replace("-----END PKCS7-----", "");
                enc = System.Convert.FromBase64String(pkcs7);
            }

            cms = new CmsSignedData(enc);

            foreach (Org.BouncyCastle.X509.X509Certificate cer in new ArrayList(cms.GetCertificates("Collection").GetMatches(new Org.BouncyCastle.X509.Store.X509CertStoreSelector())))
            {
                X509Certificate cert = DotNetUtilities.ToX509Certificate(cer);
                certs.Add(new X509Certificate2(cert));
            }

            return certs[0];
        }

        /// <summary>
        /// Pushes cert and its private key to a host over SSH and SFTP: pre-commands, key upload,
        /// certificate upload, then post-commands. It returns false at the first connect or upload
        /// error after warning the user, and returns true once all steps have run.
        /// </summary>
        public static bool deploy(string actionName, string hostname, string username, string sshKey, string preDeployCommands, string copyCertLoc, string copyKeyLoc, string postDeployCommands, string sshKeyPass, X509Certificate2 cert, bool deployResultUI = false)
        {
            StringBuilder deployResult = new StringBuilder();

            PrivateKeyFile pkeyFile;
            PrivateKeyAuthenticationMethod pkeyMethod;
            ConnectionInfo connNfo;

            // The SSH key text is read as ASCII, so the stored key must be ASCII text such as a
            // PEM or OpenSSH key file.
            using (MemoryStream sshKeyStream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(sshKey)))
            {
                // A null or whitespace-only passphrase is treated as no passphrase.
                if (sshKeyPass == null || sshKeyPass.Trim().Equals(""))
                {
                    try
                    {
                        pkeyFile = new PrivateKeyFile(sshKeyStream);
                    }
                    catch
                    {
                        Utils.Warn("Action - " + actionName + "Error - Invalid private key");
                        Logger.Log(null, "Invalid private key");
                        return false;
                    }

                }
                else
                {
                    try
                    {
                        pkeyFile = new PrivateKeyFile(sshKeyStream, sshKeyPass);
                    }
                    catch
                    {
                        Utils.Warn("Action - " + actionName + "Error - Invalid private key or password");
                        Logger.Log(null, "Invalid private key or password");
                        return false;
                    }
                }



                pkeyMethod = new PrivateKeyAuthenticationMethod(username, pkeyFile);
                // One ConnectionInfo serves both the command client and the SFTP client, so both
                // authenticate with the same key and user.
                connNfo = new ConnectionInfo(hostname, username, pkeyMethod);
            }

            SshClient client = new SshClient(connNfo);

            try
            {
                client.Connect();
            }
            catch (Renci.SshNet.Common.SshConnectionException) {
                Utils.Warn("Action - " + actionName + "Error - Unable to connect using SSH");
                Logger.LogWithStackTrace("Unable to connect using SSH");
                return false;
            }
            catch (Renci.SshNet.Common.SshAuthenticationException)
            {
                Utils.Warn("Action - " + actionName + "Error - Unable to authenticate. Please check your credentials and try again");
                Logger.LogWithStackTrace("Unable to authenticate. Please check your credentials and try again");
                return false;
            }
            catch (Exception)
            {
                Utils.Warn("Action - " + actionName + "Error - Unable to connect using SSH");
                Logger.LogWithStackTrace("Unable to connect using SSH");
                return false;
            }

            // Commands are separated by "&", trimmed, and blank pieces skipped. "cmd1 & cmd2" runs
            // two commands, one after the other, so a single command cannot contain "&".
            foreach (string pCommand in preDeployCommands.Split("&".ToCharArray()))
            {
                if (!pCommand.Trim().Equals(""))
                {
                    deployResult.Append("Pre Command : " + pCommand + "\r\n");
                    // Only the output text is recorded. A command that fails on the server does
                    // not stop the deployment.
                    string output = client.CreateCommand(pCommand.Trim()).Execute();
                    deployResult.Append("Result : " + output.Trim() + "\r\n");
                }
            }

            // SFTP opens only after the pre-commands have run, so those commands can prepare the
            // target paths.
            SftpClient sftpClient = new SftpClient(connNfo);
            try
            {
                sftpClient.Connect();
            }
            catch (Renci.SshNet.Common.SshConnectionException)
            {
                Utils.Warn("Action - " + actionName + "Error - Unable to connect using SSH");
                Logger.LogWithStackTrace("Unable to connect using SSH");
                return false;
            }
            catch (Renci.SshNet.Common.SshAuthenticationException)
            {
                Utils.Warn("Action - " + actionName + "Error - Unable to authenticate. Please check your credentials and try again");
                Logger.LogWithStackTrace("Unable to authenticate. Please check your credentials and try again");
                return false;
            }
            catch (Exception)
            {
                Utils.Warn("Action - " + actionName + "Error - Unable to connect using SFTP");
                Logger.LogWithStackTrace("Unable to connect using SFTP");
                return false;
            }

            string privateKey = Utils.getPrivateKey(cert);
            string publicCert = Utils.packagePemCertificate(cert.GetRawCertData());

            var keyStream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(privateKey));
            try
            {
                // The key is uploaded before the certificate. If the certificate upload fails, the
                // new key is already on the server.
                sftpClient.UploadFile(keyStream, copyKeyLoc);
                deployResult.Append("\nUploaded private key file to : " + copyKeyLoc + "\r\n");
            }
            catch (Renci.SshNet.Common.SftpPermissionDeniedException)
            {
                Utils.Warn("Action - " + actionName + "Error - No permission to upload key at the specified location");
                Logger.LogWithStackTrace("No permission to upload key at the specified location");
                return false;
            }
            catch (Renci.SshNet.Common.SftpPathNotFoundException)
            {
                Utils.Warn("Action - " + actionName + "Error - Invalid key path");
                Logger.LogWithStackTrace("Invalid key path");
                return false;
            }

            var certStream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(publicCert));
            try
            {
                sftpClient.UploadFile(certStream, copyCertLoc);
                deployResult.Append("Uploaded certificate file to : " + copyCertLoc + "\r\n\n");
            }
            catch (Renci.SshNet.Common.SftpPermissionDeniedException)
            {
                Utils.Warn("Action - " + actionName + "Error - No permission to upload certificate at the specified location");
                Logger.LogWithStackTrace("No permission to upload certificate at the specified location");
                return false;
            }
            catch (Renci.SshNet.Common.SftpPathNotFoundException)
            {
                Utils.Warn("Action - " + actionName + "Error - Invalid certificate path");
                Logger.LogWithStackTrace("Invalid certificate path");
                return false;
            }

            var postCommands = postDeployCommands.Split("&".ToCharArray());

            if (postCommands == null || postCommands.Length == 0)
            {
                Utils.Warn("Action - " + actionName + "Error - Use & separator to split post commands");
                Logger.LogWithStackTrace("Use & separator to split post commands");
                return false;
            }

            // Post-commands follow the same "&" rule as the pre-commands and run after both files
            // are in place.
            foreach (string pCommand in postDeployCommands.Split("&".ToCharArray()))
            {
                if (!pCommand.Trim().Equals(""))
                {
                    deployResult.Append("Post Command : " + pCommand + "\r\n");
                    string output = client.CreateCommand(pCommand.Trim()).Execute();
                    deployResult.Append("Result : " + output.Trim() + "\r\n");
                }
            }

            client.Disconnect();
            client.Dispose();

            keyStream.Close();
            keyStream.Dispose();

            certStream.Close();
            certStream.Dispose();

            sftpClient.Disconnect();
            sftpClient.Dispose();

            Logger.Log(null, "deployResultUI : " + deployResultUI);

            // Callers from the refresh loop pass false, so the command transcript goes to the log
            // instead of a message box.
            if (deployResultUI)
            {
                Utils.Inform(deployResult.ToString());
            }
            else
            {
                Logger.Log(null, deployResult.ToString());
            }

            return true;
        }

        private string getPrivateKey(X509Certificate2 cert)
        {
            var rsa = (RSACryptoServiceProvider)cert.PrivateKey;

            //convert the .net private key to bouncy capi format
            AlgorithmIdentifier aid = new AlgorithmIdentifier(new Org.BouncyCastle.Asn1.DerObjectIdentifier("1.2.840.113549.1.1.1"), Org.BouncyCastle.Asn1.DerNull.Instance);


            var p = rsa.ExportParameters(true);


            return Utils.packagePemRsaPrivateKey(new PrivateKeyInfo(aid, new RsaPrivateKeyStructure(new BigInteger(p.Modulus), new BigInteger(p.Exponent), new BigInteger(p.D), new BigInteger(p.P), new BigInteger(p.Q), new BigInteger(p.DP), new BigInteger(p.DQ), new BigInteger(p.InverseQ)).ToAsn1Object()).PrivateKey.GetEncoded());

        }

        #endregion

        #region Certificates and CSR Common Logic

        private void tsExportPK_Click(object sender, EventArgs e)
        {
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group.Header.Contains("Issued") || (lvCert.Items[i].Group == lvCert.Groups[0] && Utils.Requests(lvCert) > 0))
                {
                    try
                    {
                        // The save dialog comes first; the request is looked up only once a file
                        // name is chosen.
                        if (dlgSave.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            SettingValue setting = SettingOf(i);
                            // A missing RequestId is turned into the generic warning below by the
                            // catch.
                            if (String.IsNullOrEmpty(setting.RequestId))
                                throw new Exception();


                            bool exported = CSR.ExportPrivateKeyFromCSR(setting.RequestId, dlgSave.FileName);

                            if (exported)
                            {
                                string file = Path.GetFileName(dlgSave.FileName);
                                Utils.Inform(string.Format("Private Key was successfully exported to {0}.", file));
                            }
                            else
                                Utils.Warn("Failed to export Private Key!\r\nMake sure you have write access to the specified file.");
                        }
                    }
                    catch
                    {
                        Utils.Warn("The Private Key cannot be exported from the selected Certificate Request!");
                    }
                }
            }
        }

        #endregion

        #region Options Menu

        private void tsClassic_Click(object sender, EventArgs e)
        {
            if (Wizard.InvokeImportWizard(string.Empty))
            {
                RefreshCerts(sender, e);
            }
        }

        private void tsConvertCert_Click(object sender, EventArgs e)
        {
            using (ConvertForm cf = new ConvertForm())
            {
                cf.ShowDialog();
            }
        }

        private void tsInstallIntermediateCerts_Click(object sender, EventArgs e)
        {
            if (CertInstaller.FixIntermediateCertsIfNotInstalled())
            {
                Utils.Inform("This computer has the latest certificates installed.");
            }
        }

        private void tsImportPK_Click(object sender, EventArgs e)
        {
            int prevCount = Settings.Load().Count;

            using (GenCSRForm gf = new GenCSRForm(true, false))
            {
                gf.ShowDialog();
            }

            int currCount = Settings.Load().Count;


            // The list reloads only when the number of stored requests changed. An edit that keeps
            // the count the same shows up on the next refresh.
            if (prevCount != currCount)
            {
                RefreshCerts(sender, e);
            }
        }

        private void tsPending_Click(object sender, EventArgs e)
        {
            List<SettingValue> settings = Settings.Load();
            if (settings.Count == 0)
            {
                Utils.Warn("No pending certificate requests found!");
                return;
            }

            int prevCount = Settings.Load().Count;

            using (RequestForm rf = new RequestForm(settings))
            {
                rf.ShowDialog();
            }

            int currCount = Settings.Load().Count;

            if (prevCount != currCount)
            {
                RefreshCerts(sender, e);
            }
        }

        private void tsCompleteCsr_Click(object sender, EventArgs e)
        {
            dlgOpen.FileName = string.Empty;
            if (dlgOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Application.DoEvents();
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                if (CSR.CompleteCSR(dlgOpen.FileName))
                {
                    Application.DoEvents();
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                    Utils.Inform("The Certificate Request was completed successfully!");
                    // After completion the view switches to My / LocalMachine (indices 4 and 1).
                    cbStoreName.SelectedIndex = 4;
                    cbStoreLoc.SelectedIndex = 1;
                    RefreshCerts(sender, e);
                }
                Application.DoEvents();
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void miMain_DropDownOpening(object sender, EventArgs e)
        {
            // The user counts as logged in only when both the request and response are present.
            bool loggedIn = userLoginRequest != null && userLoginResponse != null;
            tsOrdersVouchers.Visible = tsSwitchTeam.Visible = tsAccountSwitchUser.Visible = tsAccountSep.Visible = loggedIn;
            tsAccountLogin.Visible = !loggedIn;

            tsAccountSwitchUser.Text = loggedIn ? String.Format("Logout User ({0})", userLoginResponse.Login) : "Logout User";

            // A user with a single team gets no team-switch entry.
            if (userLoginResponse != null && userLoginResponse.UserTeamCount == 1)
            {
                tsSwitchTeam.Visible = false;
            }
        }

        private void tsAction_Click(object sender, EventArgs e)
        {
            DeploySshForm deploySshForm = new DeploySshForm(sender.ToString(), "DEPLOY");
            deploySshForm.SslCert = this.sslCert;
            deploySshForm.ShowDialog();
        }

        private void tsGenCsr_Click(object sender, EventArgs e)
        {
            int prevCount = Settings.Load().Count;

            GenCSRForm gf = null;
            if (lvCert.SelectedItems != null && lvCert.SelectedItems.Count == 1)
            {
                int i = lvCert.SelectedItems[0].Index;
                if (lvCert.Items[i].Group == lvCert.Groups[0])
                {
                    gf = new GenCSRForm(false, false);
                }

                // Tries to seed the form from the selected row's certificate. Any failure,
                // including a pending row whose index maps before the start of certificates, falls
                // back to an empty form.
                try
                {
                    gf = new GenCSRForm(certificates[i - Utils.Requests(lvCert)]);
                }
                catch
                {
                    gf = new GenCSRForm(false, false);
                }
            }
            else
            {
                gf = new GenCSRForm(false, false);
            }

            using (gf)
            {
                gf.ShowDialog();
            }

            int currCount = Settings.Load().Count;

            RefreshCerts(sender, e);
        }

        private void tsGenSelfSignedSSL_Click(object sender, EventArgs e)
        {
            Wait(true);
            X509Certificate2 cert = null;

            try
            {
                string machineName = Utils.DomainName;
                string fqdn = Utils.FQDN;
                List<string> altNames = new List<string> { "localhost", fqdn };

                // The wildcard and short name are added only when the domain name is dotted and
                // differs from the FQDN. With DomainName "corp.local" and FQDN "srv1.corp.local",
                // the names are localhost, srv1.corp.local, the lowercased machine name and
                // *.corp.local.
                if (!machineName.Equals(fqdn) && machineName.Contains("."))
                {
                    string wildCardMachineName = "*." + machineName;
                    altNames.Add(Environment.MachineName.ToLower());
                    altNames.Add(wildCardMachineName);
                }

                cert = CertGenerator.CreateSelfSignedCertificate(altNames.ToArray(), false, "DormeNix Manager");

                if (cert == null) throw new Exception();

                // The certificate goes into LocalMachine My for binding and into LocalMachine Root
                // so the machine trusts it. Both installs must succeed.
                bool ok1 = CertInstaller.InstallCertificate(cert, StoreName.My, StoreLocation.LocalMachine, false);
                bool ok2 = CertInstaller.InstallCertificate(cert, StoreName.Root, StoreLocation.LocalMachine, true);

                // The form is re-enabled before any message box, so dialogs are not raised over a
                // disabled window.
                Wait(false);
                if (ok1 & ok2)
                {
                    // When the combos already show My / LocalMachine, nothing changes, so the list
                    // is refreshed directly here. Otherwise changing the selection is left to
                    // reload the list.
                    if (this.cbStoreName.SelectedIndex != 4 || this.cbStoreLoc.SelectedIndex != 1)
                    {
                        cbStoreName.SelectedIndex = 4;
                        cbStoreLoc.SelectedIndex = 1;
                    }
                    else
                    {
                        RefreshCerts(sender, e);
                    }

                    string msg = "Self-Signed SSL certificate was generated and installed!{0}";
                    msg += "To use this certificate be sure to bind it to your website in IIS.";

                    if (Utils.IsIISInstalled())
                    {
                        msg += "{0}{0}Do you want to open IIS Manager now?";
                        if (Utils.Confirm(string.Format(msg, Environment.NewLine)) == System.Windows.Forms.DialogResult.Yes)
                        {
                            Process.Start("inetmgr");
                        }
                    }
                    else
                        Utils.Inform(string.Format(msg, Environment.NewLine));
                }
                else
                    Utils.Warn(string.Format("The certificate was generated but couldn't be installed!\r\nMake sure you are running {0} with Administrator privileges.", "DormeNix Manager"));
            }
            catch
            {
                Wait(false);
                Utils.Warn("Failed to generate the certificate!");
            }
            finally
            {
                // This runs on every path to make sure the form is never left disabled or with the
                // wait cursor.
                if (!this.Enabled || Cursor.Current != System.Windows.Forms.Cursors.Default)
                {
                    Wait(false);
                }
                if (cert != null) cert = null;
            }
        }

        private void tsGenMerge_Click(object sender, EventArgs e)
        {
            using (CertMergeForm cm = new CertMergeForm())
            {
                cm.ShowDialog();
            }
        }

        #endregion

        #region Diagnostics Menu

        private void tsServerCert_Click(object sender, EventArgs e)
        {
            using (ServerForm sf = new ServerForm())
            {
                sf.ShowDialog();
            }
        }

        private void tsSslDiag_Click(object sender, EventArgs e)
        {
            using (DiagnosticsForm dgf = new DiagnosticsForm())
            {
                dgf.ShowDialog();
            }
        }

        private void tsDecodeCSR_Click(object sender, EventArgs e)
        {
            using (ViewCSRForm cf = new ViewCSRForm())
            {
                cf.ShowDialog();
            }
        }

        private void tsCertMatch_Click(object sender, EventArgs e)
        {
            using (CertMatcherForm cmf = new CertMatcherForm(sender as ToolStripMenuItem, null))
            {
                cmf.ShowDialog();
            }
        }

        #endregion

        #region Reminders Menu

        private void tsSubscribe_Click(object sender, EventArgs e)
        {
            using (ReminderForm rf = new ReminderForm())
            {
                rf.ShowDialog();
            }
        }

        private void tsUnsubscribe_Click(object sender, EventArgs e)
        {
            using (CancelReminderForm crf = new CancelReminderForm())
            {
                crf.ShowDialog();
            }
        }

        #endregion

        #region Code Signing Menu

        private void tsGenCodeSignCsr_Click(object sender, EventArgs e)
        {
            int prevCount = Settings.Load().Count;

            using (GenCSRForm gf = new GenCSRForm(false, true))
            {
                gf.ShowDialog();
            }

            int currCount = Settings.Load().Count;

            RefreshCerts(sender, e);
        }

        private void tsGenSelfSignedCS_Click(object sender, EventArgs e)
        {
            string certName = "DormeNix Manager";
            using (SelfSignedNameForm snf = new SelfSignedNameForm())
            {
                if (snf.ShowDialog() != DialogResult.OK) return;
                certName = snf.CertificateName;
            }

            Wait(true);
            X509Certificate2 cert = null;

            try
            {
                cert = CertGenerator.CreateSelfSignedCertificate(null, true, certName);
                if (cert == null) throw new Exception();

                // A code-signing certificate goes to the current user's My store, but its trust
                // copy still goes to LocalMachine Root. That second install is the one needing
                // administrator rights.
                bool ok1 = CertInstaller.InstallCertificate(cert, StoreName.My, StoreLocation.CurrentUser, false);
                bool ok2 = CertInstaller.InstallCertificate(cert, StoreName.Root, StoreLocation.LocalMachine, true);

                Wait(false);
                if (ok1 & ok2)
                {
                    // My / CurrentUser is indices 4 and 0.
                    if (this.cbStoreName.SelectedIndex != 4 || this.cbStoreLoc.SelectedIndex != 0)
                    {
                        cbStoreName.SelectedIndex = 4;
                        cbStoreLoc.SelectedIndex = 0;
                    }
                    else
                    {
                        RefreshCerts(sender, e);
                    }
                    Utils.Inform("Self-Signed Code Signing certificate was generated and installed!");
                }
                else
                    Utils.Warn(string.Format("The certificate was generated but couldn't be installed!\r\nMake sure you are running {0} with Administrator privileges.", "DormeNix Manager"));
            }
            catch
            {
                Wait(false);
                Utils.Warn(string.Format("Failed to generate the certificate!\r\nMake sure you are running {0} with Administrator privileges.", "DormeNix Manager"));
            }
            finally
            {
                if (!this.Enabled || Cursor.Current != System.Windows.Forms.Cursors.Default)
                {
                    Wait(false);
                }
                if (cert != null) cert = null;
            }
        }

        private void tsCodeSign_Click(object sender, EventArgs e)
        {
            using (CodeSignForm csf = new CodeSignForm())
            {
                csf.ShowDialog();
            }
        }

        #endregion

        #region Help Menu

        private void tsSendLog_Click(object sender, EventArgs e)
        {
            Utils.Inform("This feature is under development!");
        }

        private void tsRemoveFiddlerCerts_Click(object sender, EventArgs e)
        {
            CertInstaller.RemoveFiddlerCerts();
        }

        private void tsAbout_Click(object sender, EventArgs e)
        {
            using (AboutForm af = new AboutForm())
            {
                af.ShowDialog();
            }
        }

        private void btnSocialMedia_Click(object sender, EventArgs e)
        {
            PictureBox pbSocial = sender as PictureBox;
            string url = "https://";

            if (pbSocial.Equals(pbEmail))
                url = string.Format("mailto:sales@vendor.example?subject={0}", "DormeNix Manager");
            else if (pbSocial.Equals(pbFacebook))
                url += "facebook.com/examplevendor";
            else if (pbSocial.Equals(pbTwitter))
                url += "twitter.com/examplevendor";
            else if (pbSocial.Equals(pbLinkedIn))
                url += "www.linkedin.com/company/examplevendor";
            else if (pbSocial.Equals(pbYouTube))
                url += "www.youtube.com/user/examplevendor";

            if (!string.IsNullOrWhiteSpace(url))
                Process.Start(url);
        }

        #endregion

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void tsAccountSwitchUser_Click(object sender, EventArgs e)
        {
            using (LoginRegisterForm loginForm = new LoginRegisterForm(userLoginRequest, userLoginResponse))
            {
                loginForm.ShowDialog();
                userLoginRequest = loginForm.UserLoginRequestData;
                userLoginResponse = loginForm.UserLoginResponseData;
            }

            String titleData = String.Empty;
            if (userLoginResponse != null)
            {
                // The funds text is appended to the window title through UpdateApplicationTitle.
                titleData = String.Format(" - available funds {0}", userLoginResponse.AvailableFunds);
            }
            else
            {
                // On logout, Settings stops pointing at the previous team's files.
                Settings.protoBufFileName = null;
                Settings.settingsFileName = null;
            }
            UpdateApplicationTitle(titleData);
            RefreshCerts();
        }

        private void tsSwitchTeam_Click(object sender, EventArgs e)
        {
            Wait(true);
            ArrayList teamList = new ArrayList();

            var client = new RestClient(Utils.TestApiAddress());
            var request = new RestRequest("users/get_teams?login={user_name}&password={password}", Method.GET);
            // The timeout is in milliseconds: 10 seconds.
            request.Timeout = 10000;
            request.AddOrUpdateParameter("login", userLoginRequest.Login, ParameterType.QueryString);
            request.AddOrUpdateParameter("password", userLoginRequest.Password, ParameterType.QueryString);
            JsonArray res = client.Execute<JsonArray>(request).Data;


            if (res == null)
            {
                Utils.Error("Failed to connect to DormeNix server or request timed out");
                Wait(false);
                return;
            }

            // Each entry is a team (has acct_number), an error block, or a status message. Any
            // entry that is not a team aborts the whole switch.
            foreach (Dictionary<string, object> team in res)
            {
                if (team.ContainsKey("acct_number"))
                {
                    Hashtable teamEntry = new Hashtable();
                    teamEntry.Add("acct_number", team["acct_number"]);
                    teamEntry.Add("company_name", team["company_name"]);
                    teamEntry.Add("is_default_team", team["is_default_team"].ToString());
                    teamList.Add(teamEntry);
                }
                else if (team.ContainsKey("errors"))
                {
                    foreach (KeyValuePair<string, object> str in (Dictionary<string, object>)team["errors"])
                    {
                        string keyStr = str.Key;
                        // Only the first error message is shown before returning.
                        foreach (object errorValue in (JsonArray)str.Value)
                        {
                            Utils.Error(keyStr + " : " + (errorValue != null ? errorValue.ToString() : null) + "\r\n");
                            Wait(false);
                            return;
                        }
                    }

                }
                else
                {
                    Utils.Error("Response Code : " + team["response_code"].ToString() + " - Reponse message : " + team["message"].ToString());
                    Wait(false);
                    return;
                }
            }

            Wait(false);

            Forms.TeamsForm teamForm = new Forms.TeamsForm(teamList, userLoginRequest.Login, userLoginRequest.Password);
            teamForm.ShowDialog();

            // TeamsForm reports its outcome through static fields. Nothing changes unless a team
            // was actually chosen.
            if (!Forms.TeamsForm.isSuccess)
            {
                Wait(false);
                return;
            }

            API.UserLoginRequest userLoginRequest2 = new API.UserLoginRequest();
            userLoginRequest2.Login = userLoginRequest.Login;
            userLoginRequest2.Password = userLoginRequest.Password;

            API.UserLoginResponse userLoginResponse2 = new UserLoginResponse();
            userLoginResponse2.Login = userLoginRequest.Login;
            userLoginResponse2.AccountNumber = Forms.TeamsForm.selectedAccountNumber;
            userLoginResponse2.AccountKey = Forms.TeamsForm.accountKey;
            userLoginResponse2.SecretKey = Forms.TeamsForm.secretKey;
            // The number of teams returned is kept so the menu can hide team switching for
            // single-team users.
            userLoginResponse2.UserTeamCount = teamList.Count;

            userLoginRequest = userLoginRequest2;
            userLoginResponse = userLoginResponse2;

            string apiUrlBase = File.ReadAllText("hostname.bin");

            // Per-host files are laid out as "<host>/users/<login>.bin" for the account and
            // "<host>/teams/<account>.bin" plus "<account>-tools.bin" for the team's requests. For
            // host "manager-api.example" and account 1001, requests live in
            // "manager-api.example/teams/1001.bin". The four branches cover whether the user file
            // and team file already exist.
            if (!File.Exists(apiUrlBase + "/users/" + userLoginRequest.Login + ".bin") && !File.Exists(apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + ".bin"))
            {
                // Nothing , case 1
                Settings.protoBufFileName = apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + ".bin";
                // Settings is pointed at the team files first, so the placeholder added at the end
                // of this branch is written into this team's store.
                Settings.settingsFileName = apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + "-tools.bin";

                DTO.Team team = new DTO.Team();
                team.CompanyName = Forms.TeamsForm.selectedCompanyName;
                team.AccountNumber = Forms.TeamsForm.selectedAccountNumber;
                team.AccountKey = Forms.TeamsForm.accountKey;
                team.SecretKey = Forms.TeamsForm.secretKey;

                List<DTO.Team> teams = new List<DTO.Team> { team };

                DTO.Account ac = new DTO.Account();
                ac.UserName = userLoginRequest.Login;
                ac.Password = userLoginRequest.Password;
                ac.Teams = teams;

                Helpers.UserSettings.Save(new List<DTO.Account>() { ac }, apiUrlBase + "/users/" + userLoginRequest.Login + ".bin");

                // The placeholder request makes the team store exist on disk. RefreshCerts removes
                // it again.
                Settings.AddSetting(new SettingValue() { RequestId = "dummy-request-id-123", CertificateStatus = "" });
            }
            else if (File.Exists(apiUrlBase + "/users/" + userLoginRequest.Login + ".bin") && !File.Exists(apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + ".bin"))
            {
                // User but no org found, case 3
                Settings.protoBufFileName = apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + ".bin";
                Settings.settingsFileName = apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + "-tools.bin";

                // The chosen team is appended to the first account in the user file.
                List<DTO.Account> exAccounts = Helpers.UserSettings.LoadAccounts(apiUrlBase + "/users/" + userLoginRequest.Login + ".bin");
                List<DTO.Team> newTeams = exAccounts[0].Teams;

                DTO.Team team = new DTO.Team();
                team.CompanyName = Forms.TeamsForm.selectedCompanyName;
                team.AccountNumber = Forms.TeamsForm.selectedAccountNumber;
                team.AccountKey = Forms.TeamsForm.accountKey;
                team.SecretKey = Forms.TeamsForm.secretKey;

                newTeams.Add(team);

                Helpers.UserSettings.Save(exAccounts, apiUrlBase + "/users/" + userLoginRequest.Login + ".bin");

                Settings.AddSetting(new SettingValue() { RequestId = "dummy-request-id-123", CertificateStatus = "" });
            }
            else if (File.Exists(apiUrlBase + "/users/" + userLoginRequest.Login + ".bin") && File.Exists(apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + ".bin"))
            {
                // Both exist, Case 4
                Settings.protoBufFileName = apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + ".bin";
                Settings.settingsFileName = apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + "-tools.bin";
            }
            else if (!File.Exists(apiUrlBase + "/users/" + userLoginRequest.Login + ".bin") && File.Exists(apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + ".bin"))
            {
                // User not exir, but org exits, Case2 
                Settings.protoBufFileName = apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + ".bin";
                Settings.settingsFileName = apiUrlBase + "/teams/" + Forms.TeamsForm.selectedAccountNumber + "-tools.bin";

                DTO.Team team = new DTO.Team();
                team.CompanyName = Forms.TeamsForm.selectedCompanyName;
                team.AccountNumber = Forms.TeamsForm.selectedAccountNumber;
                team.AccountKey = Forms.TeamsForm.accountKey;
                team.SecretKey = Forms.TeamsForm.secretKey;

                List<DTO.Team> teams = new List<DTO.Team> { team };

                DTO.Account ac = new DTO.Account();
                ac.UserName = userLoginRequest.Login;
                ac.Password = userLoginRequest.Password;
                ac.Teams = teams;

                // The team file already exists here, so only the user file is created and no
                // placeholder is needed.
                Helpers.UserSettings.Save(new List<DTO.Account>() { ac }, apiUrlBase + "/users/" + userLoginRequest.Login + ".bin");
            }


            RefreshCerts();
        }

        private void tsAccountLogin_Click(object sender, EventArgs e)
        {
            using (LoginRegisterForm loginForm = new LoginRegisterForm())
            {
                loginForm.ShowDialog();
                userLoginRequest = loginForm.UserLoginRequestData;
                userLoginResponse = loginForm.UserLoginResponseData;
            }

            if (userLoginResponse != null)
            {
                string titleData = String.Format(" - available funds {0}", userLoginResponse.AvailableFunds);
                UpdateApplicationTitle(titleData);
                RefreshCerts();
            }
        }

        private void tsOrdersVouchers_Click(object sender, EventArgs e)
        {
            API.VoucherListRequest voucherListRequest = new API.VoucherListRequest();

            voucherListRequest.AccountKey = userLoginResponse.AccountKey;
            voucherListRequest.SecretKey = userLoginResponse.SecretKey;

            ShowOrders showOrders = new ShowOrders();

            showOrders.ShowDialog();

        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {

            // Polling needs the account keys, so a logged-out user is asked to log in first.
            // Cancelling the login ends the refresh.
            if (userLoginRequest == null || userLoginResponse == null)
            {
                using (LoginRegisterForm loginForm = new LoginRegisterForm(true))
                {
                    loginForm.ShowDialog();
                    if (loginForm.UserLoginRequestData != null && loginForm.UserLoginResponseData != null)
                    {
                        userLoginRequest = loginForm.UserLoginRequestData;
                        userLoginResponse = loginForm.UserLoginResponseData;
                        // Continue main flow if user logged
                    }
                    else
                    {
                        // close login form
                        loginForm.Close();
                        return;
                    }
                }
            }

            Wait(true);
            List<SettingValue> settings = Settings.Load();
            Logger.Log(null, "Setting size " + settings.Count);
            foreach (SettingValue setting in settings)
            {
                Logger.Log(null, "Certificate Status " + setting.CertificateStatus);
                // Only orders that have reached the server are polled. Pending CSRs with other
                // statuses are skipped.
                if (setting.CertificateStatus != null && (setting.CertificateStatus.Equals("DormeNix Order Submitted") || setting.CertificateStatus.Equals(Utils.DomainValidationTriggered) || setting.CertificateStatus.Equals(Utils.CertificateIssued) || setting.CertificateStatus.Equals(Utils.CertificateInstalled) || setting.CertificateStatus.Equals(Utils.CertificateDeployed)))
                {
                    Logger.Log(null, "Certificate order : " + setting.CertificateOrderRef);
                    Logger.Log(null, "Checking certificate issuance status for certificate order : " + setting.CertificateOrderRef);
                    var pkcs7 = checkCertificate(setting.CertificateOrderRef, userLoginResponse.AccountKey, userLoginResponse.SecretKey);

                    // The sentinel means an error was already shown. The whole refresh stops
                    // without updating the remaining orders or reloading the list.
                    if (pkcs7 != null && pkcs7.Equals("CONNECTION_ERROR"))
                    {
                        Wait(false);
                        return;
                    }

                    bool pkcsChanged = false;

                    if (pkcs7 != null)
                    {
                        if (setting.Pkcs7 != null)
                        {
                            X509Certificate2 oldCert = getCertificate(setting.Pkcs7);
                            X509Certificate2 newCert = getCertificate(pkcs7);

                            // Only a certificate that differs from the stored one resets the
                            // status to Issued. An installed or deployed order whose certificate
                            // is unchanged keeps its status and is not reinstalled. A renewal with
                            // a new serial is reinstalled and redeployed.
                            if (!oldCert.Equals(newCert))
                            {
                                pkcsChanged = true;
                            }
                        }
                        else
                        {
                            pkcsChanged = true;
                        }

                        if (pkcsChanged)
                        {
                            Logger.Log(null, "Successfully issued the certificate");
                            setting.Pkcs7 = pkcs7;
                            setting.CertificateStatus = Utils.CertificateIssued;
                            Settings.UpdateSetting(setting);
                            Logger.Log(null, "Certificate issued for certificate order : " + setting.CertificateOrderRef);
                        }

                        bool autoInstall = true;

                        // The file holds "True" or "False". When the file is missing, auto-install
                        // is on; any other text makes ToBoolean throw.
                        if (File.Exists("autoInstallSettings.bin"))
                        {
                            autoInstall = Convert.ToBoolean(File.ReadAllText("autoInstallSettings.bin"));
                        }

                        // Only SSL orders are installed automatically. An order whose merge failed
                        // keeps the Issued status and is tried again on the next refresh.
                        if (autoInstall && setting.CertificateStatus.Equals(Utils.CertificateIssued) && setting.CertificateType.Equals("SSL"))
                        {
                            List<X509Certificate2> certs = new List<X509Certificate2>();
                            byte[] enc = null;
                            try
                            {
                                enc = Convert.FromBase64String(pkcs7);
                            }
                            catch (Exception)
                            {
                                enc = Convert.FromBase64String(pkcs7.Replace("-----BEGIN PKCS7-----", "").Replace("-----END PKCS7-----", ""));
                            }

                            CmsSignedData cms = new CmsSignedData(enc);

                            foreach (Org.BouncyCastle.X509.X509Certificate cer in new ArrayList(cms.GetCertificates("Collection").GetMatches(new Org.BouncyCastle.X509.Store.X509CertStoreSelector())))
                            {
                                X509Certificate cert = DotNetUtilities.ToX509Certificate(cer);
                                certs.Add(new X509Certificate2(cert));
                            }

                            bool success = CSR.MergeCertificateWithPrivateKey(certs[0], setting);

                            if (!success)
                            {
                                Logger.Log(null, "Unable to insatll certificate");
                            }
                            else
                            {
                                Logger.Log(null, "Successfully installed issued certificate to Windows key store");

                                setting.Pkcs7 = pkcs7;
                                setting.CertificateStatus = Utils.CertificateInstalled;
                                Settings.UpdateSetting(setting);
                                Logger.Log(null, "Certificate installed for certificate order : " + setting.CertificateOrderRef);
                            }
                        }

                        // This also matches orders installed earlier but not yet deployed, so a
                        // failed deployment is retried on every refresh.
                        if (setting.SshAction != null && setting.CertificateStatus.Equals(Utils.CertificateInstalled) && setting.CertificateType.Equals("SSL"))
                        {
                            Logger.Log(null, "Bind SSH action : " + setting.SshAction);
                            List<DTO.DeploySsh> sshActions = Helpers.DeploySshSettings.LoadSshSettings();

                            foreach (DTO.DeploySsh dsInfo in sshActions)
                            {
                                if (dsInfo.ActionName.Equals(setting.SshAction))
                                {
                                    Logger.Log(null, "Bind SSH settings found");
                                    //Deploy
                                    X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                                    store.Open(OpenFlags.ReadOnly);

                                    // Enumerate and parse over the certificates in the store
                                    foreach (X509Certificate2 certificate in store.Certificates)
                                    {
                                        Logger.Log(null, "Cert from store : " + certificate.Subject);

                                        X509Certificate2 cert = getCertificate(setting.Pkcs7);

                                        // Equals compares issuer and serial, so this finds the
                                        // store copy that carries the private key needed by
                                        // deploy.
                                        if (certificate.Equals(cert))
                                        {
                                            Logger.Log(null, "Cert to deploy : " + cert.Subject);
                                            if (deploy(dsInfo.ActionName, dsInfo.Hostname, dsInfo.Username, dsInfo.SshKey, dsInfo.PreDeployCommands, dsInfo.CopyCertLocation, dsInfo.CopyKeyLocation, dsInfo.PostDeployCommands, dsInfo.SshKeyPassword, certificate))
                                            {

                                                setting.Pkcs7 = pkcs7;
                                                setting.CertificateStatus = Utils.CertificateDeployed;
                                                Settings.UpdateSetting(setting);
                                                Logger.Log(null, "Certificate installed and deployed for certificate order : " + setting.CertificateOrderRef);
                                            }
                                        }
                                    }
                                    store.Close();
                                }
                            }
                        }

                    }
                    else
                    {
                        Logger.Log(null, "No certificate issued yet for certificate order : " + setting.CertificateOrderRef);
                    }
                }
            }
            Wait(false);
            RefreshCerts(sender, e);
            Utils.Inform("Refresh process completed successfully");
        }

        /// <summary>
        /// Returns the PKCS#7 text when the order is issued and null when it is not issued yet. It
        /// returns "CONNECTION_ERROR" after showing an error for a failed call, an error block or
        /// an unexpected response.
        /// </summary>
        private string checkCertificate(string certificateOrder, string accountKey, string secretKey)
        {
            var client = new RestClient(Utils.TestApiAddress());

            var request = new RestRequest("certificate/{Certificate_order}?account_key={account_key}&secret_key={secret_key}&response_type=pkcs7&response_encoding=base64&query_type=all_certificates", Method.GET);
            request.Timeout = 10000;
            Logger.Log(null, "Certificate Order No : " + certificateOrder);
            // The order reference fills the {Certificate_order} path segment; the keys are added
            // as query parameters.
            request.AddUrlSegment("Certificate_order", certificateOrder);
            request.AddOrUpdateParameter("account_key", accountKey, ParameterType.QueryString);
            request.AddOrUpdateParameter("secret_key", secretKey, ParameterType.QueryString);
            Dictionary<string, object> res = client.Execute<Dictionary<string, object>>(request).Data;

            if (res == null)
            {
                Utils.Error("Failed to connect to DormeNix server or request timed out");
                return "CONNECTION_ERROR";
            }

            if (res.ContainsKey("order_status"))
            {
                string orderStatus = (string)res["order_status"];
                Logger.Log(null, "Certificate Order No : " + certificateOrder + " with status " + orderStatus);
                // An order flagged for renewal still has a valid certificate, so it is treated
                // like an issued one.
                if (orderStatus.Equals("issued") || orderStatus.Equals("expiring. renew soon"))
                {
                    //If certificate is issued
                    return (string)res["certificates"];
                }

                // Any other order status means the certificate is not available yet. The caller
                // logs it and moves on to the next order.
                return null;
            }
            else if (res.ContainsKey("errors"))
            {
                // Only the first error message is shown. An error block with no messages falls
                // through to the generic error at the end.
                foreach (KeyValuePair<string, object> t in (Dictionary<string, object>)res["errors"])
                {
                    string s = t.Key;
                    foreach (object o in (JsonArray)t.Value)
                    {
                        Utils.Error(s + " : " + (o != null ? o.ToString() : null) + "\r\n");
                        return "CONNECTION_ERROR";
                    }
                }
            }
            else
            {
                Utils.Error("Response Code : " + res["response_code"].ToString() + " - Reponse message : " + res["message"].ToString());
                return "CONNECTION_ERROR";
            }

            Utils.Error("Error occurred during processing of request");
            return "CONNECTION_ERROR";
        }

        private void apiUrlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Team and user files live under a folder named after the host, so the host cannot
            // change while a session holds files from another host.
            if (userLoginRequest != null && userLoginResponse != null)
            {
                Utils.Inform("Please logout first and then you can change the SSL Manager API hostname.");
                return;
            }

            Forms.ApiUrlForm apiUrlForm = new ApiUrlForm();
            apiUrlForm.ShowDialog();
            this.lblLanneVexMode.Text = "Currently in Custom API Mode. Go to Settings -> SSL Manager API to change the Mode";
            this.lblLanneVexMode.ForeColor = System.Drawing.Color.Blue;
        }

        private void lanneVexAgentToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            using (ServiceController ctrl = new ServiceController("LanneVex"))
            {
                // Only Running and Stopped set the buttons. A pending state leaves them as they
                // were.
                if (ctrl.Status == ServiceControllerStatus.Running)
                {
                    this.startToolStripMenuItem.Enabled = false;
                    this.stopToolStripMenuItem.Enabled = true;
                    this.restartToolStripMenuItem.Enabled = true;
                }
                else if (ctrl.Status == ServiceControllerStatus.Stopped)
                {
                    this.startToolStripMenuItem.Enabled = true;
                    this.stopToolStripMenuItem.Enabled = false;
                    this.restartToolStripMenuItem.Enabled = false;
                }
            }

        }

        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ServiceController ctrl = new ServiceController("LanneVex");
                TimeSpan ts = TimeSpan.FromMilliseconds(10000);
                ctrl.Start();
                ctrl.WaitForStatus(ServiceControllerStatus.Running, ts);
                Utils.Inform("SSL Installer Agent service started successfully");
            }
            catch (InvalidOperationException)
            {
                Utils.Warn("Unable to start SSL Installer Agent service. Permission error: Please close this application and reopen with 'Run as Administrator'");
            }

        }

        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ServiceController ctrl = new ServiceController("LanneVex");
                TimeSpan ts = TimeSpan.FromMilliseconds(10000);
                ctrl.Stop();
                ctrl.WaitForStatus(ServiceControllerStatus.Stopped, ts);
                Utils.Inform("SSL Installer Agent service stopped successfully");
            }
            catch (InvalidOperationException)
            {
                Utils.Warn("Unable to stop SSL Installer Agent service. Permission error: Please close this application and reopen with 'Run as Administrator'");
            }
        }

        private void restartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ServiceController ctrl = new ServiceController("LanneVex");
                TimeSpan ts = TimeSpan.FromMilliseconds(10000);
                // Start is issued only after Stopped is reached, since ServiceController.Start
                // fails on a service that is still stopping.
                ctrl.Stop();
                ctrl.WaitForStatus(ServiceControllerStatus.Stopped, ts);
                ctrl.Start();
                ctrl.WaitForStatus(ServiceControllerStatus.Running, ts);
                Utils.Inform("SSL Installer Agent service restarted successfully");
            }
            catch (InvalidOperationException)
            {
                Utils.Warn("Unable to restart SSL Installer Agent service. Permission error: Please close this application and reopen with 'Run as Administrator'");
            }
        }

        private void importCertificateUSBTokenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dlgOpenFile.ShowDialog() == DialogResult.OK)
            {
                X509Certificate2 cert2 = null;
                string filePath = dlgOpenFile.FileName;

                try
                {
                    cert2 = new X509Certificate2(filePath);
                }
                catch (Exception)
                {
                    Utils.Error("Invalid X509 certificate format");
                    return;
                }

                try
                {
                    using (Pkcs11 pkcs11 = new Pkcs11("eToken.dll", AppType.MultiThreaded))
                    {
                        // Only slots with a token inserted are listed, and the first of them is
                        // used when several are present.
                        List<Slot> slots = pkcs11.GetSlotList(SlotsType.WithTokenPresent);

                        if (slots.Count == 0)
                        {
                            Utils.Inform("Token not connected");
                            return;
                        }

                        var session = slots[0].OpenSession(SessionType.ReadWrite);

                        List<ObjectAttribute> certAttributes = new List<ObjectAttribute>();
                        certAttributes.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE));
                        certAttributes.Add(new ObjectAttribute(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509));
                        // The certificate is created as a persistent token object (CKA_TOKEN true)
                        // that can be read without login (CKA_PRIVATE false). It carries the DER
                        // encoding and the raw subject name.
                        certAttributes.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
                        certAttributes.Add(new ObjectAttribute(CKA.CKA_PRIVATE, false));
                        certAttributes.Add(new ObjectAttribute(CKA.CKA_SUBJECT, cert2.SubjectName.RawData));
                        certAttributes.Add(new ObjectAttribute(CKA.CKA_VALUE, cert2.Export(X509ContentType.Cert)));

                        session.CreateObject(certAttributes);
                        Utils.Inform("Code Signing Certificate imported successfully");

                    }
                }
                catch (UnmanagedException)
                {
                    // UnmanagedException is raised when the PKCS#11 library cannot be loaded or
                    // called. Any such failure is reported as a missing library.
                    Utils.Error("eToken.dll library not found. Make sure Safenet Authentication Client is installed on your machine.");
                }
                catch (Exception ex)
                {
                    Utils.Error("Error : " + ex.Message);
                }
            }
        }

        private void apiUrlProductionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (userLoginRequest != null && userLoginResponse != null)
            {
                Utils.Inform("Please logout first and then you can change the DormeNix API hostname.");
                return;
            }


            File.WriteAllText("hostname.bin", "manager-api.example");
            // The users and teams folders must exist before team switching writes "<host>/users"
            // and "<host>/teams" files.
            if (!Directory.Exists("manager-api.example")) { 
                Directory.CreateDirectory("manager-api.example");
                Directory.CreateDirectory("manager-api.example\\users");
                Directory.CreateDirectory("manager-api.example\\teams");
                Logger.Log(null, "Production directory created");
            }

            this.lblLanneVexMode.Text = "Currently in Production Mode. Go to Settings -> SSL Manager API to change the Mode";
            this.lblLanneVexMode.ForeColor = System.Drawing.Color.Blue;

            Utils.Inform("Successfully changed to SSL Manager Production Mode.");
        }

        private void apiUrlTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (userLoginRequest != null && userLoginResponse != null)
            {
                Utils.Inform("Please logout first and then you can change the DormeNix API hostname.");
                return;
            }

            File.WriteAllText("hostname.bin", "manager-api-test.example");
            if (!Directory.Exists("manager-api-test.example")) { 
                Directory.CreateDirectory("manager-api-test.example");
                Directory.CreateDirectory("manager-api-test.example\\users");
                Directory.CreateDirectory("manager-api-test.example\\teams");
                Logger.Log(null, "Directory created");
            }

            this.lblLanneVexMode.Text = "Currently in Test Mode. Go to Settings -> SSL Manager API to change the Mode";
            this.lblLanneVexMode.ForeColor = System.Drawing.Color.Red;

            Utils.Inform("Successfully changed to SSL Manager Test Mode.");
        }

        private void lanneVexApiToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            string invokedApiUrl = File.ReadAllText("hostname.bin");
            // The host must match exactly; any other content, including trailing whitespace,
            // counts as a custom URL.
            if (invokedApiUrl.Equals("manager-api-test.example"))
            {
                apiUrlTestToolStripMenuItem.Text = "✔ SSL Manager API - Test";
                apiUrlProductionToolStripMenuItem.Text = "    SSL Manager API - Production";
                apiUrlToolStripMenuItem.Text = "    SSL Manager API - Custom URL";
            }
            else if (invokedApiUrl.Equals("manager-api.example"))
            {
                apiUrlTestToolStripMenuItem.Text = "    SSL Manager API - Test";
                apiUrlProductionToolStripMenuItem.Text = "✔ SSL Manager API - Production";
                apiUrlToolStripMenuItem.Text = "    SSL Manager API - Custom URL";
            }
            else
            {
                apiUrlTestToolStripMenuItem.Text = "    SSL Manager API - Test";
                apiUrlProductionToolStripMenuItem.Text = "    SSL Manager API - Production";
                apiUrlToolStripMenuItem.Text = "✔ SSL Manager API - Custom URL";
            }

        }

        private void iISSSLCertMonitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IisSslMonitorConfigForm iisSetup = new IisSslMonitorConfigForm();
            iisSetup.Show();
        }

        private void advancedSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AdvancedSettingsForm advForm = new AdvancedSettingsForm();
            advForm.Show();
        }

        private void createActionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeploySshForm deployForm = new DeploySshForm("CREATE");
            deployForm.ShowDialog();
        }

        private void sSHDeploymentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (File.Exists(Helpers.DeploySshSettings.SshSettingsFilename))
            {
                if (Helpers.DeploySshSettings.LoadSshSettings().Count == 0)
                {
                    updateActionToolStripMenuItem.Enabled = false;
                    deleteActionToolStripMenuItem.Enabled = false;
                }
                else
                {
                    updateActionToolStripMenuItem.Enabled = true;
                    deleteActionToolStripMenuItem.Enabled = true;
                }
            }
            else
            {
                updateActionToolStripMenuItem.Enabled = false;
                deleteActionToolStripMenuItem.Enabled = false;
            }
        }

        private void updateActionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SshActionsForm sshActionsForm = new SshActionsForm("UPDATE");
            sshActionsForm.ShowDialog();
        }

        private void deleteActionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SshActionsForm sshActionsForm = new SshActionsForm("DELETE");
            sshActionsForm.ShowDialog();
        }

        private void generateKeyPairToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GenEvKeyPairYubiKeyForm genEvKeyPairYubiKeyForm = new GenEvKeyPairYubiKeyForm();
            genEvKeyPairYubiKeyForm.ShowDialog();
            RefreshCerts();
        }

        private void keyPairAttestationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            KeyPairAttestationForm keyPairAttestationForm = new KeyPairAttestationForm();
            keyPairAttestationForm.ShowDialog();
            RefreshCerts();
        }

        private void importCodeSigningCertificateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportEvCodeSignCertYubiKeyForm importEvCodeSignCertYubiKeyForm = new ImportEvCodeSignCertYubiKeyForm();
            importEvCodeSignCertYubiKeyForm.ShowDialog();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Each delete asks its own confirmation and returns at once when nothing of its kind
            // is checked, so the user may see two prompts.
            tsCheckDeleteChecked_Click(sender, e);
            tsDeleteCheckedCSR_Click(sender, e);
        }

        private void generateKeyPairToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            GenEvKeyPairYubiKeyForm genEvKeyPairYubiKeyForm = new GenEvKeyPairYubiKeyForm();
            genEvKeyPairYubiKeyForm.ShowDialog();
            RefreshCerts();
        }

        private void orderCertificateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            KeyPairAttestationForm keyPairAttestationForm = new KeyPairAttestationForm();
            keyPairAttestationForm.ShowDialog();
            RefreshCerts();
        }

        private void importCertificateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportEvCodeSignCertYubiKeyForm importEvCodeSignCertYubiKeyForm = new ImportEvCodeSignCertYubiKeyForm();
            importEvCodeSignCertYubiKeyForm.ShowDialog();
            RefreshCerts();
        }

        private void keyPairAttestationToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            AttestOnlyForm attestOnlyForm = new AttestOnlyForm();
            attestOnlyForm.ShowDialog();
        }
    }
}

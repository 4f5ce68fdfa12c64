/*
 * Shows a fixed-size dialog that lists pending certificate requests. Each SettingValue gets one
 * row with its domain name and request date. Double-clicking a row shows that request's CSR, and
 * the delete button removes the request. The constructor hands the list to BindListView, which
 * stores it in _requests and rebuilds the rows in the same order, so a row's index picks its
 * request. Deleting removes the stored key first, then the setting, and then reloads the list from
 * Settings and binds it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanneVex
{
    public class RequestForm : Form
    {
        /// <summary>
        /// Backing list for the rows: item i of lvReq shows element i. Any change to it must go
        /// through BindListView so the two stay aligned.
        /// </summary>
        private List<SettingValue> _requests;

        private IContainer components;
        private Button btnClose;
        private ListView lvReq;
        private ColumnHeader chDomainName;
        private ColumnHeader chReqDate;
        private Button btnDelete;
        private Label lblStatus;

        public RequestForm(List<SettingValue> requests)
        {
            InitializeComponent();

            BindListView(requests);
        }

        #region Event Handlers

        /// <summary>
        ///     A callback handler to update the title and status
        ///     when the form has been shown for the first time.
        /// </summary>
        private void RequestForm_Shown(object sender, EventArgs e)
        {
            // Sets the title on first show, replacing the designer's "Pending Requests".
            this.Text = string.Format("{0} - Pending Certificate Requests", "CertDesk Manager");
            lblStatus.Text = StatusText;
            // Starts disabled because no row is selected when the form first appears.
            btnDelete.Enabled = false;
        }

        /// <summary>
        ///     An event handler to update the UI according to the
        ///     item selection mode.
        /// </summary>
        private void lvReq_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Reads the control directly and ignores both arguments, which lets BindListView call
            // it with nulls to refresh the button.
            btnDelete.Enabled = lvReq.SelectedItems.Count > 0;
        }

        /// <summary>
        ///     Ensure the column width is never changed by the user.
        /// </summary>
        private void lvReq_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Putting the current width back and cancelling keeps each column at its designer
            // width of 250 or 150.
            e.NewWidth   = lvReq.Columns[e.ColumnIndex].Width;
            e.Cancel     = true;
        }

        /// <summary>
        ///     An event handler to view the selected CSR information.
        /// </summary>
        private void lvReq_DoubleClick(object sender, EventArgs e)
        {
            // MultiSelect is off, so the Count == 1 test simply means a row is selected.
            if (lvReq.SelectedItems != null && lvReq.SelectedItems.Count == 1)
            {
                using (ViewCSRForm frmCsrView = new ViewCSRForm(_requests[lvReq.SelectedItems[0].Index].CSRContent))
                {
                    // The dialog is shown only when its DialogResult right after construction is
                    // not Abort. Otherwise it is disposed without being shown.
                    if (frmCsrView.DialogResult != DialogResult.Abort)
                    {
                        frmCsrView.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        ///     An event handler to delete the selected pending request.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lvReq.SelectedItems != null && lvReq.SelectedItems.Count == 1)
            {
                // The row index maps straight into _requests because BindListView added the rows
                // in list order.
                SettingValue request = _requests[lvReq.SelectedItems[0].Index];

                // The prompt names the request by its DomainName. Nothing is removed unless the
                // answer is Yes.
                DialogResult rst = Utils.Confirm(string.Format("You have selected {0} for removal.\r\nDo you want to continue?", request.DomainName));

                if (rst == DialogResult.Yes)
                {
                    // Before we delete it from setting file, first
                    // we need to get rid of the key stored in the store.

                    if (CSR.RemoveKeyFromStore(request.RequestId))
                    {
                        // Then we can delete the request from setting file.

                        if (Settings.RemoveSetting(request))
                        {
                            // The list is rebuilt from what Settings.Load returns rather than
                            // edited in place.
                            _requests = Settings.Load(); // reload the list
                            BindListView(_requests);
                        }
                        else
                        {
                            Utils.Warn("Failed to delete the selected request!");
                        }
                    }
                    else
                    {
                        // Reached when the key removal fails. The setting is then left untouched,
                        // so the request stays in the list.
                        Utils.Warn("Failed to delete the request from the store!");
                    }
                }
            }
        }

        /// <summary>
        ///     An event handler to close this window.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///     Display the settings on the list view by converting
        ///     SettingValue to List view item.
        /// </summary>
        /// <param name="dataSource">List of SettingValue to be displayed</param>
        private void BindListView(List<SettingValue> dataSource)
        {
            // Replaces _requests before the rows are built, so StatusText and later index lookups
            // use the new list.
            this._requests = dataSource;
            List<ListViewItem> lvItems = new List<ListViewItem>(_requests.Count);

            string dateText = String.Empty;

            foreach (SettingValue value in _requests)
            {
                // DateTime.MinValue, the default for an unset RecordStamp, counts as no date. For
                // example, a default stamp shows "unknown request date".
                if (value.RecordStamp.Equals(DateTime.MinValue))
                {
                    dateText = "unknown request date";
                }
                else
                {
                    // ToShortDateString formats with the current culture's short date pattern.
                    dateText = String.Format("requested on {0}", value.RecordStamp.ToShortDateString());
                }

                ListViewItem item   = new ListViewItem(value.DomainName);
                item.SubItems.Add(dateText);

                // Add a suffix "(code signing)" to make it distinguishable.
                if (Utils.IsCodeSignRequest(value))
                {
                    // The suffix changes only the row text; the DomainName in the SettingValue
                    // stays as it is.
                    item.Text  += " (code signing)";
                }

                lvItems.Add(item);
                item        = null;
            }

            // Display the settings on list view control.

            lvReq.BeginUpdate();
            // Clearing the rows and adding them all in one AddRange between BeginUpdate and
            // EndUpdate avoids a redraw after each item.
            lvReq.Items.Clear();
            lvReq.Items.AddRange(lvItems.ToArray());

            lvReq.EndUpdate();
            lvItems.Clear();

            // Clearing the items leaves nothing selected, so this call disables the delete button
            // after a rebind.
            lvReq_ItemSelectionChanged(null, null);

            // show the request count on the status bar.
            lblStatus.Text = this.StatusText;
        }

        /// <summary>
        ///     Text display on the status bar.
        /// </summary>
        private string StatusText
        {
            get
            {
                // With 1 request this gives "1 pending request found". With 0 or 3 the plural
                // stays, as in "3 pending requests found".
                string text = string.Format("{0} pending requests found", _requests.Count);

                // change the suffix from "requests" to "request"
                // when it's only one.

                return _requests.Count == 1 ?
                        text.Replace("requests", "request") :
                        text;
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer's component container along with the form.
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
        /// MultiSelect = false below is what the Count == 1 checks in the handlers rely on.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RequestForm));
            this.btnClose = new Button();
            this.lvReq = new ListView();
            this.chDomainName = new ColumnHeader();
            this.chReqDate = new ColumnHeader();
            this.btnDelete = new Button();
            this.lblStatus = new Label();
            this.SuspendLayout();
            //
            // btnClose
            //
            this.btnClose.Location = new Point(358, 150);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            //
            // lvReq
            //
            this.lvReq.Columns.AddRange(new ColumnHeader[] { this.chDomainName, this.chReqDate });
            this.lvReq.FullRowSelect = true;
            this.lvReq.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvReq.HideSelection = false;
            this.lvReq.Location = new Point(12, 12);
            this.lvReq.MultiSelect = false;
            this.lvReq.Name = "lvReq";
            this.lvReq.ShowItemToolTips = true;
            this.lvReq.Size = new Size(421, 132);
            this.lvReq.TabIndex = 0;
            this.lvReq.UseCompatibleStateImageBehavior = false;
            this.lvReq.View = View.Details;
            this.lvReq.ColumnWidthChanging += new ColumnWidthChangingEventHandler(this.lvReq_ColumnWidthChanging);
            this.lvReq.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lvReq_ItemSelectionChanged);
            this.lvReq.DoubleClick += new EventHandler(this.lvReq_DoubleClick);
            //
            // chDomainName
            //
            this.chDomainName.Text = "Domain Name (CN)";
            this.chDomainName.Width = 250;
            //
            // chReqDate
            //
            this.chReqDate.Text = "Request Date";
            this.chReqDate.Width = 150;
            //
            // btnDelete
            //
            this.btnDelete.Location = new Point(252, 150);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(100, 23);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Delete Request";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            //
            // lblStatus
            //
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new Point(12, 155);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(52, 13);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.Text = "lblStatus";
            //
            // RequestForm
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(446, 186);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.lvReq);
            this.Controls.Add(this.btnClose);
            this.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RequestForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Pending Requests";
            this.Shown += new EventHandler(this.RequestForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

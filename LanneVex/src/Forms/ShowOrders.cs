/*
 * Lists orders when first shown, using one GET request for up to 1000 certificates with four
 * fields, authenticated by the account and secret keys of MainForm's login.
 * MainForm.userLoginResponse must be set before showing this form. Each element of the returned
 * JSON array is read as a dictionary and is either an order row, an error list or a response-code
 * message; either error case shows a message and closes the form. The two groups are added to the
 * list only after every element has been read, with their counts in the headers.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    /// <summary>
    /// The logged-in team's certificate orders and its vouchers (orders not used yet), read from
    /// the DormeNix API with the keys of MainForm's login.
    /// </summary>
    public class ShowOrders : Form
    {
        private IContainer components;

        private ListView lvOrders;
        private ColumnHeader chRef;
        private ColumnHeader chProduct;
        private ColumnHeader chCommonName;
        private ColumnHeader chStatus;
        private Button btnClose;

        public ShowOrders()
        {
            InitializeComponent();
        }

        private void ShowOrders_Shown(object sender, EventArgs e)
        {
            var client = new RestClient(Utils.TestApiAddress());
            var request = new RestRequest("certificates?page=1&per_page=1000&fields=ref,product,common_name,order_status", Method.GET);
            // The timeout is in milliseconds, so 50 seconds.
            request.Timeout = 50000;
            request.AddQueryParameter("account_key", MainForm.userLoginResponse.AccountKey);
            request.AddQueryParameter("secret_key", MainForm.userLoginResponse.SecretKey);

            Cursor.Current = Cursors.WaitCursor;
            // Data is null when the call fails, times out or the body does not deserialize as an
            // array.
            JsonArray result = client.Execute<JsonArray>(request).Data;
            Cursor.Current = Cursors.Default;

            if (result == null)
            {
                Utils.Error("Failed to connect to DormeNix server or request timed out");
                Close();
                return;
            }

            // The groups are filled first and added to the list at the end, once counts are known.
            ListViewGroup lvGroupOrders = new ListViewGroup();
            ListViewGroup lvGroupVouchers = new ListViewGroup();
            foreach (Dictionary<string, object> dict in result)
            {
                // Only elements carrying "ref" become rows.
                if (dict.ContainsKey("ref"))
                {
                    // A voucher is an order that no CSR has been submitted against yet.
                    ListViewItem item = new ListViewItem(dict["ref"].ToString(), "unused".Equals(dict["order_status"]) ? lvGroupVouchers : lvGroupOrders);
                    item.SubItems.Add(Convert.ToString(dict["product"]));
                    item.SubItems.Add(Convert.ToString(dict["common_name"]));
                    item.SubItems.Add(Convert.ToString(dict["order_status"]));
                    lvOrders.Items.Add(item);
                }
                else if (dict.ContainsKey("errors"))
                {
                    // Only the first error value is shown before the form closes.
                    foreach (var error in (Dictionary<string, object>)dict["errors"])
                    {
                        foreach (var errorValue in (List<object>)error.Value)
                        {
                            Utils.Error(error.Key + " : " + errorValue + "\r\n");
                            Close();
                            return;
                        }
                    }
                }
                else
                {
                    Utils.Error("Response Code : " + dict["response_code"] + " - Reponse message : " + dict["message"]);
                    Close();
                    return;
                }
            }

            // Three orders give the header "Orders (3)".
            lvGroupOrders.Header = string.Format("Orders ({0})", lvGroupOrders.Items.Count);
            lvGroupVouchers.Header = string.Format("Vouchers ({0})", lvGroupVouchers.Items.Count);
            lvOrders.Groups.Add(lvGroupOrders);
            lvOrders.Groups.Add(lvGroupVouchers);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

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
            this.lvOrders = new System.Windows.Forms.ListView();
            this.chRef = new System.Windows.Forms.ColumnHeader();
            this.chProduct = new System.Windows.Forms.ColumnHeader();
            this.chCommonName = new System.Windows.Forms.ColumnHeader();
            this.chStatus = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvOrders
            // 
            this.lvOrders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.chRef, this.chProduct, this.chCommonName, this.chStatus });
            this.lvOrders.FullRowSelect = true;
            this.lvOrders.Location = new System.Drawing.Point(12, 12);
            this.lvOrders.Name = "lvOrders";
            this.lvOrders.Size = new System.Drawing.Size(560, 260);
            this.lvOrders.TabIndex = 0;
            this.lvOrders.UseCompatibleStateImageBehavior = false;
            this.lvOrders.View = System.Windows.Forms.View.Details;
            // 
            // chRef
            // 
            this.chRef.Text = "Order";
            this.chRef.Width = 130;
            // 
            // chProduct
            // 
            this.chProduct.Text = "Product";
            this.chProduct.Width = 110;
            // 
            // chCommonName
            // 
            this.chCommonName.Text = "Common Name";
            this.chCommonName.Width = 180;
            // 
            // chStatus
            // 
            this.chStatus.Text = "Status";
            this.chStatus.Width = 120;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(497, 280);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ShowOrders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(584, 313);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lvOrders);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowOrders";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Orders & Vouchers";
            this.Shown += new System.EventHandler(this.ShowOrders_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

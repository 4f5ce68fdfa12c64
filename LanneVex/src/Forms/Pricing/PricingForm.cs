/*
 * A price picker shared by the product forms, each of which passes only its product code and
 * display name. The constructor reads the price file, keeps the rows for that product keyed by
 * validity text, and builds one list row per item of the caller's validity combo. Selecting a row
 * writes back into that same combo, so the caller sees the change without reading a result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace LanneVex.Forms.Pricing
{
    /// <summary>
    /// Lists one product's price for each validity its combo offers, from Prices.csv beside the
    /// application (lines "product,validity,price"). Choosing a row selects that validity in the
    /// combo.
    /// </summary>
    public class PricingForm : Form
    {
        #region Variables

        private IContainer components;

        private ListView lvPrices;
        private ColumnHeader chValidity;
        private ColumnHeader chPrice;
        private Button btnSelect;
        private Button btnClose;

        /// <summary>
        /// The caller's combo, changed in place on Select.
        /// </summary>
        private ComboBox _validity;
        private string _productName;

        #endregion

        protected PricingForm(ComboBox validity, string product, string productName)
        {
            InitializeComponent();
            _validity = validity;
            _productName = productName;

            var prices = new Dictionary<string, string>();
            // With no file beside the assembly, every row shows "-".
            string file = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Prices.csv");
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    // Lines without exactly three columns are skipped; "106,1 Year,49.00" stores
                    // "49.00" under "1 Year", and a later line for the same validity overwrites an
                    // earlier one.
                    string[] columns = line.Split(',');
                    if (columns.Length == 3 && columns[0].Trim() == product)
                    {
                        prices[columns[1].Trim()] = columns[2].Trim();
                    }
                }
            }

            foreach (object item in validity.Items)
            {
                string price;
                var row = new ListViewItem(item.ToString());
                // Lookup uses the item's ToString text, which must equal the trimmed validity
                // column.
                row.SubItems.Add(prices.TryGetValue(item.ToString(), out price) ? "$" + price : "-");
                // The combo's current choice starts out selected.
                lvPrices.Items.Add(row).Selected = item.Equals(validity.SelectedItem);
            }
        }

        #region Events

        private void PricingForm_Shown(object sender, EventArgs e)
        {
            // The title is set on Shown, after the derived constructor has supplied the product
            // name.
            Text = string.Format("{0} - {1} Pricing", "DormeNix Manager", _productName);
            lvPrices.Focus();
        }

        private void lvPrices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Single selection only, as required by btnSelect_Click, which double-click also
            // calls.
            btnSelect.Enabled = lvPrices.SelectedItems.Count == 1;
        }

        /// <summary>
        /// Rows are in the combo's item order, so the row index is the combo index.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lvPrices.SelectedItems.Count == 1)
            {
                _validity.SelectedIndex = lvPrices.SelectedItems[0].Index;
                DialogResult = DialogResult.OK;
                Close();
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
            this.lvPrices = new System.Windows.Forms.ListView();
            this.chValidity = new System.Windows.Forms.ColumnHeader();
            this.chPrice = new System.Windows.Forms.ColumnHeader();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvPrices
            // 
            this.lvPrices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.chValidity, this.chPrice });
            this.lvPrices.FullRowSelect = true;
            this.lvPrices.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvPrices.HideSelection = false;
            this.lvPrices.Location = new System.Drawing.Point(12, 12);
            this.lvPrices.MultiSelect = false;
            this.lvPrices.Name = "lvPrices";
            this.lvPrices.Size = new System.Drawing.Size(260, 130);
            this.lvPrices.TabIndex = 0;
            this.lvPrices.UseCompatibleStateImageBehavior = false;
            this.lvPrices.View = System.Windows.Forms.View.Details;
            this.lvPrices.SelectedIndexChanged += new System.EventHandler(this.lvPrices_SelectedIndexChanged);
            this.lvPrices.DoubleClick += new System.EventHandler(this.btnSelect_Click);
            // 
            // chValidity
            // 
            this.chValidity.Text = "Validity";
            this.chValidity.Width = 120;
            // 
            // chPrice
            // 
            this.chPrice.Text = "Price (USD)";
            this.chPrice.Width = 120;
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(116, 150);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 1;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(197, 150);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // PricingForm
            // 
            this.AcceptButton = this.btnSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(284, 185);
            this.Controls.Add(this.lvPrices);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PricingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Pricing";
            this.Shown += new System.EventHandler(this.PricingForm_Shown);
            this.ResumeLayout(false);
        }
    }
}

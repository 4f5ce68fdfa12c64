/*
 * Edits the stored timestamp-server list through TsaSettings. On OK it reloads the stored list and
 * replaces the entry that matches the constructor's name and address, or appends a new one, then
 * saves. It then rebinds the caller's combo box to a fresh load and selects the changed entry.
 * Nothing is written when either box is blank or the form is cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// Adds a timestamp server to the stored list, or edits the one it was opened with, then
    /// reloads the list into CodeSignForm's combo box.
    /// </summary>
    public class TsaForm : Form
    {
        #region Variables

        /// <summary>
        /// The entry being edited; both are null when a server is added.
        /// </summary>
        private readonly string tsaName;
        private readonly string tsaAddress;
        /// <summary>
        /// The caller's combo box, rebound here after a save; this form has no other link to its
        /// owner.
        /// </summary>
        private readonly ComboBox cbServers;

        private IContainer components;

        private Label lblName;
        private TextBox txName;
        private Label lblAddress;
        private TextBox txAddress;
        private Button btnOK;
        private Button btnCancel;

        #endregion

        #region Constructors

        public TsaForm(string name, string address, string title, ComboBox servers)
        {
            InitializeComponent();

            tsaName = name;
            tsaAddress = address;
            cbServers = servers;

            // The title argument is appended after the product name and a dash.
            Text = string.Format("{0} - {1}", Constants.PROD_NAME, title);
            txName.Text = name;
            txAddress.Text = address;
        }

        #endregion

        #region Events

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty address marks the "None" entry, so a server needs one.
            if (string.IsNullOrWhiteSpace(txName.Text) || string.IsNullOrWhiteSpace(txAddress.Text))
            {
                Utils.Warn("Please enter the name and the address of the timestamp server!");
                return;
            }

            // The list is read from storage again on every OK rather than taken from the combo
            // box.
            List<TimeStampingServer> tsas = LanneVex.Helpers.TsaSettings.LoadTimestampAuthorities();
            var tsa = new TimeStampingServer { Name = txName.Text, Address = txAddress.Text };

            // An edit replaces the entry it was opened with; an add appends.
            int index = tsas.FindIndex(t => t.Name == tsaName && t.Address == tsaAddress);
            // A match needs both fields equal to the original values: editing A with address a1
            // into A with address a2 overwrites that entry in place, while no match appends the
            // new one.
            if (index >= 0)
                tsas[index] = tsa;
            else
                tsas.Add(tsa);
            LanneVex.Helpers.TsaSettings.Save(tsas);

            // Reloaded the way CodeSignForm does after a delete, then the entry is selected.
            cbServers.DataSource = null;
            cbServers.DataSource = LanneVex.Helpers.TsaSettings.LoadTimestampAuthorities();
            cbServers.Refresh();
            cbServers.DisplayMember = "Name";
            cbServers.ValueMember = "Address";
            // An edit reselects the position it was found at, an add the last item, where Add put
            // it.
            cbServers.SelectedIndex = index >= 0 ? index : cbServers.Items.Count - 1;

            Utils.Inform(index >= 0 ? "Timestamp authority updated successfully" : "Timestamp authority added successfully");
            // DialogResult is not set, so the caller sees the change only through the rebound
            // combo box.
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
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
            this.lblName = new System.Windows.Forms.Label();
            this.txName = new System.Windows.Forms.TextBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.txAddress = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 10);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(36, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name";
            // 
            // txName
            // 
            this.txName.Location = new System.Drawing.Point(15, 26);
            this.txName.Name = "txName";
            this.txName.Size = new System.Drawing.Size(380, 22);
            this.txName.TabIndex = 1;
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(12, 55);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(48, 13);
            this.lblAddress.TabIndex = 2;
            this.lblAddress.Text = "Address";
            // 
            // txAddress
            // 
            this.txAddress.Location = new System.Drawing.Point(15, 71);
            this.txAddress.Name = "txAddress";
            this.txAddress.Size = new System.Drawing.Size(380, 22);
            this.txAddress.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(239, 104);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(320, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // TsaForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(410, 139);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txAddress);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.txName);
            this.Controls.Add(this.lblName);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TsaForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TSA";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

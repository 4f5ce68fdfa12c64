/*
 * Attaches a saved SSH deployment action to one certificate request's settings record, or clears
 * it. The request's SettingValue is looked up by RequestId from Settings.Load each time it is
 * needed, so the form keeps only the id. The Ok handler sets or nulls SshAction on a freshly
 * loaded record and writes it back through Settings.UpdateSetting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using LanneVex.DTO;
using LanneVex.Helpers;

namespace LanneVex.Forms
{
	/// <summary>
	/// Binds a certificate request to a saved SSH deployment action (BIND), so the certificate is
	/// deployed with it once installed, or removes that binding (UNBIND).
	/// </summary>
	public class SshBindingForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblAction;
		private System.Windows.Forms.ComboBox cbActions;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private string requestId;
		/// <summary>
		/// Only "BIND" selects binding; any other value runs the unbind path.
		/// </summary>
		private string mode;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor with the request and mode
		/// </summary>
		/// <param name="requestId">RequestId of the certificate request</param>
		/// <param name="mode">BIND or UNBIND</param>
		public SshBindingForm(string requestId, string mode)
		{
			this.requestId = requestId;
			this.mode = mode;
			InitializeComponent();

			if (mode.Equals("BIND"))
			{
				foreach (DeploySsh deploySsh in DeploySshSettings.LoadSshSettings())
				{
					cbActions.Items.Add(deploySsh.ActionName);
				}

				Text = "Bind SSH Action";
				btnOk.Text = "Bind";
			}
			else
			{
				// In unbind mode the drop-down holds just the currently bound action and is
				// disabled, so the user confirms rather than chooses.
				cbActions.Items.Add(getSetting().SshAction);
				cbActions.Enabled = false;

				Text = "Unbind SSH Action";
				btnOk.Text = "Unbind";
			}

			// Both branches leave item 0 as the selection, which btnOk_Click reads as the action
			// name.
			cbActions.SelectedIndex = 0;
		}

		/// <summary>
		/// Gets the request's settings record
		/// </summary>
		/// <returns>SettingValue</returns>
		private SettingValue getSetting()
		{
			// Reads the settings anew on each call, so btnOk_Click edits the record as currently
			// stored, not one cached when the form opened.
			return Settings.Load().Find(setting => setting.RequestId.Equals(requestId));
		}

		/// <summary>
		/// Click event handler for the Ok button
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event args</param>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			SettingValue setting = getSetting();
			string actionName = cbActions.SelectedItem.ToString();

			if (mode.Equals("BIND"))
			{
				setting.SshAction = actionName;
				Settings.UpdateSetting(setting);

				Utils.Inform("SSH action " + actionName + " bound successfully");
			}
			else
			{
				// Setting null removes the binding; actionName here is used only for the message.
				setting.SshAction = null;
				Settings.UpdateSetting(setting);

				Utils.Inform("SSH action " + actionName + " unbound successfully");
			}

			Close();
		}

		/// <summary>
		/// Click event handler for the Cancel button
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event args</param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblAction = new System.Windows.Forms.Label();
			this.cbActions = new System.Windows.Forms.ComboBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblAction
			// 
			this.lblAction.AutoSize = true;
			this.lblAction.Location = new System.Drawing.Point(12, 15);
			this.lblAction.Name = "lblAction";
			this.lblAction.Size = new System.Drawing.Size(75, 13);
			this.lblAction.TabIndex = 0;
			this.lblAction.Text = "Action Name:";
			// 
			// cbActions
			// 
			this.cbActions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbActions.FormattingEnabled = true;
			this.cbActions.Location = new System.Drawing.Point(92, 12);
			this.cbActions.Name = "cbActions";
			this.cbActions.Size = new System.Drawing.Size(260, 21);
			this.cbActions.TabIndex = 1;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(196, 45);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(277, 45);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// SshBindingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(364, 80);
			this.Controls.Add(this.lblAction);
			this.Controls.Add(this.cbActions);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SshBindingForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SSH Action Binding";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

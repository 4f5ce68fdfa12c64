/*
 * Lets the user pick one saved SSH deployment action by name and then either edit or delete it.
 * The constructor fills a read-only drop-down from DeploySshSettings.LoadSshSettings and relabels
 * the dialog for the mode. The Ok handler either hands the name to DeploySshForm or reloads,
 * filters and saves the whole action list.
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
	/// Lists the saved SSH deployment actions; in UPDATE mode the chosen one is opened in
	/// DeploySshForm for editing, in DELETE mode it is removed from SshSettings.bin.
	/// </summary>
	public class SshActionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblAction;
		private System.Windows.Forms.ComboBox cbActions;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Any value other than "UPDATE" (case-sensitive) is handled as delete, both for the labels
		/// and in btnOk_Click.
		/// </summary>
		private string mode;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor with mode
		/// </summary>
		/// <param name="mode">UPDATE or DELETE</param>
		public SshActionsForm(string mode)
		{
			this.mode = mode;
			InitializeComponent();

			// Names are listed in stored order, so the first stored action is the one preselected
			// below.
			foreach (DeploySsh deploySsh in DeploySshSettings.LoadSshSettings())
			{
				cbActions.Items.Add(deploySsh.ActionName);
			}

			if (cbActions.Items.Count > 0)
			{
				cbActions.SelectedIndex = 0;
			}

			if (mode.Equals("UPDATE"))
			{
				Text = "Update SSH Action";
				btnOk.Text = "Update";
			}
			else
			{
				Text = "Delete SSH Action";
				btnOk.Text = "Delete";
			}
		}

		/// <summary>
		/// Click event handler for the Ok button
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event args</param>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			string actionName = cbActions.SelectedItem.ToString();

			if (mode.Equals("UPDATE"))
			{
				// Editing happens in the modal DeploySshForm, and this dialog closes only after
				// that one returns.
				DeploySshForm deployForm = new DeploySshForm(actionName, "UPDATE");
				deployForm.ShowDialog();

				Close();
				return;
			}

			// The list is reloaded from storage rather than taken from the drop-down. RemoveAll
			// drops every entry with that exact name, so duplicate names all go in one delete, and
			// the full remaining list is then written back.
			List<DeploySsh> deploySshList = DeploySshSettings.LoadSshSettings();
			deploySshList.RemoveAll(deploySsh => deploySsh.ActionName.Equals(actionName));
			DeploySshSettings.Save(deploySshList);

			Utils.Inform(actionName + " deleted successfully");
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
			// SshActionsForm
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
			this.Name = "SshActionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SSH Actions";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

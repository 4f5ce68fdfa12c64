/*
 * Lets the user create, view, edit or use named SSH deployment settings that push a certificate
 * and its private key to a remote host. The constructors fill the text boxes from the saved entry
 * with the matching name and lock fields according to the mode string. The Ok handler checks the
 * required fields, then either deploys or adds or overwrites an entry through DeploySshSettings. A
 * deployment opens an SSH session and runs the pre-deploy commands, then uploads the key and
 * certificate over SFTP with the same connection details, then runs the post-deploy commands and
 * shows a log. SslCert must be assigned before a deployment, because deploy reads its raw data and
 * private key.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Security.Cryptography;

using Renci.SshNet;
using Renci.SshNet.Common;
using LanneVex.DTO;
using LanneVex.Helpers;
using LanneVex.Core;

using BouncyCastle = Org.BouncyCastle;

namespace LanneVex.Forms
{
	public class DeploySshForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtPostDeployCommands;
		private System.Windows.Forms.TextBox txtCopyKeyLoc;
		private System.Windows.Forms.Label lblCopyKeyLoc;
		private System.Windows.Forms.TextBox txtCopyCertLoc;
		private System.Windows.Forms.Label lblCopyCertLoc;
		private System.Windows.Forms.TextBox txtPreDeployCommands;
		private System.Windows.Forms.Label lblPreDeployCommands;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblPostDeployCommands;
		private System.Windows.Forms.TextBox txtSshKey;
		private System.Windows.Forms.Label lblSshKey;
		private System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.Label lblUsername;
		private System.Windows.Forms.TextBox txtHostname;
		private System.Windows.Forms.Label lblHostname;
		private System.Windows.Forms.TextBox txtActionName;
		private System.Windows.Forms.Label lblActionName;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.TextBox txtSshKeyPass;
		private System.Windows.Forms.Label lblSshKeyPass;
		private string actionName;
		/// <summary>
		/// Compared against "CREATE", "UPDATE", "READ" and "DEPLOY". It decides which inputs are
		/// editable and whether Ok rejects an existing name or overwrites it.
		/// </summary>
		private string mode;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Stays null until SslCert is assigned. deploy calls GetRawCertData on it, so deploying
		/// without it throws.
		/// </summary>
		private System.Security.Cryptography.X509Certificates.X509Certificate2 sslCert = null;

		/// <summary>
		/// Sets the SSL Certificate
		/// </summary>
		public System.Security.Cryptography.X509Certificates.X509Certificate2 SslCert
		{
			set
			{
				sslCert = value;
			}
		}

		/// <summary>
		/// Constructor with mode
		/// </summary>
		public DeploySshForm(string mode)
		{
			// Does no lookup and leaves every box empty and enabled, for entering a new entry.
			this.mode = mode;
			InitializeComponent();
		}

		/// <summary>
		/// Constructor with actionName
		/// </summary>
		/// <param name="actionName">Name of the Action</param>
		public DeploySshForm(string actionName, string mode)
		{
			// Must run first so the text boxes exist before they are filled below.
			InitializeComponent();

			this.actionName = actionName;
			this.mode = mode;

			List<DeploySsh> deploySshList = DeploySshSettings.LoadSshSettings();

			foreach (DeploySsh deploySsh in deploySshList)
			{
				// Ordinal, case-sensitive match. If several entries share the name, the last one
				// wins because each match overwrites the boxes. If none matches, the boxes stay
				// empty.
				if (deploySsh.ActionName.Equals(actionName))
				{
					txtActionName.Text = deploySsh.ActionName;
					txtHostname.Text = deploySsh.Hostname;
					txtUsername.Text = deploySsh.Username;
					txtSshKey.Text = deploySsh.SshKey;
					txtSshKeyPass.Text = deploySsh.SshKeyPassword;
					txtPreDeployCommands.Text = deploySsh.PreDeployCommands;
					txtCopyCertLoc.Text = deploySsh.CopyCertLocation;
					txtCopyKeyLoc.Text = deploySsh.CopyKeyLocation;
					txtPostDeployCommands.Text = deploySsh.PostDeployCommands;
				}
			}

			// In UPDATE only the name is locked, because btnOk_Click uses it as the key of the
			// entry to overwrite. Any other mode passed to this constructor locks every input.
			if (mode.Equals("UPDATE"))
			{
				txtActionName.Enabled = false;
			}
			else // READ or DEPLOY
			{
				txtActionName.Enabled = false;
				txtHostname.Enabled = false;
				txtUsername.Enabled = false;
				txtSshKey.Enabled = false;
				txtSshKeyPass.Enabled = false;
				txtPreDeployCommands.Enabled = false;
				txtCopyCertLoc.Enabled = false;
				txtCopyKeyLoc.Enabled = false;
				txtPostDeployCommands.Enabled = false;

				if (mode.Equals("DEPLOY"))
				{
					// btnOk_Click checks this caption to send the click to deploy instead of
					// saving.
					btnOk.Text = "Deploy";
				}
				else if (mode.Equals("READ"))
				{
					btnOk.Visible = false;
				}
			}
		}

		/// <summary>
		/// Click event handler for the Ok button
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event args</param>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// The handler branches on the button caption, not on mode.
			System.Windows.Forms.Button okButton = (System.Windows.Forms.Button)sender;

			if (okButton.Text.Equals("READ"))
			{
				Close();
			}

			bool actionNameExists = false;

			string curActionName = txtActionName.Text;
			string hostName = txtHostname.Text;
			string username = txtUsername.Text;
			string sshKey = txtSshKey.Text;
			string sshKeyPass = txtSshKeyPass.Text;
			string preDeployCommands = txtPreDeployCommands.Text;
			string copyCertLoc = txtCopyCertLoc.Text;
			string copyKeyLoc = txtCopyKeyLoc.Text;
			string postDeployCommands = txtPostDeployCommands.Text;

			StringBuilder errorMessages = new StringBuilder();
			bool valid = true;

			// valid collects every missing field into one warning instead of stopping at the
			// first. The key password and both command boxes are optional.
			errorMessages.Append("Please enter the required information:-\r\n\r\n");

			if (String.IsNullOrWhiteSpace(curActionName))
			{
				errorMessages.Append(" - Action Name\r\n");
				valid = false;
			}

			if (String.IsNullOrWhiteSpace(hostName))
			{
				errorMessages.Append(" - Hostname\r\n");
				valid = false;
			}

			if (String.IsNullOrWhiteSpace(username))
			{
				errorMessages.Append(" - Username\r\n");
				valid = false;
			}

			if (String.IsNullOrWhiteSpace(sshKey))
			{
				errorMessages.Append(" - SSH key\r\n");
				valid = false;
			}
			
			if (String.IsNullOrWhiteSpace(copyCertLoc))
			{
				errorMessages.Append(" - Copy certificate to location\r\n");
				valid = false;
			}

			if (String.IsNullOrWhiteSpace(copyKeyLoc))
			{
				errorMessages.Append(" - Copy key to location\r\n");
				valid = false;
			}

			if (!valid)
			{
				Utils.Warn(errorMessages.ToString());
				return;
			}

			// Deploys with the text box values. In DEPLOY mode these are the disabled boxes loaded
			// from the saved entry.
			if (okButton.Text.Equals("Deploy"))
			{
				deploy(curActionName, hostName, username, sshKey, preDeployCommands, 
						copyCertLoc, copyKeyLoc, postDeployCommands, sshKeyPass);
				return;
			}

			// If SshSettings.bin is absent from the current directory, the entry is saved as the
			// only item of a new list, skipping the load and the name check below.
			if (!File.Exists("SshSettings.bin"))
			{
				List<DeploySsh> deploySshList = new List<DeploySsh>();

				DeploySsh deploySsh = new DeploySsh();
				deploySsh.ActionName = curActionName;
				deploySsh.Hostname = hostName;
				deploySsh.Username = username;
				deploySsh.SshKey = sshKey;
				deploySsh.SshKeyPassword = sshKeyPass;
				deploySsh.PreDeployCommands = preDeployCommands;
				deploySsh.CopyCertLocation = copyCertLoc;
				deploySsh.CopyKeyLocation = copyKeyLoc;
				deploySsh.PostDeployCommands = postDeployCommands;

				deploySshList.Add(deploySsh);
				DeploySshSettings.Save(deploySshList);

				Utils.Inform("SSH deployment settings saved successfully");
				Close();

				return;
			}

			List<DeploySsh> savedDeploySshList = DeploySshSettings.LoadSshSettings();

			// On a name match, CREATE refuses the duplicate and leaves the form open. UPDATE edits
			// the loaded object in place and saves the whole list, so the entry keeps its
			// position.
			foreach (DeploySsh deploySsh in savedDeploySshList)
			{
				if (deploySsh.ActionName.Equals(curActionName))
				{
					if (mode.Equals("CREATE"))
					{
						actionNameExists = true;
						Utils.Inform(curActionName + " already exists.");
						return;
					}
					else if (mode.Equals("UPDATE"))
					{
						deploySsh.Hostname = hostName;
						deploySsh.Username = username;
						deploySsh.SshKey = sshKey;
						deploySsh.SshKeyPassword = sshKeyPass;
						deploySsh.PreDeployCommands = preDeployCommands;
						deploySsh.CopyCertLocation = copyCertLoc;
						deploySsh.CopyKeyLocation = copyKeyLoc;
						deploySsh.PostDeployCommands = postDeployCommands;

						DeploySshSettings.Save(savedDeploySshList);
						Utils.Inform("SSH deployment settings updated successfully");

						Close();

						return;
					}
				}
 			}

			// Reached when no entry had this name, or one matched under a mode other than CREATE
			// and UPDATE. The new entry is appended to the end of the list.
			if (!actionNameExists)
			{
				DeploySsh deploySsh = new DeploySsh();
				deploySsh.ActionName = curActionName;
				deploySsh.Hostname = hostName;
				deploySsh.Username = username;
				deploySsh.SshKey = sshKey;
				deploySsh.SshKeyPassword = sshKeyPass;
				deploySsh.PreDeployCommands = preDeployCommands;
				deploySsh.CopyCertLocation = copyCertLoc;
				deploySsh.CopyKeyLocation = copyKeyLoc;
				deploySsh.PostDeployCommands = postDeployCommands;

				savedDeploySshList.Add(deploySsh);
				DeploySshSettings.Save(savedDeploySshList);

				Utils.Inform("SSH deployment settings saved successfully");

				Close();

				return;
			}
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

		/// <summary>
		/// Actually deploys the certificate to specified host
		/// </summary>
		private void deploy(string actionName, string hostname, string username, string sshKey, 
							string preDeployCommands, string copyCertLoc, string copyKeyLoc, 
							string postDeployCommands, string sshKeyPass)
		{
			// Disables the form during the blocking network calls. Each early return below calls
			// Wait(false) first so the form is usable again after an error.
			Wait(true);

			StringBuilder messageBuilder = new StringBuilder();

			// The pasted key text is turned into ASCII bytes because PrivateKeyFile reads from a
			// stream.
			using (MemoryStream ms = new MemoryStream(Encoding.ASCII.GetBytes(sshKey)))
			{
				PrivateKeyFile keyFile = null;
				
				// A blank or whitespace-only password means the key is treated as unencrypted.
				// Otherwise the password is passed in to decrypt it.
				if (sshKeyPass == null || sshKeyPass.Trim().Equals(""))
				{
					try
					{
						keyFile = new PrivateKeyFile(ms);
					}
					catch
					{
						Wait(false);

						Utils.Inform("Invalid private key");
						return;
					}
				}
				else
				{
					try
					{
						keyFile = new PrivateKeyFile(ms, sshKeyPass);
					}
					catch
					{
						Wait(false);

						Utils.Inform("Invalid private key or password");
						return;
					}
				}

				var keyFiles = new[] { keyFile };
				// Only public-key authentication is offered to the server.
				var authMethod = new PrivateKeyAuthenticationMethod(username, keyFiles);	
				var connectionInfo = new ConnectionInfo(hostname, username, authMethod);

				// Prep for deployment
				SshClient sshClient = new SshClient(connectionInfo);

				try
				{
					// Connection failures, authentication failures and any other exception are
					// reported separately. Each logs a stack trace and shows a message.
					sshClient.Connect();
				}
				catch (SshConnectionException e)
				{
					Wait(false);

					Logger.LogWithStackTrace("");
					Utils.Inform("Unable to connect using SSH");

					return;
				}
				catch (SshAuthenticationException e)
				{
					Wait(false);

					Logger.LogWithStackTrace("");
					Utils.Inform("Unable to authenticate. Please check your credentials and try again");

					return;
				}
				catch (Exception e)
				{
					Wait(false);

					Logger.LogWithStackTrace("");

					Utils.Inform("Unable to connect using SSH");

					return;
				}

				// Splitting on each '&' turns "a && b" into "a ", "" and " b". The Trim check
				// skips the empty middle piece, so "&&" works as the separator the label asks for.
				string[] preDeploycommands = preDeployCommands.Split("&".ToCharArray());
				
				foreach (string preDeploycommand in preDeploycommands)
				{
					if (!preDeploycommand.Trim().Equals(""))
					{
						messageBuilder.Append("Pre Command : " + preDeploycommand + "\r\n");

						// Each piece runs as its own command on the same connection. Execute
						// returns its output, which is logged whatever the command's outcome.
						SshCommand preCommand = sshClient.CreateCommand(preDeploycommand.Trim());
						string result = preCommand.Execute();
					
						messageBuilder.Append("Result : " + result.Trim() + "\r\n");
					}
				}

				// A second session for file transfer is opened with the same ConnectionInfo, after
				// the pre-deploy commands have run.
				SftpClient sftpClient = new SftpClient(connectionInfo);

				try
				{
					sftpClient.Connect();
				}
				catch (SshConnectionException e)
				{
					Wait(false);

					Logger.LogWithStackTrace("");
					Utils.Inform("Unable to connect using SSH");

					return;
				}
				catch (SshAuthenticationException e)
				{
					Wait(false);

					Logger.LogWithStackTrace("");
					Utils.Inform("Unable to authenticate. Please check your credentials and try again");

					return;
				}
				catch (Exception e)
				{
					Wait(false);

					Logger.LogWithStackTrace("");
					Utils.Inform("Unable to connect using SFTP");

					return;
				}

				// Begin actual deployment

				string pkPem = Utils.getPrivateKey(sslCert);
				// The certificate's raw DER bytes are packed as PEM text. Both PEM strings are
				// uploaded as ASCII bytes.
				string certPem = Utils.packagePemCertificate(sslCert.GetRawCertData());

				var pkInputStream = new MemoryStream(Encoding.ASCII.GetBytes(pkPem));

				try
				{
					// The key is uploaded before the certificate. If the certificate upload then
					// fails, the key file is already on the host. Only permission and
					// path-not-found errors are caught here.
					sftpClient.UploadFile(pkInputStream, copyKeyLoc);

					messageBuilder.Append("\nUploaded private key file to : " + copyKeyLoc + "\r\n");
				}
				catch (SftpPermissionDeniedException ex)
				{
					Wait(false);

					Utils.Inform("No permission to upload key at the specified location");
					return;
				}
				catch (SftpPathNotFoundException ex)
				{
					Wait(false);

					Utils.Inform("Invalid key path");
					return;
				}

				var certInputStream = new MemoryStream(Encoding.ASCII.GetBytes(certPem));
				
				try
				{
					sftpClient.UploadFile(certInputStream, copyCertLoc);

					messageBuilder.Append("Uploaded certificate file to : " + copyCertLoc + "\r\n\n");
				}
				catch (SftpPermissionDeniedException ex)
				{
					Wait(false);

					Utils.Inform("No permission to upload certificate at the specified location");
					return;
				}
				catch (SftpPathNotFoundException ex)
				{
					Wait(false);

					Utils.Inform("Invalid certificate path");
					return;
				}

				// Post-deploy commands are split and skipped by the same rules as the pre-deploy
				// commands.
				string[] postDeploycommands = postDeployCommands.Split("&".ToCharArray());

				if (postDeploycommands == null || postDeploycommands.Length == 0)
				{
					Wait(false);

					Utils.Inform("Use & separator to split post commands");

					return;
				}

				foreach (string postDeploycommand in postDeploycommands)
				{
					if (!postDeploycommand.Trim().Equals(""))
					{
						messageBuilder.Append("Post Command : " + postDeploycommand + "\r\n");

						SshCommand postCommand = sshClient.CreateCommand(postDeploycommand.Trim());
						string result = postCommand.Execute();
		
						messageBuilder.Append("Result : " + result.Trim() + "\r\n");
					}
				}

				// Both clients and streams are closed and disposed only on this successful path,
				// after every command has run.
				sshClient.Disconnect();
				sshClient.Dispose();
						
				pkInputStream.Close();
				pkInputStream.Dispose();

				certInputStream.Close();
				certInputStream.Dispose();

				sftpClient.Disconnect();
				sftpClient.Dispose();

				Wait(false);

				// Shows each command with its trimmed output and both upload destinations in one
				// message.
				Utils.Inform(messageBuilder.ToString());
			}
		}

		/// <summary>
		/// Disabling the form and pumping pending messages with DoEvents lets it repaint in its
		/// waiting state before the caller blocks on network work.
		/// </summary>
		private void Wait(bool wait)
		{
			Enabled = ! wait;
			BringToFront();
			System.Windows.Forms.Application.DoEvents();
			System.Windows.Forms.Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default;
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
		/// <summary>
		/// The Click subscriptions here are the only way btnOk_Click and btnCancel_Click are run.
		/// Labels write "&amp;&amp;" because a single '&amp;' in Label text marks a mnemonic, so
		/// the user sees one '&amp;'.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeploySshForm));
			this.txtPostDeployCommands = new System.Windows.Forms.TextBox();
			this.txtCopyKeyLoc = new System.Windows.Forms.TextBox();
			this.lblCopyKeyLoc = new System.Windows.Forms.Label();
			this.txtCopyCertLoc = new System.Windows.Forms.TextBox();
			this.lblCopyCertLoc = new System.Windows.Forms.Label();
			this.txtPreDeployCommands = new System.Windows.Forms.TextBox();
			this.lblPreDeployCommands = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtSshKeyPass = new System.Windows.Forms.TextBox();
			this.lblSshKeyPass = new System.Windows.Forms.Label();
			this.lblPostDeployCommands = new System.Windows.Forms.Label();
			this.txtSshKey = new System.Windows.Forms.TextBox();
			this.lblSshKey = new System.Windows.Forms.Label();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.lblUsername = new System.Windows.Forms.Label();
			this.txtHostname = new System.Windows.Forms.TextBox();
			this.lblHostname = new System.Windows.Forms.Label();
			this.txtActionName = new System.Windows.Forms.TextBox();
			this.lblActionName = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtPostDeployCommands
			// 
			this.txtPostDeployCommands.Location = new System.Drawing.Point(17, 483);
			this.txtPostDeployCommands.Multiline = true;
			this.txtPostDeployCommands.Name = "txtPostDeployCommands";
			this.txtPostDeployCommands.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtPostDeployCommands.Size = new System.Drawing.Size(518, 108);
			this.txtPostDeployCommands.TabIndex = 16;
			// 
			// txtCopyKeyLoc
			// 
			this.txtCopyKeyLoc.Location = new System.Drawing.Point(167, 435);
			this.txtCopyKeyLoc.Name = "txtCopyKeyLoc";
			this.txtCopyKeyLoc.Size = new System.Drawing.Size(368, 22);
			this.txtCopyKeyLoc.TabIndex = 14;
			// 
			// lblCopyKeyLoc
			// 
			this.lblCopyKeyLoc.AutoSize = true;
			this.lblCopyKeyLoc.Location = new System.Drawing.Point(16, 439);
			this.lblCopyKeyLoc.Name = "lblCopyKeyLoc";
			this.lblCopyKeyLoc.Size = new System.Drawing.Size(115, 13);
			this.lblCopyKeyLoc.TabIndex = 13;
			this.lblCopyKeyLoc.Text = "Copy key to location:";
			// 
			// txtCopyCertLoc
			// 
			this.txtCopyCertLoc.Location = new System.Drawing.Point(167, 407);
			this.txtCopyCertLoc.Name = "txtCopyCertLoc";
			this.txtCopyCertLoc.Size = new System.Drawing.Size(368, 22);
			this.txtCopyCertLoc.TabIndex = 12;
			// 
			// lblCopyCertLoc
			// 
			this.lblCopyCertLoc.AutoSize = true;
			this.lblCopyCertLoc.Location = new System.Drawing.Point(16, 411);
			this.lblCopyCertLoc.Name = "lblCopyCertLoc";
			this.lblCopyCertLoc.Size = new System.Drawing.Size(148, 13);
			this.lblCopyCertLoc.TabIndex = 11;
			this.lblCopyCertLoc.Text = "Copy certificate to location:";
			// 
			// txtPreDeployCommands
			// 
			this.txtPreDeployCommands.Location = new System.Drawing.Point(17, 291);
			this.txtPreDeployCommands.Multiline = true;
			this.txtPreDeployCommands.Name = "txtPreDeployCommands";
			this.txtPreDeployCommands.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtPreDeployCommands.Size = new System.Drawing.Size(518, 108);
			this.txtPreDeployCommands.TabIndex = 10;
			// 
			// lblPreDeployCommands
			// 
			this.lblPreDeployCommands.AutoSize = true;
			this.lblPreDeployCommands.Location = new System.Drawing.Point(14, 272);
			this.lblPreDeployCommands.Name = "lblPreDeployCommands";
			this.lblPreDeployCommands.Size = new System.Drawing.Size(330, 13);
			this.lblPreDeployCommands.TabIndex = 9;
			this.lblPreDeployCommands.Text = "Pre-deploy commands (Use && operator to separate commands):";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.txtSshKeyPass);
			this.groupBox1.Controls.Add(this.lblSshKeyPass);
			this.groupBox1.Controls.Add(this.txtPostDeployCommands);
			this.groupBox1.Controls.Add(this.lblPostDeployCommands);
			this.groupBox1.Controls.Add(this.txtCopyKeyLoc);
			this.groupBox1.Controls.Add(this.lblCopyKeyLoc);
			this.groupBox1.Controls.Add(this.txtCopyCertLoc);
			this.groupBox1.Controls.Add(this.lblCopyCertLoc);
			this.groupBox1.Controls.Add(this.txtPreDeployCommands);
			this.groupBox1.Controls.Add(this.lblPreDeployCommands);
			this.groupBox1.Controls.Add(this.txtSshKey);
			this.groupBox1.Controls.Add(this.lblSshKey);
			this.groupBox1.Controls.Add(this.txtUsername);
			this.groupBox1.Controls.Add(this.lblUsername);
			this.groupBox1.Controls.Add(this.txtHostname);
			this.groupBox1.Controls.Add(this.lblHostname);
			this.groupBox1.Controls.Add(this.txtActionName);
			this.groupBox1.Controls.Add(this.lblActionName);
			this.groupBox1.Location = new System.Drawing.Point(2, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(546, 604);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Deployment Information";
			// 
			// txtSshKeyPass
			// 
			this.txtSshKeyPass.Location = new System.Drawing.Point(166, 242);
			this.txtSshKeyPass.Name = "txtSshKeyPass";
			this.txtSshKeyPass.PasswordChar = '*';
			this.txtSshKeyPass.Size = new System.Drawing.Size(368, 22);
			this.txtSshKeyPass.TabIndex = 18;
			// 
			// lblSshKeyPass
			// 
			this.lblSshKeyPass.AutoSize = true;
			this.lblSshKeyPass.Location = new System.Drawing.Point(15, 246);
			this.lblSshKeyPass.Name = "lblSshKeyPass";
			this.lblSshKeyPass.Size = new System.Drawing.Size(103, 13);
			this.lblSshKeyPass.TabIndex = 17;
			this.lblSshKeyPass.Text = "SSH key password:";
			// 
			// lblPostDeployCommands
			// 
			this.lblPostDeployCommands.AutoSize = true;
			this.lblPostDeployCommands.Location = new System.Drawing.Point(14, 467);
			this.lblPostDeployCommands.Name = "lblPostDeployCommands";
			this.lblPostDeployCommands.Size = new System.Drawing.Size(336, 13);
			this.lblPostDeployCommands.TabIndex = 15;
			this.lblPostDeployCommands.Text = "Post-deploy commands (Use && operator to separate commands):";
			// 
			// txtSshKey
			// 
			this.txtSshKey.Location = new System.Drawing.Point(17, 125);
			this.txtSshKey.Multiline = true;
			this.txtSshKey.Name = "txtSshKey";
			this.txtSshKey.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtSshKey.Size = new System.Drawing.Size(518, 108);
			this.txtSshKey.TabIndex = 8;
			// 
			// lblSshKey
			// 
			this.lblSshKey.AutoSize = true;
			this.lblSshKey.Location = new System.Drawing.Point(16, 109);
			this.lblSshKey.Name = "lblSshKey";
			this.lblSshKey.Size = new System.Drawing.Size(50, 13);
			this.lblSshKey.TabIndex = 7;
			this.lblSshKey.Text = "SSH Key:";
			// 
			// txtUsername
			// 
			this.txtUsername.Location = new System.Drawing.Point(92, 77);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(443, 22);
			this.txtUsername.TabIndex = 6;
			// 
			// lblUsername
			// 
			this.lblUsername.AutoSize = true;
			this.lblUsername.Location = new System.Drawing.Point(14, 81);
			this.lblUsername.Name = "lblUsername";
			this.lblUsername.Size = new System.Drawing.Size(61, 13);
			this.lblUsername.TabIndex = 5;
			this.lblUsername.Text = "Username:";
			// 
			// txtHostname
			// 
			this.txtHostname.Location = new System.Drawing.Point(92, 49);
			this.txtHostname.Name = "txtHostname";
			this.txtHostname.Size = new System.Drawing.Size(443, 22);
			this.txtHostname.TabIndex = 4;
			// 
			// lblHostname
			// 
			this.lblHostname.AutoSize = true;
			this.lblHostname.Location = new System.Drawing.Point(14, 53);
			this.lblHostname.Name = "lblHostname";
			this.lblHostname.Size = new System.Drawing.Size(62, 13);
			this.lblHostname.TabIndex = 3;
			this.lblHostname.Text = "Hostname:";
			// 
			// txtActionName
			// 
			this.txtActionName.Location = new System.Drawing.Point(92, 21);
			this.txtActionName.Name = "txtActionName";
			this.txtActionName.Size = new System.Drawing.Size(443, 22);
			this.txtActionName.TabIndex = 2;
			// 
			// lblActionName
			// 
			this.lblActionName.AutoSize = true;
			this.lblActionName.Location = new System.Drawing.Point(14, 25);
			this.lblActionName.Name = "lblActionName";
			this.lblActionName.Size = new System.Drawing.Size(75, 13);
			this.lblActionName.TabIndex = 1;
			this.lblActionName.Text = "Action Name:";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(473, 618);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(396, 618);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 5;
			this.btnOk.Text = "Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// DeploySshForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(557, 650);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeploySshForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Certificate Deployment Using SSH";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

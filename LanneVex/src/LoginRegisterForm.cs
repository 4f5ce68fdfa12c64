/*
 * Logs a user in through the account API and switches the program's settings files to that user's
 * team. Login sends the typed login and password as query parameters of a GET to users/login and
 * reads the JSON reply as a dictionary. It then either reports the errors, or fills both result
 * properties, records the team through UseTeamFiles and closes with DialogResult OK. Logout nulls
 * both properties before closing, while Cancel closes and leaves them as they were.
 */
using LanneVex.Core.API;
using RestSharp;
using RestSharp.Serialization.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// Logs in to the DormeNix account. UserLoginRequestData / UserLoginResponseData hold the login
    /// and the default team's keys afterwards, or null when cancelled or logged out. Opened with the
    /// current login it logs out, or in as another user.
    /// </summary>
    public class LoginRegisterForm : Form
    {
        #region Variables

        private IContainer components;

        private Label lblInfo;
        private Label lblLogin;
        private TextBox txLogin;
        private Label lblPassword;
        private TextBox txPassword;
        private Button btnLogin;
        private Button btnLogout;
        private Button btnCancel;

        public API.UserLoginRequest UserLoginRequestData { get; set; }
        public API.UserLoginResponse UserLoginResponseData { get; set; }

        #endregion

        #region Constructors

        public LoginRegisterForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opened by a form that needs the account's keys before it can go on.
        /// </summary>
        public LoginRegisterForm(bool loginNeeded) : this()
        {
            if (loginNeeded)
                lblInfo.Text = "Please log in to your DormeNix account to continue.";
        }

        /// <summary>
        /// Opened while logged in: Logout clears the login, Login switches to another user and
        /// Cancel keeps the current one.
        /// </summary>
        public LoginRegisterForm(API.UserLoginRequest request, API.UserLoginResponse response) : this()
        {
            // Preset so that closing by Cancel or Escape hands the same login back to the caller.
            UserLoginRequestData = request;
            UserLoginResponseData = response;
            btnLogout.Visible = true;
            Text = "Logout / Switch User";
            if (response != null)
                lblInfo.Text = string.Format("Logged in as {0} (account {1}). Log out, or log in as another user.", response.Login, response.AccountNumber);
        }

        #endregion

        #region Events

        private void btnLogin_Click(object sender, EventArgs e)
        {
            var client = new RestClient(Utils.TestApiAddress());
            var request = new RestRequest("users/login", Method.GET);
            // 10000 ms, i.e. 10 seconds; a timeout leaves Data null and ends in the connection
            // error below.
            request.Timeout = 10000;
            request.AddQueryParameter("login", txLogin.Text);
            request.AddQueryParameter("password", txPassword.Text);

            // Execute blocks the UI thread, so the form is disabled first and re-enabled right
            // after.
            Wait(true);
            IRestResponse<Dictionary<string, object>> response = client.Execute<Dictionary<string, object>>(request);
            Wait(false);
            Dictionary<string, object> res = response.Data;

            // Null when there was no reply or the body did not parse as a JSON object.
            if (res == null)
            {
                Utils.Error("Failed to connect to DormeNix server or request timed out");
                return;
            }

            // A reply without account_key counts as a failed login, whatever else it holds.
            if (!res.ContainsKey("account_key"))
            {
                // The server's "errors": {"field": ["message"]} are read into Error and formatted by GetErrors.
                var failed = new API.UserLoginResponse();
                if (res.ContainsKey("errors"))
                    failed.ErrorContainer = new JsonSerializer { RootElement = "errors" }.Deserialize<Error>(response);
                Utils.Error(failed.HasErrors() ? failed.GetErrors() : "Response Code : " + res["response_code"] + " - Reponse message : " + res["message"]);
                return;
            }

            // The password is kept because UseTeamFiles stores it when it creates the user's file.
            UserLoginRequestData = new API.UserLoginRequest { Login = txLogin.Text, Password = txPassword.Text };
            // Every key read here must be in the reply; the dictionary indexer throws on a missing
            // one.
            UserLoginResponseData = new API.UserLoginResponse
            {
                Login = res["login"].ToString(),
                AccountNumber = res["acct_number"].ToString(),
                AccountKey = res["account_key"].ToString(),
                SecretKey = res["secret_key"].ToString(),
                AvailableFunds = res["available_funds"].ToString(),
                UserTeamCount = Convert.ToInt32(res["user_team_count"])
            };

            UseTeamFiles(UserLoginRequestData, UserLoginResponseData, res["company_name"].ToString());

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Points the settings at the team's own files and keeps the team in the user's file, as
        /// MainForm's Switch Team does: &lt;hostname.bin&gt;/teams/&lt;account&gt;.bin and -tools.bin,
        /// &lt;hostname.bin&gt;/users/&lt;login&gt;.bin.
        /// </summary>
        private static void UseTeamFiles(API.UserLoginRequest login, API.UserLoginResponse team, string companyName)
        {
            string apiUrlBase = File.ReadAllText("hostname.bin");
            string userFile = apiUrlBase + "/users/" + login.Login + ".bin";

            // Static fields: the switch holds for the whole program, not just this form.
            Settings.protoBufFileName = apiUrlBase + "/teams/" + team.AccountNumber + ".bin";
            Settings.settingsFileName = apiUrlBase + "/teams/" + team.AccountNumber + "-tools.bin";

            // Only the first account in the file is used; a missing file starts a list with this
            // login and no teams.
            List<DTO.Account> accounts = File.Exists(userFile) ? Helpers.UserSettings.LoadAccounts(userFile)
                : new List<DTO.Account> { new DTO.Account { UserName = login.Login, Password = login.Password, Teams = new List<DTO.Team>() } };
            // Teams are matched by AccountNumber; a team already listed keeps its stored keys and
            // the file is not rewritten.
            if (!accounts[0].Teams.Exists(t => t.AccountNumber == team.AccountNumber))
            {
                accounts[0].Teams.Add(new DTO.Team { CompanyName = companyName, AccountNumber = team.AccountNumber, AccountKey = team.AccountKey, SecretKey = team.SecretKey });
                Helpers.UserSettings.Save(accounts, userFile);
            }
            // Done after the file names are switched; a team with no settings file yet gets one
            // entry with a fixed RequestId and an empty CertificateStatus.
            if (!File.Exists(Settings.protoBufFileName))
                Settings.AddSetting(new SettingValue() { RequestId = "dummy-request-id-123", CertificateStatus = "" });
        }

        /// <summary>
        /// No DialogResult is set, so the caller tells logout from Cancel by the two null
        /// properties.
        /// </summary>
        private void btnLogout_Click(object sender, EventArgs e)
        {
            UserLoginRequestData = null;
            UserLoginResponseData = null;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// DoEvents lets the disabled state paint before the blocking request, and Cursor.Current
        /// then shows the wait cursor until it is reset.
        /// </summary>
        private void Wait(bool wait)
        {
            Enabled = !wait;
            Application.DoEvents();
            Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default;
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

        /// <summary>
        /// btnLogout starts hidden, and only the logged-in constructor shows it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblLogin = new System.Windows.Forms.Label();
            this.txLogin = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txPassword = new System.Windows.Forms.TextBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.btnLogout = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(12, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(330, 30);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "Log in with your DormeNix account.";
            // 
            // lblLogin
            // 
            this.lblLogin.AutoSize = true;
            this.lblLogin.Location = new System.Drawing.Point(12, 48);
            this.lblLogin.Name = "lblLogin";
            this.lblLogin.Size = new System.Drawing.Size(60, 13);
            this.lblLogin.TabIndex = 1;
            this.lblLogin.Text = "Login";
            // 
            // txLogin
            // 
            this.txLogin.Location = new System.Drawing.Point(90, 45);
            this.txLogin.Name = "txLogin";
            this.txLogin.Size = new System.Drawing.Size(252, 20);
            this.txLogin.TabIndex = 2;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 77);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(60, 13);
            this.lblPassword.TabIndex = 3;
            this.lblPassword.Text = "Password";
            // 
            // txPassword
            // 
            this.txPassword.Location = new System.Drawing.Point(90, 74);
            this.txPassword.Name = "txPassword";
            this.txPassword.Size = new System.Drawing.Size(252, 20);
            this.txPassword.TabIndex = 4;
            this.txPassword.UseSystemPasswordChar = true;
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(186, 110);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(75, 23);
            this.btnLogin.TabIndex = 5;
            this.btnLogin.Text = "Login";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // btnLogout
            // 
            this.btnLogout.Location = new System.Drawing.Point(105, 110);
            this.btnLogout.Name = "btnLogout";
            this.btnLogout.Size = new System.Drawing.Size(75, 23);
            this.btnLogout.TabIndex = 6;
            this.btnLogout.Text = "Logout";
            this.btnLogout.UseVisualStyleBackColor = true;
            this.btnLogout.Visible = false;
            this.btnLogout.Click += new System.EventHandler(this.btnLogout_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(267, 110);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // LoginRegisterForm
            // 
            this.AcceptButton = this.btnLogin;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 145);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnLogout);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.txPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txLogin);
            this.Controls.Add(this.lblLogin);
            this.Controls.Add(this.lblInfo);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginRegisterForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Customer Login";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

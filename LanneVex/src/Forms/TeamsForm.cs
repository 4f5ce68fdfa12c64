/*
 * Lets a user who belongs to several team accounts pick one and fetches that team's API keys. The
 * constructor lists the Hashtables passed in and preselects a team. OK calls the
 * users/get_team_keys endpoint with the login, password and chosen account number. On success the
 * results go into the public static fields and the form closes, and the caller reads those statics
 * after the dialog. Because the statics are shared by all instances, each new form resets
 * isSuccess first.
 */
using RestSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    /// <summary>
    /// Lists the user's teams (Hashtables with acct_number, company_name, is_default_team from
    /// users/get_teams) and fetches the chosen team's keys. The statics hold the choice for
    /// MainForm; isSuccess is false when cancelled.
    /// </summary>
    public class TeamsForm : Form
    {
        /// <summary>
        /// Becomes true only after keys are received; the constructor and Cancel reset it to false.
        /// </summary>
        public static bool isSuccess;
        public static string selectedAccountNumber;
        public static string selectedCompanyName;
        public static string accountKey;
        public static string secretKey;

        private IContainer components;

        private Label lblTeams;
        private ListBox lbTeams;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Kept in list order so a ListBox index maps straight back to its Hashtable in
        /// btnOK_Click.
        /// </summary>
        private ArrayList teams;
        private string login;
        private string password;

        public TeamsForm(ArrayList teams, string login, string password)
        {
            InitializeComponent();
            isSuccess = false;
            this.teams = teams;
            this.login = login;
            this.password = password;

            foreach (Hashtable team in teams)
            {
                lbTeams.Items.Add(team["company_name"] + " (" + team["acct_number"] + ")" + (team["is_default_team"].Equals("True") ? " - default team" : ""));
                // A team whose account number matches the logged-in account always takes the
                // selection; otherwise the first default team does, but only while nothing is
                // selected yet. Example: teams [A default, B current] selects A, then B; [B
                // current, A default] selects B and keeps it.
                if (team["acct_number"].Equals(MainForm.userLoginResponse?.AccountNumber) || (lbTeams.SelectedIndex < 0 && team["is_default_team"].Equals("True")))
                    lbTeams.SelectedIndex = lbTeams.Items.Count - 1;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Double-clicking the list also lands here, possibly with no item selected.
            if (lbTeams.SelectedIndex < 0)
            {
                Utils.Warn("Please select a team.");
                return;
            }
            Hashtable team = (Hashtable)teams[lbTeams.SelectedIndex];

            var client = new RestClient(Utils.TestApiAddress());
            var request = new RestRequest("users/get_team_keys", Method.GET);
            // RestSharp timeouts are in milliseconds, so this is 10 seconds.
            request.Timeout = 10000;
            request.AddQueryParameter("login", login);
            request.AddQueryParameter("password", password);
            request.AddQueryParameter("acct_number", team["acct_number"].ToString());
            Dictionary<string, object> res = client.Execute<Dictionary<string, object>>(request).Data;

            // Data is null when the call fails, times out or the body does not deserialize into a
            // dictionary.
            if (res == null)
            {
                Utils.Error("Failed to connect to DormeNix server or request timed out");
                return;
            }
            if (res.ContainsKey("account_key"))
            {
                selectedAccountNumber = team["acct_number"].ToString();
                selectedCompanyName = team["company_name"].ToString();
                accountKey = res["account_key"].ToString();
                secretKey = res["secret_key"].ToString();
                isSuccess = true;
                Close();
            }
            else if (res.ContainsKey("errors"))
            {
                // Errors arrive as a map from field name to an array of messages; only the first
                // message found is shown before returning, and the form stays open.
                foreach (KeyValuePair<string, object> error in (Dictionary<string, object>)res["errors"])
                {
                    foreach (object errorValue in (JsonArray)error.Value)
                    {
                        Utils.Error(error.Key + " : " + errorValue + "\r\n");
                        return;
                    }
                }
            }
            else
            {
                // Neither keys nor errors: the server's code and message are shown and the form
                // stays open.
                Utils.Error("Response Code : " + res["response_code"] + " - Reponse message : " + res["message"]);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            isSuccess = false;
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
            this.lblTeams = new System.Windows.Forms.Label();
            this.lbTeams = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTeams
            // 
            this.lblTeams.AutoSize = true;
            this.lblTeams.Location = new System.Drawing.Point(12, 9);
            this.lblTeams.Name = "lblTeams";
            this.lblTeams.Size = new System.Drawing.Size(150, 13);
            this.lblTeams.TabIndex = 0;
            this.lblTeams.Text = "Select the team to work with:";
            // 
            // lbTeams
            // 
            this.lbTeams.Location = new System.Drawing.Point(12, 28);
            this.lbTeams.Name = "lbTeams";
            this.lbTeams.Size = new System.Drawing.Size(330, 108);
            this.lbTeams.TabIndex = 1;
            this.lbTeams.DoubleClick += new System.EventHandler(this.btnOK_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(186, 146);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(267, 146);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // TeamsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 181);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbTeams);
            this.Controls.Add(this.lblTeams);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TeamsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Switch Team";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

/*
 * Edits the IIS SSL sync schedule kept in IisSslMonitorSettings.bin, a path resolved against the
 * current working directory. The constructor builds the controls, replaces the Off / 24-hour
 * defaults with the file's contents when the file exists, and copies the values into the controls.
 * Save copies them back, writes the logged-in team's keys to TeamMonitorSettings.bin, then writes
 * the schedule file, and closes the form only if that last write succeeds.
 */
using LanneVex.DTO;
using LanneVex.Helpers;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// The agent's schedule for syncing the SSL certificates bound in IIS: on or off, every how
    /// many hours, and a one-time run. The agent reads the same file and records the last scan.
    /// </summary>
    public class IisSslMonitorConfigForm : Form
    {
        #region Variables

        private const string IisSslMonitorSettingsFilename = "IisSslMonitorSettings.bin";

        private IContainer components;

        private CheckBox chkStatus;
        private Label lblInterval;
        private NumericUpDown nudInterval;
        private Label lblHours;
        private Label lblOneTime;
        private DateTimePicker dtpOneTime;
        private Label lblLastScanned;
        private Label lblLastScannedTime;
        private Button btnSave;
        private Button btnCancel;

        /// <summary>
        /// Defaults used only when no settings file exists yet.
        /// </summary>
        private IisSslMonitorConfiguration config = new IisSslMonitorConfiguration { Status = "Off", Interval = 24 };

        #endregion

        #region Constructors

        public IisSslMonitorConfigForm()
        {
            InitializeComponent();

            if (File.Exists(IisSslMonitorSettingsFilename))
            {
                config = IisSslMonitorSettings.LoadIisSslMonitorSettings(IisSslMonitorSettingsFilename);
            }

            chkStatus.Checked = config.Status == "On";
            // The loaded Interval must lie in the control's 0 to 720 range, or NumericUpDown
            // throws.
            nudInterval.Value = config.Interval;
            // No one-time run is kept as DateTime.MinValue, shown as an unchecked date.
            dtpOneTime.Checked = config.oneTime != DateTime.MinValue;
            // DateTime.MinValue is below the picker's MinDate, so Value is assigned only when a
            // run is stored.
            if (dtpOneTime.Checked)
                dtpOneTime.Value = config.oneTime;
            lblLastScannedTime.Text = config.lastScannedTime == DateTime.MinValue ? "Never" : config.lastScannedTime.ToString();
        }

        #endregion

        #region Events

        private void btnSave_Click(object sender, EventArgs e)
        {
            // lastScannedTime is the agent's: it is kept as loaded.
            config.Status = chkStatus.Checked ? "On" : "Off";
            // The cast drops any fraction of the decimal Value.
            config.Interval = (int)nudInterval.Value;
            // An unchecked picker is stored as DateTime.MinValue, the same marker the constructor
            // reads.
            config.oneTime = dtpOneTime.Checked ? dtpOneTime.Value : DateTime.MinValue;

            // The agent syncs with the team logged in when the sync is saved.
            if (MainForm.userLoginResponse != null)
                TeamMonitorSettings.Save(new MonitorTeam { AccountKey = MainForm.userLoginResponse.AccountKey, SecretKey = MainForm.userLoginResponse.SecretKey, LanneVexRef = MainForm.userLoginResponse.AccountNumber }, "TeamMonitorSettings.bin");
            // The team file is written before this call and whatever it returns; on failure the
            // form stays open with the entered values.
            if (IisSslMonitorSettings.Save(config, IisSslMonitorSettingsFilename))
            {
                Utils.Inform("IIS SSL sync settings saved successfully");
                Close();
            }
            else
            {
                Utils.Error("Failed to save the IIS SSL sync settings!");
            }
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

        /// <summary>
        /// The ranges set here bound what Save can store: Interval runs from 0 (the default
        /// Minimum) to 720.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkStatus = new System.Windows.Forms.CheckBox();
            this.lblInterval = new System.Windows.Forms.Label();
            this.nudInterval = new System.Windows.Forms.NumericUpDown();
            this.lblHours = new System.Windows.Forms.Label();
            this.lblOneTime = new System.Windows.Forms.Label();
            this.dtpOneTime = new System.Windows.Forms.DateTimePicker();
            this.lblLastScanned = new System.Windows.Forms.Label();
            this.lblLastScannedTime = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // chkStatus
            // 
            this.chkStatus.AutoSize = true;
            this.chkStatus.Location = new System.Drawing.Point(12, 12);
            this.chkStatus.Name = "chkStatus";
            this.chkStatus.Size = new System.Drawing.Size(220, 17);
            this.chkStatus.TabIndex = 0;
            this.chkStatus.Text = "Sync the SSL certificates bound in IIS";
            this.chkStatus.UseVisualStyleBackColor = true;
            // 
            // lblInterval
            // 
            this.lblInterval.AutoSize = true;
            this.lblInterval.Location = new System.Drawing.Point(12, 41);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.Size = new System.Drawing.Size(60, 13);
            this.lblInterval.TabIndex = 1;
            this.lblInterval.Text = "Sync every";
            // 
            // nudInterval
            // 
            this.nudInterval.Location = new System.Drawing.Point(110, 38);
            this.nudInterval.Maximum = new decimal(new int[] { 720, 0, 0, 0 });
            this.nudInterval.Name = "nudInterval";
            this.nudInterval.Size = new System.Drawing.Size(60, 22);
            this.nudInterval.TabIndex = 2;
            // 
            // lblHours
            // 
            this.lblHours.AutoSize = true;
            this.lblHours.Location = new System.Drawing.Point(176, 41);
            this.lblHours.Name = "lblHours";
            this.lblHours.Size = new System.Drawing.Size(150, 13);
            this.lblHours.TabIndex = 3;
            this.lblHours.Text = "hours (0: the one-time run only)";
            // 
            // lblOneTime
            // 
            this.lblOneTime.AutoSize = true;
            this.lblOneTime.Location = new System.Drawing.Point(12, 69);
            this.lblOneTime.Name = "lblOneTime";
            this.lblOneTime.Size = new System.Drawing.Size(75, 13);
            this.lblOneTime.TabIndex = 4;
            this.lblOneTime.Text = "One-time run";
            // 
            // dtpOneTime
            // 
            this.dtpOneTime.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpOneTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpOneTime.Location = new System.Drawing.Point(110, 66);
            this.dtpOneTime.Name = "dtpOneTime";
            this.dtpOneTime.ShowCheckBox = true;
            this.dtpOneTime.Size = new System.Drawing.Size(160, 22);
            this.dtpOneTime.TabIndex = 5;
            // 
            // lblLastScanned
            // 
            this.lblLastScanned.AutoSize = true;
            this.lblLastScanned.Location = new System.Drawing.Point(12, 97);
            this.lblLastScanned.Name = "lblLastScanned";
            this.lblLastScanned.Size = new System.Drawing.Size(75, 13);
            this.lblLastScanned.TabIndex = 6;
            this.lblLastScanned.Text = "Last scanned";
            // 
            // lblLastScannedTime
            // 
            this.lblLastScannedTime.AutoSize = true;
            this.lblLastScannedTime.Location = new System.Drawing.Point(110, 97);
            this.lblLastScannedTime.Name = "lblLastScannedTime";
            this.lblLastScannedTime.Size = new System.Drawing.Size(35, 13);
            this.lblLastScannedTime.TabIndex = 7;
            this.lblLastScannedTime.Text = "Never";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(194, 124);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(275, 124);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // IisSslMonitorConfigForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(364, 159);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblLastScannedTime);
            this.Controls.Add(this.lblLastScanned);
            this.Controls.Add(this.dtpOneTime);
            this.Controls.Add(this.lblOneTime);
            this.Controls.Add(this.lblHours);
            this.Controls.Add(this.nudInterval);
            this.Controls.Add(this.lblInterval);
            this.Controls.Add(this.chkStatus);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IisSslMonitorConfigForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sync IIS SSL Certificates Settings";
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

namespace LanneVex
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pbYouTube = new System.Windows.Forms.PictureBox();
            this.pbLinkedIn = new System.Windows.Forms.PictureBox();
            this.pbTwitter = new System.Windows.Forms.PictureBox();
            this.pbFacebook = new System.Windows.Forms.PictureBox();
            this.pbEmail = new System.Windows.Forms.PictureBox();
            this.lblGetInTouch = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.pnlList = new System.Windows.Forms.Panel();
            this.lvCert = new LanneVex.ListViewEx();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chIssuer = new System.Windows.Forms.ColumnHeader();
            this.chExpiration = new System.Windows.Forms.ColumnHeader();
            this.chSerial = new System.Windows.Forms.ColumnHeader();
            this.chFriendlyName = new System.Windows.Forms.ColumnHeader();
            this.cmOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsCSR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsDeploySsh = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSepDeploySsh = new System.Windows.Forms.ToolStripSeparator();
            this.tsExport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBindSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsBindToIIS = new System.Windows.Forms.ToolStripMenuItem();
            this.tsFriendlyName = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSetReminder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCheckAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCheckNone = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCheckSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsCheckDeleteChecked = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMatcherSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsMatcher = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMatchWithPrivateKey = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMatchWithCsr = new System.Windows.Forms.ToolStripMenuItem();
            this.tsProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.tsServerCert = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSslDiag = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDiagSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsDiagViewCSR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCompleteCsr = new System.Windows.Forms.ToolStripMenuItem();
            this.tsPending = new System.Windows.Forms.ToolStripMenuItem();
            this.tsImportSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsImport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsImportPK = new System.Windows.Forms.ToolStripMenuItem();
            this.tsImportPKSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsInstallIntermediateCerts = new System.Windows.Forms.ToolStripMenuItem();
            this.tsConvertCert = new System.Windows.Forms.ToolStripMenuItem();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblDesc = new System.Windows.Forms.Label();
            this.tsSubscribe = new System.Windows.Forms.ToolStripMenuItem();
            this.tsUnsubscribe = new System.Windows.Forms.ToolStripMenuItem();
            this.cmCSR = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsViewCSR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsViewAttCerts = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSendToCA = new System.Windows.Forms.ToolStripMenuItem();
            this.tsValidationInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsInstallCert = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExportPK = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSepCSR = new System.Windows.Forms.ToolStripSeparator();
            this.tsDeleteCSR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSepBindSsh = new System.Windows.Forms.ToolStripSeparator();
            this.tsBindSsh = new System.Windows.Forms.ToolStripMenuItem();
            this.tsUnbindSsh = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCheckCSR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCheckAllCSR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCheckNoneCSR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCheckSepCSR = new System.Windows.Forms.ToolStripSeparator();
            this.tsDeleteCheckedCSR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsGenCsr = new System.Windows.Forms.ToolStripMenuItem();
            this.tsGenSelfSignedSSL = new System.Windows.Forms.ToolStripMenuItem();
            this.tsGenCodeSignCsr = new System.Windows.Forms.ToolStripMenuItem();
            this.tsGenSelfSignedCS = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCodeSignSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsCodeSign = new System.Windows.Forms.ToolStripMenuItem();
            this.dlgSave = new System.Windows.Forms.SaveFileDialog();
            this.tsSendLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDebugSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsRemoveFiddlerCerts = new System.Windows.Forms.ToolStripMenuItem();
            this.tsHelpSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
            this.cbStoreName = new System.Windows.Forms.ComboBox();
            this.lblStoreName = new System.Windows.Forms.Label();
            this.cbStoreLoc = new System.Windows.Forms.ComboBox();
            this.lblStoreLocation = new System.Windows.Forms.Label();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.lblLanneVexMode = new System.Windows.Forms.Label();
            this.pnlMenu = new System.Windows.Forms.Panel();
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.miMain = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAccountSwitchUser = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAccountLogin = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAccountSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsSwitchTeam = new System.Windows.Forms.ToolStripMenuItem();
            this.tsOrdersVouchers = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExitSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsExit = new System.Windows.Forms.ToolStripMenuItem();
            this.miGenerate = new System.Windows.Forms.ToolStripMenuItem();
            this.miManage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsGenSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsConvertCertSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsGenMerge = new System.Windows.Forms.ToolStripMenuItem();
            this.yubiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateKeyPairToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.orderCertificateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keyPairAttestationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importCertificateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miCodeSign = new System.Windows.Forms.ToolStripMenuItem();
            this.importCertificateUSBTokenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.lanneVexAgentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsApiUrlSep = new System.Windows.Forms.ToolStripSeparator();
            this.lanneVexApiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.apiUrlProductionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.apiUrlTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.apiUrlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.iISSSLCertMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.advancedSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sSHDeploymentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.miDiag = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCertMatcher = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMatchPk = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMatchCsr = new System.Windows.Forms.ToolStripMenuItem();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.miReminders = new System.Windows.Forms.ToolStripMenuItem();
            this.lblTestMode = new System.Windows.Forms.Label();
            this.pnlButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbYouTube)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLinkedIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTwitter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFacebook)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbEmail)).BeginInit();
            this.pnlList.SuspendLayout();
            this.cmOptions.SuspendLayout();
            this.cmCSR.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.pnlMenu.SuspendLayout();
            this.mnuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.pbYouTube);
            this.pnlButtons.Controls.Add(this.pbLinkedIn);
            this.pnlButtons.Controls.Add(this.pbTwitter);
            this.pnlButtons.Controls.Add(this.pbFacebook);
            this.pnlButtons.Controls.Add(this.pbEmail);
            this.pnlButtons.Controls.Add(this.lblGetInTouch);
            this.pnlButtons.Controls.Add(this.btnExit);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 400);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(974, 50);
            this.pnlButtons.TabIndex = 3;
            // 
            // pbYouTube
            // 
            this.pbYouTube.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbYouTube.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbYouTube.Image = ((System.Drawing.Image)(resources.GetObject("pbYouTube.Image")));
            this.pbYouTube.Location = new System.Drawing.Point(525, 13);
            this.pbYouTube.Name = "pbYouTube";
            this.pbYouTube.Size = new System.Drawing.Size(24, 24);
            this.pbYouTube.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbYouTube.TabIndex = 6;
            this.pbYouTube.TabStop = false;
            this.toolTip.SetToolTip(this.pbYouTube, "YouTube");
            this.pbYouTube.Click += new System.EventHandler(this.btnSocialMedia_Click);
            // 
            // pbLinkedIn
            // 
            this.pbLinkedIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbLinkedIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbLinkedIn.Image = ((System.Drawing.Image)(resources.GetObject("pbLinkedIn.Image")));
            this.pbLinkedIn.Location = new System.Drawing.Point(491, 13);
            this.pbLinkedIn.Name = "pbLinkedIn";
            this.pbLinkedIn.Size = new System.Drawing.Size(24, 24);
            this.pbLinkedIn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbLinkedIn.TabIndex = 5;
            this.pbLinkedIn.TabStop = false;
            this.toolTip.SetToolTip(this.pbLinkedIn, "LinkedIn");
            this.pbLinkedIn.Click += new System.EventHandler(this.btnSocialMedia_Click);
            // 
            // pbTwitter
            // 
            this.pbTwitter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbTwitter.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbTwitter.Image = ((System.Drawing.Image)(resources.GetObject("pbTwitter.Image")));
            this.pbTwitter.Location = new System.Drawing.Point(457, 13);
            this.pbTwitter.Name = "pbTwitter";
            this.pbTwitter.Size = new System.Drawing.Size(24, 24);
            this.pbTwitter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbTwitter.TabIndex = 4;
            this.pbTwitter.TabStop = false;
            this.toolTip.SetToolTip(this.pbTwitter, "Twitter");
            this.pbTwitter.Click += new System.EventHandler(this.btnSocialMedia_Click);
            // 
            // pbFacebook
            // 
            this.pbFacebook.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbFacebook.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbFacebook.Image = ((System.Drawing.Image)(resources.GetObject("pbFacebook.Image")));
            this.pbFacebook.Location = new System.Drawing.Point(423, 13);
            this.pbFacebook.Name = "pbFacebook";
            this.pbFacebook.Size = new System.Drawing.Size(24, 24);
            this.pbFacebook.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbFacebook.TabIndex = 3;
            this.pbFacebook.TabStop = false;
            this.toolTip.SetToolTip(this.pbFacebook, "Facebook");
            this.pbFacebook.Click += new System.EventHandler(this.btnSocialMedia_Click);
            // 
            // pbEmail
            // 
            this.pbEmail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbEmail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbEmail.Image = ((System.Drawing.Image)(resources.GetObject("pbEmail.Image")));
            this.pbEmail.Location = new System.Drawing.Point(389, 13);
            this.pbEmail.Name = "pbEmail";
            this.pbEmail.Size = new System.Drawing.Size(24, 24);
            this.pbEmail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbEmail.TabIndex = 2;
            this.pbEmail.TabStop = false;
            this.toolTip.SetToolTip(this.pbEmail, "E-mail");
            this.pbEmail.Click += new System.EventHandler(this.btnSocialMedia_Click);
            // 
            // lblGetInTouch
            // 
            this.lblGetInTouch.AutoSize = true;
            this.lblGetInTouch.Location = new System.Drawing.Point(9, 19);
            this.lblGetInTouch.Name = "lblGetInTouch";
            this.lblGetInTouch.Size = new System.Drawing.Size(374, 13);
            this.lblGetInTouch.TabIndex = 0;
            this.lblGetInTouch.Text = "Find out the latest news about our products or get in touch with us via";
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.btnExit.Location = new System.Drawing.Point(887, 13);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 1;
            this.btnExit.Text = "Exit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // pnlList
            // 
            this.pnlList.Controls.Add(this.lvCert);
            this.pnlList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlList.Location = new System.Drawing.Point(0, 124);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(974, 276);
            this.pnlList.TabIndex = 2;
            // 
            // lvCert
            // 
            this.lvCert.CheckBoxes = true;
            this.lvCert.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chIssuer,
            this.chExpiration,
            this.chSerial,
            this.chFriendlyName});
            this.lvCert.ContextMenuStrip = this.cmOptions;
            this.lvCert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCert.FullRowSelect = true;
            this.lvCert.HideSelection = false;
            this.lvCert.Location = new System.Drawing.Point(0, 0);
            this.lvCert.MultiSelect = false;
            this.lvCert.Name = "lvCert";
            this.lvCert.OwnerDraw = true;
            this.lvCert.ShowItemToolTips = true;
            this.lvCert.Size = new System.Drawing.Size(974, 276);
            this.lvCert.TabIndex = 0;
            this.toolTip.SetToolTip(this.lvCert, " ");
            this.lvCert.UseCompatibleStateImageBehavior = false;
            this.lvCert.View = System.Windows.Forms.View.Details;
            this.lvCert.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvCert_ColumnClick);
            this.lvCert.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.lvCert_ColumnWidthChanging);
            this.lvCert.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lvCert_DrawColumnHeader);
            this.lvCert.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lvCert_DrawItem);
            this.lvCert.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lvCert_DrawSubItem);
            this.lvCert.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvCert_MouseDoubleClick);
            this.lvCert.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvCert_KeyDown);
            // 
            // chName
            // 
            this.chName.Text = "Certificate Name";
            this.chName.Width = 231;
            // 
            // chIssuer
            // 
            this.chIssuer.Text = "Issuer";
            this.chIssuer.Width = 177;
            // 
            // chExpiration
            // 
            this.chExpiration.Text = "Expiration Date";
            this.chExpiration.Width = 95;
            // 
            // chSerial
            // 
            this.chSerial.Text = "Serial Number";
            this.chSerial.Width = 227;
            // 
            // chFriendlyName
            // 
            this.chFriendlyName.Text = "Certificate Order No";
            this.chFriendlyName.Width = 228;
            // 
            // cmOptions
            // 
            this.cmOptions.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cmOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsCSR,
            this.tsSep,
            this.tsDeploySsh,
            this.tsSepDeploySsh,
            this.tsExport,
            this.tsDelete,
            this.tsBindSep,
            this.tsBindToIIS,
            this.tsFriendlyName,
            this.tsSetReminder,
            this.tsCheck,
            this.tsMatcherSep,
            this.tsMatcher,
            this.tsProperties});
            this.cmOptions.Name = "cmOptions";
            this.cmOptions.Size = new System.Drawing.Size(158, 132);
            this.cmOptions.Opening += new System.ComponentModel.CancelEventHandler(this.cmOptions_Opening);
            // 
            // tsCSR
            // 
            this.tsCSR.Name = "tsCSR";
            this.tsCSR.Size = new System.Drawing.Size(157, 22);
            this.tsCSR.Text = "Generate CSR";
            this.tsCSR.Click += new System.EventHandler(this.tsGenCsr_Click);
            // 
            // tsSep
            // 
            this.tsSep.Name = "tsSep";
            this.tsSep.Size = new System.Drawing.Size(154, 6);
            // 
            // tsDeploySsh
            // 
            this.tsDeploySsh.Name = "tsDeploySsh";
            this.tsDeploySsh.Size = new System.Drawing.Size(157, 22);
            this.tsDeploySsh.Text = "Deploy using SSH";
            // 
            // tsSepDeploySsh
            // 
            this.tsSepDeploySsh.Name = "tsSepDeploySsh";
            this.tsSepDeploySsh.Size = new System.Drawing.Size(154, 6);
            // 
            // tsExport
            // 
            this.tsExport.Name = "tsExport";
            this.tsExport.Size = new System.Drawing.Size(157, 22);
            this.tsExport.Text = "Export";
            this.tsExport.Click += new System.EventHandler(this.tsExport_Click);
            // 
            // tsDelete
            // 
            this.tsDelete.Name = "tsDelete";
            this.tsDelete.Size = new System.Drawing.Size(157, 22);
            this.tsDelete.Text = "Delete";
            this.tsDelete.Click += new System.EventHandler(this.tsDelete_Click);
            // 
            // tsBindSep
            // 
            this.tsBindSep.Name = "tsBindSep";
            this.tsBindSep.Size = new System.Drawing.Size(154, 6);
            // 
            // tsBindToIIS
            // 
            this.tsBindToIIS.Name = "tsBindToIIS";
            this.tsBindToIIS.Size = new System.Drawing.Size(157, 22);
            this.tsBindToIIS.Text = "Bind to Website";
            this.tsBindToIIS.Click += new System.EventHandler(this.tsBindToIIS_Click);
            // 
            // tsFriendlyName
            // 
            this.tsFriendlyName.Name = "tsFriendlyName";
            this.tsFriendlyName.Size = new System.Drawing.Size(199, 22);
            this.tsFriendlyName.Text = "Edit Friendly Name";
            this.tsFriendlyName.Click += new System.EventHandler(this.tsFriendlyName_Click);
            // 
            // tsSetReminder
            // 
            this.tsSetReminder.Name = "tsSetReminder";
            this.tsSetReminder.Size = new System.Drawing.Size(199, 22);
            this.tsSetReminder.Text = "Set Expiration Reminder";
            this.tsSetReminder.Click += new System.EventHandler(this.tsSetReminder_Click);
            // 
            // tsCheck
            // 
            this.tsCheck.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsCheckAll,
            this.tsCheckNone,
            this.tsCheckSep,
            this.tsCheckDeleteChecked});
            this.tsCheck.Name = "tsCheck";
            this.tsCheck.Size = new System.Drawing.Size(199, 22);
            this.tsCheck.Text = "Check";
            // 
            // tsCheckAll
            // 
            this.tsCheckAll.Name = "tsCheckAll";
            this.tsCheckAll.Size = new System.Drawing.Size(149, 22);
            this.tsCheckAll.Text = "All";
            this.tsCheckAll.Click += new System.EventHandler(this.tsCheckAll_Click);
            // 
            // tsCheckNone
            // 
            this.tsCheckNone.Name = "tsCheckNone";
            this.tsCheckNone.Size = new System.Drawing.Size(149, 22);
            this.tsCheckNone.Text = "None";
            this.tsCheckNone.Click += new System.EventHandler(this.tsCheckNone_Click);
            // 
            // tsCheckSep
            // 
            this.tsCheckSep.Name = "tsCheckSep";
            this.tsCheckSep.Size = new System.Drawing.Size(146, 6);
            // 
            // tsCheckDeleteChecked
            // 
            this.tsCheckDeleteChecked.Name = "tsCheckDeleteChecked";
            this.tsCheckDeleteChecked.Size = new System.Drawing.Size(149, 22);
            this.tsCheckDeleteChecked.Text = "Delete Checked";
            this.tsCheckDeleteChecked.Click += new System.EventHandler(this.tsCheckDeleteChecked_Click);
            // 
            // tsMatcherSep
            // 
            this.tsMatcherSep.Name = "tsMatcherSep";
            this.tsMatcherSep.Size = new System.Drawing.Size(196, 6);
            // 
            // tsMatcher
            // 
            this.tsMatcher.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsMatchWithPrivateKey,
            this.tsMatchWithCsr});
            this.tsMatcher.Name = "tsMatcher";
            this.tsMatcher.Size = new System.Drawing.Size(199, 22);
            this.tsMatcher.Text = "Certificate Matcher";
            // 
            // tsMatchWithPrivateKey
            // 
            this.tsMatchWithPrivateKey.Name = "tsMatchWithPrivateKey";
            this.tsMatchWithPrivateKey.Size = new System.Drawing.Size(203, 22);
            this.tsMatchWithPrivateKey.Text = "Certificate and Private Key";
            this.tsMatchWithPrivateKey.Click += new System.EventHandler(this.tsCertMatchContext_Click);
            // 
            // tsMatchWithCsr
            // 
            this.tsMatchWithCsr.Name = "tsMatchWithCsr";
            this.tsMatchWithCsr.Size = new System.Drawing.Size(203, 22);
            this.tsMatchWithCsr.Text = "Certificate and CSR";
            this.tsMatchWithCsr.Click += new System.EventHandler(this.tsCertMatchContext_Click);
            // 
            // tsProperties
            // 
            this.tsProperties.Name = "tsProperties";
            this.tsProperties.Size = new System.Drawing.Size(199, 22);
            this.tsProperties.Text = "Properties";
            this.tsProperties.Click += new System.EventHandler(this.tsProperties_Click);
            // 
            // tsServerCert
            // 
            this.tsServerCert.Name = "tsServerCert";
            this.tsServerCert.Size = new System.Drawing.Size(192, 22);
            this.tsServerCert.Text = "Server Certificates";
            this.tsServerCert.Click += new System.EventHandler(this.tsServerCert_Click);
            // 
            // tsSslDiag
            // 
            this.tsSslDiag.Name = "tsSslDiag";
            this.tsSslDiag.Size = new System.Drawing.Size(192, 22);
            this.tsSslDiag.Text = "SSL Diagnostics";
            this.tsSslDiag.Click += new System.EventHandler(this.tsSslDiag_Click);
            // 
            // tsDiagSep
            // 
            this.tsDiagSep.Name = "tsDiagSep";
            this.tsDiagSep.Size = new System.Drawing.Size(189, 6);
            // 
            // tsDiagViewCSR
            // 
            this.tsDiagViewCSR.Name = "tsDiagViewCSR";
            this.tsDiagViewCSR.Size = new System.Drawing.Size(192, 22);
            this.tsDiagViewCSR.Text = "View Certificate Request";
            this.tsDiagViewCSR.Click += new System.EventHandler(this.tsDecodeCSR_Click);
            // 
            // tsCompleteCsr
            // 
            this.tsCompleteCsr.Name = "tsCompleteCsr";
            this.tsCompleteCsr.Size = new System.Drawing.Size(238, 22);
            this.tsCompleteCsr.Text = "Complete Certificate Request";
            this.tsCompleteCsr.Click += new System.EventHandler(this.tsCompleteCsr_Click);
            // 
            // tsPending
            // 
            this.tsPending.Name = "tsPending";
            this.tsPending.Size = new System.Drawing.Size(238, 22);
            this.tsPending.Text = "View Pending Certificate Requests";
            this.tsPending.Click += new System.EventHandler(this.tsPending_Click);
            // 
            // tsImportSep
            // 
            this.tsImportSep.Name = "tsImportSep";
            this.tsImportSep.Size = new System.Drawing.Size(235, 6);
            // 
            // tsImport
            // 
            this.tsImport.Name = "tsImport";
            this.tsImport.Size = new System.Drawing.Size(238, 22);
            this.tsImport.Text = "Import Certificate";
            this.tsImport.Click += new System.EventHandler(this.tsClassic_Click);
            // 
            // tsImportPK
            // 
            this.tsImportPK.Name = "tsImportPK";
            this.tsImportPK.Size = new System.Drawing.Size(238, 22);
            this.tsImportPK.Text = "Import Private Key";
            this.tsImportPK.Click += new System.EventHandler(this.tsImportPK_Click);
            // 
            // tsImportPKSep
            // 
            this.tsImportPKSep.Name = "tsImportPKSep";
            this.tsImportPKSep.Size = new System.Drawing.Size(235, 6);
            // 
            // tsInstallIntermediateCerts
            // 
            this.tsInstallIntermediateCerts.Name = "tsInstallIntermediateCerts";
            this.tsInstallIntermediateCerts.Size = new System.Drawing.Size(238, 22);
            this.tsInstallIntermediateCerts.Text = "Install Intermediate Certificates";
            this.tsInstallIntermediateCerts.Click += new System.EventHandler(this.tsInstallIntermediateCerts_Click);
            // 
            // tsConvertCert
            // 
            this.tsConvertCert.Name = "tsConvertCert";
            this.tsConvertCert.Size = new System.Drawing.Size(238, 22);
            this.tsConvertCert.Text = "Convert Certificate";
            this.tsConvertCert.Click += new System.EventHandler(this.tsConvertCert_Click);
            // 
            // dlgOpen
            // 
            this.dlgOpen.Filter = "X.509 Certificate (*.cer, *.crt, *.p7b)|*.cer;*.crt;*.p7b";
            this.dlgOpen.Title = "Complete Certificate Request";
            // 
            // lblDesc
            // 
            this.lblDesc.AutoSize = true;
            this.lblDesc.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblDesc.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblDesc.Location = new System.Drawing.Point(230, 12);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new System.Drawing.Size(428, 39);
            this.lblDesc.TabIndex = 4;
            this.lblDesc.Text = resources.GetString("lblDesc.Text");
            this.lblDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.lblDesc, "Visit our site");
            this.lblDesc.Click += new System.EventHandler(this.lblDesc_Click);
            // 
            // tsSubscribe
            // 
            this.tsSubscribe.Name = "tsSubscribe";
            this.tsSubscribe.Size = new System.Drawing.Size(210, 22);
            this.tsSubscribe.Text = "Set Expiration Reminders";
            this.tsSubscribe.Click += new System.EventHandler(this.tsSubscribe_Click);
            // 
            // tsUnsubscribe
            // 
            this.tsUnsubscribe.Name = "tsUnsubscribe";
            this.tsUnsubscribe.Size = new System.Drawing.Size(210, 22);
            this.tsUnsubscribe.Text = "Cancel Expiration Reminders";
            this.tsUnsubscribe.Click += new System.EventHandler(this.tsUnsubscribe_Click);
            // 
            // cmCSR
            // 
            this.cmCSR.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cmCSR.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsViewCSR,
            this.tsViewAttCerts,
            this.tsSendToCA,
            this.tsValidationInfo,
            this.tsInstallCert,
            this.tsExportPK,
            this.tsSepCSR,
            this.tsDeleteCSR,
            this.tsSepBindSsh,
            this.tsBindSsh,
            this.tsUnbindSsh,
            this.tsCheckCSR});
            this.cmCSR.Name = "cmCSR";
            this.cmCSR.Size = new System.Drawing.Size(192, 214);
            this.cmCSR.Opening += new System.ComponentModel.CancelEventHandler(this.cmCSR_Opening);
            // 
            // tsViewCSR
            // 
            this.tsViewCSR.Name = "tsViewCSR";
            this.tsViewCSR.Size = new System.Drawing.Size(191, 22);
            this.tsViewCSR.Text = "View Request";
            this.tsViewCSR.Click += new System.EventHandler(this.tsViewCSR_Click);
            // 
            // tsViewAttCerts
            // 
            this.tsViewAttCerts.Name = "tsViewAttCerts";
            this.tsViewAttCerts.Size = new System.Drawing.Size(191, 22);
            this.tsViewAttCerts.Text = "View Attestation Certs";
            this.tsViewAttCerts.Click += new System.EventHandler(this.tsViewAttCerts_Click);
            // 
            // tsSendToCA
            // 
            this.tsSendToCA.Name = "tsSendToCA";
            this.tsSendToCA.Size = new System.Drawing.Size(191, 22);
            this.tsSendToCA.Text = "Send to DormeNix";
            this.tsSendToCA.Click += new System.EventHandler(this.tsSendToCA_Click);
            // 
            // tsValidationInfo
            // 
            this.tsValidationInfo.Name = "tsValidationInfo";
            this.tsValidationInfo.Size = new System.Drawing.Size(191, 22);
            this.tsValidationInfo.Text = "Validation Information";
            this.tsValidationInfo.Click += new System.EventHandler(this.tsValidationInfo_Click);
            // 
            // tsInstallCert
            // 
            this.tsInstallCert.Name = "tsInstallCert";
            this.tsInstallCert.Size = new System.Drawing.Size(191, 22);
            this.tsInstallCert.Text = "Install Certificate";
            this.tsInstallCert.Click += new System.EventHandler(this.tsInstallCert_Click);
            // 
            // tsExportPK
            // 
            this.tsExportPK.Name = "tsExportPK";
            this.tsExportPK.Size = new System.Drawing.Size(191, 22);
            this.tsExportPK.Text = "Export x509 Private Key";
            this.tsExportPK.Click += new System.EventHandler(this.tsExportPK_Click);
            // 
            // tsSepCSR
            // 
            this.tsSepCSR.Name = "tsSepCSR";
            this.tsSepCSR.Size = new System.Drawing.Size(188, 6);
            // 
            // tsDeleteCSR
            // 
            this.tsDeleteCSR.Name = "tsDeleteCSR";
            this.tsDeleteCSR.Size = new System.Drawing.Size(191, 22);
            this.tsDeleteCSR.Text = "Delete";
            this.tsDeleteCSR.Click += new System.EventHandler(this.tsDelete_Click);
            // 
            // tsSepBindSsh
            // 
            this.tsSepBindSsh.Name = "tsSepBindSsh";
            this.tsSepBindSsh.Size = new System.Drawing.Size(188, 6);
            // 
            // tsBindSsh
            // 
            this.tsBindSsh.Name = "tsBindSsh";
            this.tsBindSsh.Size = new System.Drawing.Size(191, 22);
            this.tsBindSsh.Text = "Bind SSH Action";
            this.tsBindSsh.Click += new System.EventHandler(this.tsBindSsh_Click);
            // 
            // tsUnbindSsh
            // 
            this.tsUnbindSsh.Name = "tsUnbindSsh";
            this.tsUnbindSsh.Size = new System.Drawing.Size(191, 22);
            this.tsUnbindSsh.Text = "Unbind SSH Action";
            this.tsUnbindSsh.Click += new System.EventHandler(this.tsUnbindSsh_Click);
            // 
            // tsCheckCSR
            // 
            this.tsCheckCSR.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsCheckAllCSR,
            this.tsCheckNoneCSR,
            this.tsCheckSepCSR,
            this.tsDeleteCheckedCSR});
            this.tsCheckCSR.Name = "tsCheckCSR";
            this.tsCheckCSR.Size = new System.Drawing.Size(194, 22);
            this.tsCheckCSR.Text = "Check";
            // 
            // tsCheckAllCSR
            // 
            this.tsCheckAllCSR.Name = "tsCheckAllCSR";
            this.tsCheckAllCSR.Size = new System.Drawing.Size(149, 22);
            this.tsCheckAllCSR.Text = "All";
            this.tsCheckAllCSR.Click += new System.EventHandler(this.tsCheckAllCSR_Click);
            // 
            // tsCheckNoneCSR
            // 
            this.tsCheckNoneCSR.Name = "tsCheckNoneCSR";
            this.tsCheckNoneCSR.Size = new System.Drawing.Size(149, 22);
            this.tsCheckNoneCSR.Text = "None";
            this.tsCheckNoneCSR.Click += new System.EventHandler(this.tsCheckNoneCSR_Click);
            // 
            // tsCheckSepCSR
            // 
            this.tsCheckSepCSR.Name = "tsCheckSepCSR";
            this.tsCheckSepCSR.Size = new System.Drawing.Size(146, 6);
            // 
            // tsDeleteCheckedCSR
            // 
            this.tsDeleteCheckedCSR.Name = "tsDeleteCheckedCSR";
            this.tsDeleteCheckedCSR.Size = new System.Drawing.Size(149, 22);
            this.tsDeleteCheckedCSR.Text = "Delete Checked";
            this.tsDeleteCheckedCSR.Click += new System.EventHandler(this.tsDeleteCheckedCSR_Click);
            // 
            // tsGenCsr
            // 
            this.tsGenCsr.Name = "tsGenCsr";
            this.tsGenCsr.Size = new System.Drawing.Size(238, 22);
            this.tsGenCsr.Text = "Generate SSL Certificate";
            this.tsGenCsr.Click += new System.EventHandler(this.tsGenCsr_Click);
            // 
            // tsGenSelfSignedSSL
            // 
            this.tsGenSelfSignedSSL.Name = "tsGenSelfSignedSSL";
            this.tsGenSelfSignedSSL.Size = new System.Drawing.Size(262, 22);
            this.tsGenSelfSignedSSL.Text = "Generate Self-Signed SSL Certificate";
            this.tsGenSelfSignedSSL.Click += new System.EventHandler(this.tsGenSelfSignedSSL_Click);
            // 
            // tsGenCodeSignCsr
            // 
            this.tsGenCodeSignCsr.Name = "tsGenCodeSignCsr";
            this.tsGenCodeSignCsr.Size = new System.Drawing.Size(237, 22);
            this.tsGenCodeSignCsr.Text = "Generate Code Signing Certificate";
            this.tsGenCodeSignCsr.Click += new System.EventHandler(this.tsGenCodeSignCsr_Click);
            // 
            // tsGenSelfSignedCS
            // 
            this.tsGenSelfSignedCS.Name = "tsGenSelfSignedCS";
            this.tsGenSelfSignedCS.Size = new System.Drawing.Size(315, 22);
            this.tsGenSelfSignedCS.Text = "Generate Self-Signed Code Signing Certificate";
            this.tsGenSelfSignedCS.Click += new System.EventHandler(this.tsGenSelfSignedCS_Click);
            // 
            // tsCodeSignSep
            // 
            this.tsCodeSignSep.Name = "tsCodeSignSep";
            this.tsCodeSignSep.Size = new System.Drawing.Size(234, 6);
            // 
            // tsCodeSign
            // 
            this.tsCodeSign.Name = "tsCodeSign";
            this.tsCodeSign.Size = new System.Drawing.Size(237, 22);
            this.tsCodeSign.Text = "Sign && Timestamp Code Package";
            this.tsCodeSign.Click += new System.EventHandler(this.tsCodeSign_Click);
            // 
            // dlgSave
            // 
            this.dlgSave.DefaultExt = "txt";
            this.dlgSave.Filter = "RSA Private Key File (*.txt)|*.txt";
            this.dlgSave.Title = "Export x509 Private Key";
            // 
            // tsSendLog
            // 
            this.tsSendLog.Name = "tsSendLog";
            this.tsSendLog.Size = new System.Drawing.Size(218, 22);
            this.tsSendLog.Text = "Send Error Log";
            this.tsSendLog.Click += new System.EventHandler(this.tsSendLog_Click);
            // 
            // tsDebugSep
            // 
            this.tsDebugSep.Name = "tsDebugSep";
            this.tsDebugSep.Size = new System.Drawing.Size(215, 6);
            // 
            // tsRemoveFiddlerCerts
            // 
            this.tsRemoveFiddlerCerts.Name = "tsRemoveFiddlerCerts";
            this.tsRemoveFiddlerCerts.Size = new System.Drawing.Size(218, 22);
            this.tsRemoveFiddlerCerts.Text = "Remove Fiddler Certificates";
            this.tsRemoveFiddlerCerts.Click += new System.EventHandler(this.tsRemoveFiddlerCerts_Click);
            // 
            // tsHelpSep
            // 
            this.tsHelpSep.Name = "tsHelpSep";
            this.tsHelpSep.Size = new System.Drawing.Size(215, 6);
            // 
            // tsAbout
            // 
            this.tsAbout.Name = "tsAbout";
            this.tsAbout.Size = new System.Drawing.Size(122, 22);
            this.tsAbout.Text = "About {0}";
            this.tsAbout.Click += new System.EventHandler(this.tsAbout_Click);
            // 
            // BottomToolStripPanel
            // 
            this.BottomToolStripPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomToolStripPanel.Location = new System.Drawing.Point(0, 175);
            this.BottomToolStripPanel.Name = "BottomToolStripPanel";
            this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.BottomToolStripPanel.Size = new System.Drawing.Size(150, 0);
            // 
            // TopToolStripPanel
            // 
            this.TopToolStripPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopToolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.TopToolStripPanel.Name = "TopToolStripPanel";
            this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.TopToolStripPanel.Size = new System.Drawing.Size(150, 25);
            // 
            // RightToolStripPanel
            // 
            this.RightToolStripPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightToolStripPanel.Location = new System.Drawing.Point(150, 25);
            this.RightToolStripPanel.Name = "RightToolStripPanel";
            this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.RightToolStripPanel.Size = new System.Drawing.Size(0, 150);
            // 
            // LeftToolStripPanel
            // 
            this.LeftToolStripPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftToolStripPanel.Location = new System.Drawing.Point(0, 25);
            this.LeftToolStripPanel.Name = "LeftToolStripPanel";
            this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.LeftToolStripPanel.Size = new System.Drawing.Size(0, 150);
            // 
            // ContentPanel
            // 
            this.ContentPanel.Size = new System.Drawing.Size(150, 150);
            // 
            // cbStoreName
            // 
            this.cbStoreName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStoreName.FormattingEnabled = true;
            this.cbStoreName.Items.AddRange(new object[] {
            "Address Book",
            "Auth Root",
            "Certificate Authority",
            "Disallowed",
            "Personal",
            "Root",
            "Trusted People",
            "Trusted Publisher"});
            this.cbStoreName.Location = new System.Drawing.Point(96, 13);
            this.cbStoreName.Name = "cbStoreName";
            this.cbStoreName.Size = new System.Drawing.Size(128, 21);
            this.cbStoreName.TabIndex = 1;
            this.cbStoreName.SelectedIndexChanged += new System.EventHandler(this.RefreshCerts);
            // 
            // lblStoreName
            // 
            this.lblStoreName.AutoSize = true;
            this.lblStoreName.Location = new System.Drawing.Point(9, 17);
            this.lblStoreName.Name = "lblStoreName";
            this.lblStoreName.Size = new System.Drawing.Size(66, 13);
            this.lblStoreName.TabIndex = 0;
            this.lblStoreName.Text = "Store Name";
            this.lblStoreName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbStoreLoc
            // 
            this.cbStoreLoc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStoreLoc.FormattingEnabled = true;
            this.cbStoreLoc.Items.AddRange(new object[] {
            "Current User",
            "Local Machine"});
            this.cbStoreLoc.Location = new System.Drawing.Point(96, 40);
            this.cbStoreLoc.Name = "cbStoreLoc";
            this.cbStoreLoc.Size = new System.Drawing.Size(128, 21);
            this.cbStoreLoc.TabIndex = 3;
            this.cbStoreLoc.SelectedIndexChanged += new System.EventHandler(this.RefreshCerts);
            // 
            // lblStoreLocation
            // 
            this.lblStoreLocation.AutoSize = true;
            this.lblStoreLocation.Location = new System.Drawing.Point(9, 44);
            this.lblStoreLocation.Name = "lblStoreLocation";
            this.lblStoreLocation.Size = new System.Drawing.Size(81, 13);
            this.lblStoreLocation.TabIndex = 2;
            this.lblStoreLocation.Text = "Store Location";
            this.lblStoreLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbLogo
            // 
            this.pbLogo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbLogo.Image = ((System.Drawing.Image)(resources.GetObject("pbLogo.Image")));
            this.pbLogo.Location = new System.Drawing.Point(751, 20);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(211, 44);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbLogo.TabIndex = 7;
            this.pbLogo.TabStop = false;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.btnDelete);
            this.pnlTop.Controls.Add(this.btnRefresh);
            this.pnlTop.Controls.Add(this.lblLanneVexMode);
            this.pnlTop.Controls.Add(this.pbLogo);
            this.pnlTop.Controls.Add(this.lblDesc);
            this.pnlTop.Controls.Add(this.lblStoreLocation);
            this.pnlTop.Controls.Add(this.cbStoreLoc);
            this.pnlTop.Controls.Add(this.lblStoreName);
            this.pnlTop.Controls.Add(this.cbStoreName);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 24);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(974, 100);
            this.pnlTop.TabIndex = 1;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(81, 71);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 9;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(4, 71);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 7;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lblLanneVexMode
            // 
            this.lblLanneVexMode.AutoSize = true;
            this.lblLanneVexMode.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblLanneVexMode.Location = new System.Drawing.Point(230, 53);
            this.lblLanneVexMode.Name = "lblLanneVexMode";
            this.lblLanneVexMode.Size = new System.Drawing.Size(291, 13);
            this.lblLanneVexMode.TabIndex = 8;
            this.lblLanneVexMode.Text = "Currently in test mode. To change, go to Settings menu";
            // 
            // pnlMenu
            // 
            this.pnlMenu.Controls.Add(this.mnuMain);
            this.pnlMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMenu.Location = new System.Drawing.Point(0, 0);
            this.pnlMenu.Name = "pnlMenu";
            this.pnlMenu.Size = new System.Drawing.Size(974, 24);
            this.pnlMenu.TabIndex = 0;
            // 
            // mnuMain
            // 
            this.mnuMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miMain,
            this.miGenerate,
            this.miManage,
            this.yubiToolStripMenuItem,
            this.miCodeSign,
            this.miSettings,
            this.sSHDeploymentsToolStripMenuItem,
            this.miDiag,
            this.miReminders,
            this.miHelp});
            this.mnuMain.Location = new System.Drawing.Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Size = new System.Drawing.Size(974, 24);
            this.mnuMain.TabIndex = 0;
            this.mnuMain.Text = "Main Menu";
            // 
            // miMain
            // 
            this.miMain.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsAccountSwitchUser,
            this.tsAccountLogin,
            this.tsAccountSep,
            this.tsSwitchTeam,
            this.tsOrdersVouchers,
            this.tsExitSep,
            this.tsExit});
            this.miMain.Name = "miMain";
            this.miMain.Size = new System.Drawing.Size(58, 20);
            this.miMain.Text = "Account";
            this.miMain.DropDownOpening += new System.EventHandler(this.miMain_DropDownOpening);
            // 
            // tsAccountSwitchUser
            // 
            this.tsAccountSwitchUser.Name = "tsAccountSwitchUser";
            this.tsAccountSwitchUser.Size = new System.Drawing.Size(164, 22);
            this.tsAccountSwitchUser.Text = "Switch User";
            this.tsAccountSwitchUser.Click += new System.EventHandler(this.tsAccountSwitchUser_Click);
            // 
            // tsAccountLogin
            // 
            this.tsAccountLogin.Name = "tsAccountLogin";
            this.tsAccountLogin.Size = new System.Drawing.Size(164, 22);
            this.tsAccountLogin.Text = "Customer Login";
            this.tsAccountLogin.Click += new System.EventHandler(this.tsAccountLogin_Click);
            // 
            // tsAccountSep
            // 
            this.tsAccountSep.Name = "tsAccountSep";
            this.tsAccountSep.Size = new System.Drawing.Size(161, 6);
            // 
            // tsSwitchTeam
            // 
            this.tsSwitchTeam.Name = "tsSwitchTeam";
            this.tsSwitchTeam.Size = new System.Drawing.Size(164, 22);
            this.tsSwitchTeam.Text = "Switch Team";
            this.tsSwitchTeam.Click += new System.EventHandler(this.tsSwitchTeam_Click);
            // 
            // tsOrdersVouchers
            // 
            this.tsOrdersVouchers.Name = "tsOrdersVouchers";
            this.tsOrdersVouchers.Size = new System.Drawing.Size(164, 22);
            this.tsOrdersVouchers.Text = "Orders && Vouchers";
            this.tsOrdersVouchers.Click += new System.EventHandler(this.tsOrdersVouchers_Click);
            // 
            // tsExitSep
            // 
            this.tsExitSep.Name = "tsExitSep";
            this.tsExitSep.Size = new System.Drawing.Size(161, 6);
            // 
            // tsExit
            // 
            this.tsExit.Name = "tsExit";
            this.tsExit.Size = new System.Drawing.Size(164, 22);
            this.tsExit.Text = "Exit";
            this.tsExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // miGenerate
            // 
            this.miGenerate.Name = "miGenerate";
            this.miGenerate.Size = new System.Drawing.Size(12, 20);
            // 
            // miManage
            // 
            this.miManage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsGenCsr,
            this.tsGenSelfSignedSSL,
            this.tsGenSep,
            this.tsCompleteCsr,
            this.tsPending,
            this.tsImportSep,
            this.tsImport,
            this.tsImportPK,
            this.tsImportPKSep,
            this.tsInstallIntermediateCerts,
            this.tsConvertCert,
            this.tsConvertCertSep,
            this.tsGenMerge});
            this.miManage.Name = "miManage";
            this.miManage.Size = new System.Drawing.Size(135, 20);
            this.miManage.Text = "Manage SSL Certificates";
            // 
            // tsGenSep
            // 
            this.tsGenSep.Name = "tsGenSep";
            this.tsGenSep.Size = new System.Drawing.Size(235, 6);
            // 
            // tsConvertCertSep
            // 
            this.tsConvertCertSep.Name = "tsConvertCertSep";
            this.tsConvertCertSep.Size = new System.Drawing.Size(235, 6);
            // 
            // tsGenMerge
            // 
            this.tsGenMerge.Name = "tsGenMerge";
            this.tsGenMerge.Size = new System.Drawing.Size(238, 22);
            this.tsGenMerge.Text = "Merge Certificate and Private Key";
            this.tsGenMerge.Click += new System.EventHandler(this.tsGenMerge_Click);
            // 
            // yubiToolStripMenuItem
            // 
            this.yubiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generateKeyPairToolStripMenuItem1,
            this.orderCertificateToolStripMenuItem,
            this.keyPairAttestationToolStripMenuItem,
            this.importCertificateToolStripMenuItem});
            this.yubiToolStripMenuItem.Name = "yubiToolStripMenuItem";
            this.yubiToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.yubiToolStripMenuItem.Text = "YubiKey";
            // 
            // generateKeyPairToolStripMenuItem1
            // 
            this.generateKeyPairToolStripMenuItem1.Name = "generateKeyPairToolStripMenuItem1";
            this.generateKeyPairToolStripMenuItem1.Size = new System.Drawing.Size(170, 22);
            this.generateKeyPairToolStripMenuItem1.Text = "Generate Key Pair";
            this.generateKeyPairToolStripMenuItem1.Click += new System.EventHandler(this.generateKeyPairToolStripMenuItem1_Click);
            // 
            // orderCertificateToolStripMenuItem
            // 
            this.orderCertificateToolStripMenuItem.Name = "orderCertificateToolStripMenuItem";
            this.orderCertificateToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.orderCertificateToolStripMenuItem.Text = "Order Certificate";
            this.orderCertificateToolStripMenuItem.Click += new System.EventHandler(this.orderCertificateToolStripMenuItem_Click);
            // 
            // keyPairAttestationToolStripMenuItem
            // 
            this.keyPairAttestationToolStripMenuItem.Name = "keyPairAttestationToolStripMenuItem";
            this.keyPairAttestationToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.keyPairAttestationToolStripMenuItem.Text = "Key Pair Attestation";
            this.keyPairAttestationToolStripMenuItem.Click += new System.EventHandler(this.keyPairAttestationToolStripMenuItem_Click_1);
            // 
            // importCertificateToolStripMenuItem
            // 
            this.importCertificateToolStripMenuItem.Name = "importCertificateToolStripMenuItem";
            this.importCertificateToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.importCertificateToolStripMenuItem.Text = "Import Certificate";
            this.importCertificateToolStripMenuItem.Click += new System.EventHandler(this.importCertificateToolStripMenuItem_Click);
            // 
            // miCodeSign
            // 
            this.miCodeSign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsGenCodeSignCsr,
            this.tsGenSelfSignedCS,
            this.tsCodeSignSep,
            this.tsCodeSign,
            this.importCertificateUSBTokenToolStripMenuItem});
            this.miCodeSign.Name = "miCodeSign";
            this.miCodeSign.Size = new System.Drawing.Size(81, 20);
            this.miCodeSign.Text = "Code Signing";
            // 
            // importCertificateUSBTokenToolStripMenuItem
            // 
            this.importCertificateUSBTokenToolStripMenuItem.Name = "importCertificateUSBTokenToolStripMenuItem";
            this.importCertificateUSBTokenToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
            this.importCertificateUSBTokenToolStripMenuItem.Text = "Import Certificate - USB Token";
            this.importCertificateUSBTokenToolStripMenuItem.Click += new System.EventHandler(this.importCertificateUSBTokenToolStripMenuItem_Click);
            // 
            // miSettings
            // 
            this.miSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lanneVexAgentToolStripMenuItem,
            this.tsApiUrlSep,
            this.lanneVexApiToolStripMenuItem,
            this.toolStripSeparator1,
            this.iISSSLCertMonitorToolStripMenuItem,
            this.advancedSettingsToolStripMenuItem});
            this.miSettings.Name = "miSettings";
            this.miSettings.Size = new System.Drawing.Size(58, 20);
            this.miSettings.Text = "Settings";
            // 
            // lanneVexAgentToolStripMenuItem
            // 
            this.lanneVexAgentToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.restartToolStripMenuItem});
            this.lanneVexAgentToolStripMenuItem.Name = "lanneVexAgentToolStripMenuItem";
            this.lanneVexAgentToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.lanneVexAgentToolStripMenuItem.Text = "SSL Manager Agent";
            this.lanneVexAgentToolStripMenuItem.DropDownOpening += new System.EventHandler(this.lanneVexAgentToolStripMenuItem_DropDownOpening);
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            this.startToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.startToolStripMenuItem.Text = "Start";
            this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.stopToolStripMenuItem.Text = "Stop";
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // restartToolStripMenuItem
            // 
            this.restartToolStripMenuItem.Name = "restartToolStripMenuItem";
            this.restartToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.restartToolStripMenuItem.Text = "Restart";
            this.restartToolStripMenuItem.Click += new System.EventHandler(this.restartToolStripMenuItem_Click);
            // 
            // tsApiUrlSep
            // 
            this.tsApiUrlSep.Name = "tsApiUrlSep";
            this.tsApiUrlSep.Size = new System.Drawing.Size(231, 6);
            // 
            // lanneVexApiToolStripMenuItem
            // 
            this.lanneVexApiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.apiUrlProductionToolStripMenuItem,
            this.apiUrlTestToolStripMenuItem,
            this.apiUrlToolStripMenuItem});
            this.lanneVexApiToolStripMenuItem.Name = "lanneVexApiToolStripMenuItem";
            this.lanneVexApiToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.lanneVexApiToolStripMenuItem.Text = "SSL Manager API";
            this.lanneVexApiToolStripMenuItem.DropDownOpening += new System.EventHandler(this.lanneVexApiToolStripMenuItem_DropDownOpening);
            // 
            // apiUrlProductionToolStripMenuItem
            // 
            this.apiUrlProductionToolStripMenuItem.Name = "apiUrlProductionToolStripMenuItem";
            this.apiUrlProductionToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.apiUrlProductionToolStripMenuItem.Text = "SSL Manager API - Production";
            this.apiUrlProductionToolStripMenuItem.Click += new System.EventHandler(this.apiUrlProductionToolStripMenuItem_Click);
            // 
            // apiUrlTestToolStripMenuItem
            // 
            this.apiUrlTestToolStripMenuItem.Name = "apiUrlTestToolStripMenuItem";
            this.apiUrlTestToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.apiUrlTestToolStripMenuItem.Text = "SSL Manager API - Test";
            this.apiUrlTestToolStripMenuItem.Click += new System.EventHandler(this.apiUrlTestToolStripMenuItem_Click);
            // 
            // apiUrlToolStripMenuItem
            // 
            this.apiUrlToolStripMenuItem.Name = "apiUrlToolStripMenuItem";
            this.apiUrlToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.apiUrlToolStripMenuItem.Text = "SSL Manager API - Custom URL";
            this.apiUrlToolStripMenuItem.Click += new System.EventHandler(this.apiUrlToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(231, 6);
            // 
            // iISSSLCertMonitorToolStripMenuItem
            // 
            this.iISSSLCertMonitorToolStripMenuItem.Name = "iISSSLCertMonitorToolStripMenuItem";
            this.iISSSLCertMonitorToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.iISSSLCertMonitorToolStripMenuItem.Text = "Sync IIS SSL Certificates Settings";
            this.iISSSLCertMonitorToolStripMenuItem.Click += new System.EventHandler(this.iISSSLCertMonitorToolStripMenuItem_Click);
            // 
            // advancedSettingsToolStripMenuItem
            // 
            this.advancedSettingsToolStripMenuItem.Name = "advancedSettingsToolStripMenuItem";
            this.advancedSettingsToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.advancedSettingsToolStripMenuItem.Text = "AutoInstall Settings";
            this.advancedSettingsToolStripMenuItem.Click += new System.EventHandler(this.advancedSettingsToolStripMenuItem_Click);
            // 
            // sSHDeploymentsToolStripMenuItem
            // 
            this.sSHDeploymentsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createActionToolStripMenuItem,
            this.updateActionToolStripMenuItem,
            this.deleteActionToolStripMenuItem});
            this.sSHDeploymentsToolStripMenuItem.Name = "sSHDeploymentsToolStripMenuItem";
            this.sSHDeploymentsToolStripMenuItem.Size = new System.Drawing.Size(103, 20);
            this.sSHDeploymentsToolStripMenuItem.Text = "SSH Deployments";
            this.sSHDeploymentsToolStripMenuItem.Click += new System.EventHandler(this.sSHDeploymentsToolStripMenuItem_Click);
            // 
            // createActionToolStripMenuItem
            // 
            this.createActionToolStripMenuItem.Name = "createActionToolStripMenuItem";
            this.createActionToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.createActionToolStripMenuItem.Text = "Create Action";
            this.createActionToolStripMenuItem.Click += new System.EventHandler(this.createActionToolStripMenuItem_Click);
            // 
            // updateActionToolStripMenuItem
            // 
            this.updateActionToolStripMenuItem.Name = "updateActionToolStripMenuItem";
            this.updateActionToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.updateActionToolStripMenuItem.Text = "Update Action";
            this.updateActionToolStripMenuItem.Click += new System.EventHandler(this.updateActionToolStripMenuItem_Click);
            // 
            // deleteActionToolStripMenuItem
            // 
            this.deleteActionToolStripMenuItem.Name = "deleteActionToolStripMenuItem";
            this.deleteActionToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.deleteActionToolStripMenuItem.Text = "Delete Action";
            this.deleteActionToolStripMenuItem.Click += new System.EventHandler(this.deleteActionToolStripMenuItem_Click);
            // 
            // miHelp
            // 
            this.miHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsSendLog,
            this.tsDebugSep,
            this.tsRemoveFiddlerCerts,
            this.tsHelpSep,
            this.tsAbout});
            this.miHelp.Name = "miHelp";
            this.miHelp.Size = new System.Drawing.Size(40, 20);
            this.miHelp.Text = "Help";
            // 
            // miDiag
            // 
            this.miDiag.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsServerCert,
            this.tsSslDiag,
            this.tsDiagSep,
            this.tsDiagViewCSR,
            this.tsCertMatcher});
            this.miDiag.Name = "miDiag";
            this.miDiag.Size = new System.Drawing.Size(80, 20);
            this.miDiag.Text = "Diagnostics";
            // 
            // tsCertMatcher
            // 
            this.tsCertMatcher.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsMatchPk,
            this.tsMatchCsr});
            this.tsCertMatcher.Name = "tsCertMatcher";
            this.tsCertMatcher.Size = new System.Drawing.Size(192, 22);
            this.tsCertMatcher.Text = "Certificate Matcher";
            // 
            // tsMatchPk
            // 
            this.tsMatchPk.Name = "tsMatchPk";
            this.tsMatchPk.Size = new System.Drawing.Size(203, 22);
            this.tsMatchPk.Text = "Certificate and Private Key";
            this.tsMatchPk.Click += new System.EventHandler(this.tsCertMatch_Click);
            // 
            // tsMatchCsr
            // 
            this.tsMatchCsr.Name = "tsMatchCsr";
            this.tsMatchCsr.Size = new System.Drawing.Size(203, 22);
            this.tsMatchCsr.Text = "Certificate and CSR";
            this.tsMatchCsr.Click += new System.EventHandler(this.tsCertMatch_Click);
            // 
            // dlgOpenFile
            // 
            this.dlgOpenFile.Filter = "X.509 Certificate (*.cer, *.crt)|*.cer;*.crt";
            this.dlgOpenFile.Title = "Select Code Signing Certificate";
            // 
            // miReminders
            // 
            this.miReminders.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsSubscribe,
            this.tsUnsubscribe});
            this.miReminders.Name = "miReminders";
            this.miReminders.Size = new System.Drawing.Size(121, 20);
            this.miReminders.Text = "Manage Reminders";
            // 
            // lblTestMode
            // 
            this.lblTestMode.AutoSize = true;
            this.lblTestMode.ForeColor = System.Drawing.Color.Blue;
            this.lblTestMode.Location = new System.Drawing.Point(232, 55);
            this.lblTestMode.Name = "lblTestMode";
            this.lblTestMode.Size = new System.Drawing.Size(584, 13);
            this.lblTestMode.TabIndex = 8;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(974, 450);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlMenu);
            this.Controls.Add(this.pnlButtons);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mnuMain;
            this.MinimumSize = new System.Drawing.Size(990, 488);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "VelriDor Manager";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbYouTube)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLinkedIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTwitter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFacebook)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbEmail)).EndInit();
            this.pnlList.ResumeLayout(false);
            this.cmOptions.ResumeLayout(false);
            this.cmCSR.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlMenu.ResumeLayout(false);
            this.pnlMenu.PerformLayout();
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Panel pnlList;
        private System.Windows.Forms.ComboBox cbStoreName;
        private System.Windows.Forms.Label lblStoreName;
        private System.Windows.Forms.ComboBox cbStoreLoc;
        private System.Windows.Forms.Label lblStoreLocation;
        private ListViewEx lvCert;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ColumnHeader chExpiration;
        private System.Windows.Forms.ColumnHeader chSerial;
        private System.Windows.Forms.Label lblDesc;
        private System.Windows.Forms.ToolStripSeparator tsDiagSep;
        private System.Windows.Forms.ToolStripMenuItem tsDiagViewCSR;
        private System.Windows.Forms.ContextMenuStrip cmOptions;
        private System.Windows.Forms.ToolStripMenuItem tsCSR;
        private System.Windows.Forms.ToolStripMenuItem tsExport;
        private System.Windows.Forms.ToolStripMenuItem tsDelete;
        private System.Windows.Forms.ColumnHeader chIssuer;
        private System.Windows.Forms.ColumnHeader chFriendlyName;
        private System.Windows.Forms.ToolStripMenuItem tsServerCert;
        private System.Windows.Forms.ToolStripMenuItem tsSslDiag;
        private System.Windows.Forms.ToolStripMenuItem tsImport;
        private System.Windows.Forms.ToolStripMenuItem tsCompleteCsr;
        private System.Windows.Forms.OpenFileDialog dlgOpen;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem tsFriendlyName;
        private System.Windows.Forms.ToolStripMenuItem tsSetReminder;
        private System.Windows.Forms.ToolStripSeparator tsSep;
        private System.Windows.Forms.ContextMenuStrip cmCSR;
        private System.Windows.Forms.ToolStripMenuItem tsProperties;
        private System.Windows.Forms.ToolStripMenuItem tsCheckCSR;
        private System.Windows.Forms.ToolStripMenuItem tsCheckAllCSR;
        private System.Windows.Forms.ToolStripMenuItem tsCheckNoneCSR;
        private System.Windows.Forms.ToolStripMenuItem tsSubscribe;
        private System.Windows.Forms.ToolStripMenuItem tsUnsubscribe;
        private System.Windows.Forms.ToolStripMenuItem tsCheck;
        private System.Windows.Forms.ToolStripMenuItem tsCheckAll;
        private System.Windows.Forms.ToolStripMenuItem tsCheckNone;
        private System.Windows.Forms.ToolStripMenuItem tsCheckDeleteChecked;
        private System.Windows.Forms.ToolStripSeparator tsCheckSep;
        private System.Windows.Forms.ToolStripSeparator tsCheckSepCSR;
        private System.Windows.Forms.ToolStripMenuItem tsDeleteCheckedCSR;
        private System.Windows.Forms.ToolStripMenuItem tsPending;
        private System.Windows.Forms.ToolStripMenuItem tsViewCSR;
        private System.Windows.Forms.ToolStripMenuItem tsViewAttCerts;
        private System.Windows.Forms.ToolStripMenuItem tsSendToCA;
        private System.Windows.Forms.ToolStripSeparator tsSepCSR;
        private System.Windows.Forms.ToolStripMenuItem tsDeleteCSR;
        private System.Windows.Forms.ToolStripMenuItem tsConvertCert;
        private System.Windows.Forms.ToolStripMenuItem tsGenCsr;
        private System.Windows.Forms.ToolStripMenuItem tsGenSelfSignedSSL;
        private System.Windows.Forms.ToolStripMenuItem tsImportPK;
        private System.Windows.Forms.ToolStripMenuItem tsGenCodeSignCsr;
        private System.Windows.Forms.ToolStripSeparator tsCodeSignSep;
        private System.Windows.Forms.ToolStripMenuItem tsCodeSign;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.ToolStripMenuItem tsExportPK;
        private System.Windows.Forms.ToolStripMenuItem tsValidationInfo;
        private System.Windows.Forms.ToolStripMenuItem tsInstallCert;
        private System.Windows.Forms.SaveFileDialog dlgSave;
        private System.Windows.Forms.ToolStripMenuItem tsSendLog;
        private System.Windows.Forms.ToolStripSeparator tsHelpSep;
        private System.Windows.Forms.ToolStripMenuItem tsAbout;
        private System.Windows.Forms.ToolStripSeparator tsDebugSep;
        private System.Windows.Forms.ToolStripMenuItem tsRemoveFiddlerCerts;
        private System.Windows.Forms.ToolStripSeparator tsImportPKSep;
        private System.Windows.Forms.ToolStripMenuItem tsGenSelfSignedCS;
        private System.Windows.Forms.ToolStripSeparator tsMatcherSep;
        private System.Windows.Forms.ToolStripSeparator tsBindSep;
        private System.Windows.Forms.ToolStripMenuItem tsBindToIIS;
        private System.Windows.Forms.ToolStripMenuItem tsInstallIntermediateCerts;
        private System.Windows.Forms.ToolStripSeparator tsImportSep;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Panel pnlMenu;
        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem miGenerate;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.ToolStripMenuItem miManage;
        private System.Windows.Forms.ToolStripMenuItem miDiag;
        private System.Windows.Forms.ToolStripMenuItem miReminders;
        private System.Windows.Forms.ToolStripMenuItem miCodeSign;
        private System.Windows.Forms.ToolStripMenuItem miHelp;
        private System.Windows.Forms.ToolStripSeparator tsGenSep;
        private System.Windows.Forms.ToolStripMenuItem tsGenMerge;
        private System.Windows.Forms.ToolStripSeparator tsConvertCertSep;
        private System.Windows.Forms.Label lblGetInTouch;
        private System.Windows.Forms.PictureBox pbEmail;
        private System.Windows.Forms.PictureBox pbTwitter;
        private System.Windows.Forms.PictureBox pbFacebook;
        private System.Windows.Forms.PictureBox pbYouTube;
        private System.Windows.Forms.PictureBox pbLinkedIn;
        private System.Windows.Forms.ToolStripMenuItem tsCertMatcher;
        private System.Windows.Forms.ToolStripMenuItem tsMatchPk;
        private System.Windows.Forms.ToolStripMenuItem tsMatchCsr;
        private System.Windows.Forms.ToolStripMenuItem tsMatcher;
        private System.Windows.Forms.ToolStripMenuItem tsMatchWithPrivateKey;
        private System.Windows.Forms.ToolStripMenuItem tsMatchWithCsr;
        private System.Windows.Forms.ToolStripMenuItem miMain;
        private System.Windows.Forms.ToolStripMenuItem tsAccountLogin;
        private System.Windows.Forms.ToolStripMenuItem tsSwitchTeam;
        private System.Windows.Forms.ToolStripSeparator tsAccountSep;
        private System.Windows.Forms.ToolStripMenuItem tsExit;
        private System.Windows.Forms.ToolStripMenuItem tsAccountSwitchUser;
        private System.Windows.Forms.ToolStripMenuItem tsOrdersVouchers;
        private System.Windows.Forms.ToolStripSeparator tsExitSep;
        private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
        private System.Windows.Forms.ToolStripPanel TopToolStripPanel;
        private System.Windows.Forms.ToolStripPanel RightToolStripPanel;
        private System.Windows.Forms.ToolStripPanel LeftToolStripPanel;
        private System.Windows.Forms.ToolStripContentPanel ContentPanel;
        private System.Windows.Forms.ToolStripMenuItem miSettings;
        private System.Windows.Forms.ToolStripMenuItem lanneVexAgentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lanneVexApiToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator tsApiUrlSep;
        private System.Windows.Forms.ToolStripMenuItem apiUrlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem apiUrlTestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem apiUrlProductionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importCertificateUSBTokenToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog dlgOpenFile;
        private System.Windows.Forms.Label lblTestMode;
        private System.Windows.Forms.Label lblLanneVexMode;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem iISSSLCertMonitorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem advancedSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sSHDeploymentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createActionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateActionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteActionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator tsSepBindSsh;
        private System.Windows.Forms.ToolStripMenuItem tsBindSsh;
        private System.Windows.Forms.ToolStripMenuItem tsUnbindSsh;
        private System.Windows.Forms.ToolStripMenuItem tsDeploySsh;
        private System.Windows.Forms.ToolStripSeparator tsSepDeploySsh;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ToolStripMenuItem yubiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generateKeyPairToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem orderCertificateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importCertificateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem keyPairAttestationToolStripMenuItem;
    }
}

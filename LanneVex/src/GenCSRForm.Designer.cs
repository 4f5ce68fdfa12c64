namespace LanneVex
{
    partial class GenCSRForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenCSRForm));
            this.cmFile = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miCSR = new System.Windows.Forms.ToolStripMenuItem();
            this.miPrivateKey = new System.Windows.Forms.ToolStripMenuItem();
            this.dlgSave = new System.Windows.Forms.SaveFileDialog();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.btnClipboard = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSendCA = new System.Windows.Forms.Button();
            this.btnValidate = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.GenSelfSignedCert = new System.Windows.Forms.Button();
            this.btnImportPrivateKey = new System.Windows.Forms.Button();
            this.btnGen = new System.Windows.Forms.Button();
            this.ssStatus = new System.Windows.Forms.StatusStrip();
            this.lblInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblCommonName = new System.Windows.Forms.Label();
            this.txCommonName = new System.Windows.Forms.TextBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.lblOrg = new System.Windows.Forms.Label();
            this.lblDept = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblCity = new System.Windows.Forms.Label();
            this.lblState = new System.Windows.Forms.Label();
            this.lblCountry = new System.Windows.Forms.Label();
            this.txSubject = new System.Windows.Forms.TextBox();
            this.txOrg = new System.Windows.Forms.TextBox();
            this.txDept = new System.Windows.Forms.TextBox();
            this.txEmail = new System.Windows.Forms.TextBox();
            this.txCity = new System.Windows.Forms.TextBox();
            this.txState = new System.Windows.Forms.TextBox();
            this.cbCountry = new System.Windows.Forms.ComboBox();
            this.ckShowPK = new System.Windows.Forms.CheckBox();
            this.cbKeySize = new System.Windows.Forms.ComboBox();
            this.lblKeySize = new System.Windows.Forms.Label();
            this.pnlDetails = new System.Windows.Forms.Panel();
            this.chkMoreFields = new System.Windows.Forms.CheckBox();
            this.txtPostalCode = new System.Windows.Forms.TextBox();
            this.lblPostalCode = new System.Windows.Forms.Label();
            this.txtStreet = new System.Windows.Forms.TextBox();
            this.lblStreet = new System.Windows.Forms.Label();
            this.txCSR = new System.Windows.Forms.TextBox();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.lblWait = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.dlgImportKey = new System.Windows.Forms.OpenFileDialog();
            this.cmFile.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.ssStatus.SuspendLayout();
            this.pnlDetails.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmFile
            // 
            this.cmFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCSR,
            this.miPrivateKey});
            this.cmFile.Name = "cmFile";
            this.cmFile.Size = new System.Drawing.Size(133, 48);
            // 
            // miCSR
            // 
            this.miCSR.Name = "miCSR";
            this.miCSR.Size = new System.Drawing.Size(132, 22);
            this.miCSR.Text = "CSR";
            this.miCSR.Click += new System.EventHandler(this.SaveData);
            // 
            // miPrivateKey
            // 
            this.miPrivateKey.Name = "miPrivateKey";
            this.miPrivateKey.Size = new System.Drawing.Size(132, 22);
            this.miPrivateKey.Text = "Private Key";
            this.miPrivateKey.Click += new System.EventHandler(this.SaveData);
            // 
            // dlgSave
            // 
            this.dlgSave.DefaultExt = "txt";
            this.dlgSave.Filter = "Text files (*.txt)|*.txt";
            this.dlgSave.Title = "Export generated data";
            // 
            // dlgOpen
            // 
            this.dlgOpen.DefaultExt = "txt";
            this.dlgOpen.Filter = "CSR Files (*.txt, *.csr, *.req)|*.txt;*.csr;*.req";
            this.dlgOpen.Title = "Select CSR File";
            // 
            // btnClipboard
            // 
            this.btnClipboard.Location = new System.Drawing.Point(348, 6);
            this.btnClipboard.Name = "btnClipboard";
            this.btnClipboard.Size = new System.Drawing.Size(75, 23);
            this.btnClipboard.TabIndex = 2;
            this.btnClipboard.Text = "Clipboard";
            this.btnClipboard.UseVisualStyleBackColor = true;
            this.btnClipboard.Click += new System.EventHandler(this.btnClipboard_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(425, 6);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(67, 23);
            this.btnExport.TabIndex = 3;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnFile_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(712, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSendCA
            // 
            this.btnSendCA.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSendCA.Location = new System.Drawing.Point(246, 6);
            this.btnSendCA.Name = "btnSendCA";
            this.btnSendCA.Size = new System.Drawing.Size(100, 23);
            this.btnSendCA.TabIndex = 1;
            this.btnSendCA.Text = "Send to Certivo";
            this.btnSendCA.UseVisualStyleBackColor = true;
            this.btnSendCA.Click += new System.EventHandler(this.btnSendCA_Click);
            // 
            // btnValidate
            // 
            this.btnValidate.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnValidate.Location = new System.Drawing.Point(607, 6);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.Size = new System.Drawing.Size(103, 23);
            this.btnValidate.TabIndex = 5;
            this.btnValidate.Text = "Confirm CSR";
            this.btnValidate.UseVisualStyleBackColor = true;
            this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.GenSelfSignedCert);
            this.pnlButtons.Controls.Add(this.btnImportPrivateKey);
            this.pnlButtons.Controls.Add(this.btnGen);
            this.pnlButtons.Controls.Add(this.ssStatus);
            this.pnlButtons.Controls.Add(this.btnValidate);
            this.pnlButtons.Controls.Add(this.btnSendCA);
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Controls.Add(this.btnExport);
            this.pnlButtons.Controls.Add(this.btnClipboard);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 418);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(798, 62);
            this.pnlButtons.TabIndex = 2;
            // 
            // GenSelfSignedCert
            // 
            this.GenSelfSignedCert.Location = new System.Drawing.Point(96, 6);
            this.GenSelfSignedCert.Name = "GenSelfSignedCert";
            this.GenSelfSignedCert.Size = new System.Drawing.Size(149, 23);
            this.GenSelfSignedCert.TabIndex = 8;
            this.GenSelfSignedCert.Text = "Generate Self-Signed Cert";
            this.GenSelfSignedCert.UseVisualStyleBackColor = true;
            this.GenSelfSignedCert.Click += new System.EventHandler(this.GenSelfSignedCert_Click);
            // 
            // btnImportPrivateKey
            // 
            this.btnImportPrivateKey.Location = new System.Drawing.Point(494, 6);
            this.btnImportPrivateKey.Name = "btnImportPrivateKey";
            this.btnImportPrivateKey.Size = new System.Drawing.Size(111, 23);
            this.btnImportPrivateKey.TabIndex = 4;
            this.btnImportPrivateKey.Text = "Import Private Key";
            this.btnImportPrivateKey.UseVisualStyleBackColor = true;
            this.btnImportPrivateKey.Click += new System.EventHandler(this.btnImportPrivateKey_Click);
            // 
            // btnGen
            // 
            this.btnGen.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGen.Location = new System.Drawing.Point(8, 6);
            this.btnGen.Name = "btnGen";
            this.btnGen.Size = new System.Drawing.Size(87, 23);
            this.btnGen.TabIndex = 0;
            this.btnGen.Text = "Generate CSR";
            this.btnGen.UseVisualStyleBackColor = true;
            this.btnGen.Click += new System.EventHandler(this.btnGen_Click);
            // 
            // ssStatus
            // 
            this.ssStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblInfo});
            this.ssStatus.Location = new System.Drawing.Point(0, 40);
            this.ssStatus.Name = "ssStatus";
            this.ssStatus.Size = new System.Drawing.Size(798, 22);
            this.ssStatus.SizingGrip = false;
            this.ssStatus.TabIndex = 7;
            this.ssStatus.Text = "Certivo Desk";
            // 
            // lblInfo
            // 
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(194, 17);
            this.lblInfo.Text = "Fill-in the fields and press Generate.";
            // 
            // lblCommonName
            // 
            this.lblCommonName.AutoSize = true;
            this.lblCommonName.Location = new System.Drawing.Point(9, 12);
            this.lblCommonName.Name = "lblCommonName";
            this.lblCommonName.Size = new System.Drawing.Size(103, 13);
            this.lblCommonName.TabIndex = 0;
            this.lblCommonName.Text = "Domain Name (CN)";
            this.lblCommonName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txCommonName
            // 
            this.txCommonName.Location = new System.Drawing.Point(125, 9);
            this.txCommonName.MaxLength = 64;
            this.txCommonName.Name = "txCommonName";
            this.txCommonName.Size = new System.Drawing.Size(182, 22);
            this.txCommonName.TabIndex = 9;
            this.txCommonName.TextChanged += new System.EventHandler(this.ClearCSR);
            this.txCommonName.Enter += new System.EventHandler(this.UpdateHint);
            this.txCommonName.LostFocus += new System.EventHandler(this.LostFocus_commonName);
            // 
            // lblSubject
            // 
            this.lblSubject.Location = new System.Drawing.Point(9, 39);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(110, 74);
            this.lblSubject.TabIndex = 1;
            this.lblSubject.Text = "SAN";
            // 
            // lblOrg
            // 
            this.lblOrg.Location = new System.Drawing.Point(9, 146);
            this.lblOrg.Name = "lblOrg";
            this.lblOrg.Size = new System.Drawing.Size(107, 13);
            this.lblOrg.TabIndex = 2;
            this.lblOrg.Text = "Organization (O)";
            this.lblOrg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDept
            // 
            this.lblDept.Location = new System.Drawing.Point(9, 174);
            this.lblDept.Name = "lblDept";
            this.lblDept.Size = new System.Drawing.Size(107, 13);
            this.lblDept.TabIndex = 3;
            this.lblDept.Text = "Department (OU)";
            this.lblDept.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(9, 202);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(107, 13);
            this.lblEmail.TabIndex = 4;
            this.lblEmail.Text = "E-mail Address (E)";
            this.lblEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCity
            // 
            this.lblCity.Location = new System.Drawing.Point(9, 229);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new System.Drawing.Size(107, 13);
            this.lblCity.TabIndex = 5;
            this.lblCity.Text = "City (L)";
            this.lblCity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(9, 257);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(107, 13);
            this.lblState.TabIndex = 6;
            this.lblState.Text = "State (S)";
            this.lblState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCountry
            // 
            this.lblCountry.Location = new System.Drawing.Point(9, 285);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(107, 13);
            this.lblCountry.TabIndex = 7;
            this.lblCountry.Text = "Country (C)";
            this.lblCountry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txSubject
            // 
            this.txSubject.Location = new System.Drawing.Point(125, 36);
            this.txSubject.Multiline = true;
            this.txSubject.Name = "txSubject";
            this.txSubject.Size = new System.Drawing.Size(182, 77);
            this.txSubject.TabIndex = 10;
            this.txSubject.TextChanged += new System.EventHandler(this.ClearCSR);
            this.txSubject.Enter += new System.EventHandler(this.UpdateHint);
            // 
            // txOrg
            // 
            this.txOrg.Location = new System.Drawing.Point(125, 143);
            this.txOrg.MaxLength = 64;
            this.txOrg.Name = "txOrg";
            this.txOrg.Size = new System.Drawing.Size(182, 22);
            this.txOrg.TabIndex = 11;
            this.txOrg.TextChanged += new System.EventHandler(this.ClearCSR);
            this.txOrg.Enter += new System.EventHandler(this.UpdateHint);
            // 
            // txDept
            // 
            this.txDept.Location = new System.Drawing.Point(125, 171);
            this.txDept.MaxLength = 64;
            this.txDept.Name = "txDept";
            this.txDept.Size = new System.Drawing.Size(182, 22);
            this.txDept.TabIndex = 12;
            this.txDept.TextChanged += new System.EventHandler(this.ClearCSR);
            this.txDept.Enter += new System.EventHandler(this.UpdateHint);
            // 
            // txEmail
            // 
            this.txEmail.Location = new System.Drawing.Point(125, 199);
            this.txEmail.MaxLength = 128;
            this.txEmail.Name = "txEmail";
            this.txEmail.Size = new System.Drawing.Size(182, 22);
            this.txEmail.TabIndex = 13;
            this.txEmail.TextChanged += new System.EventHandler(this.ClearCSR);
            this.txEmail.Enter += new System.EventHandler(this.UpdateHint);
            // 
            // txCity
            // 
            this.txCity.Location = new System.Drawing.Point(125, 226);
            this.txCity.MaxLength = 64;
            this.txCity.Name = "txCity";
            this.txCity.Size = new System.Drawing.Size(182, 22);
            this.txCity.TabIndex = 14;
            this.txCity.TextChanged += new System.EventHandler(this.ClearCSR);
            this.txCity.Enter += new System.EventHandler(this.UpdateHint);
            // 
            // txState
            // 
            this.txState.Location = new System.Drawing.Point(125, 254);
            this.txState.MaxLength = 64;
            this.txState.Name = "txState";
            this.txState.Size = new System.Drawing.Size(182, 22);
            this.txState.TabIndex = 15;
            this.txState.TextChanged += new System.EventHandler(this.ClearCSR);
            this.txState.Enter += new System.EventHandler(this.UpdateHint);
            // 
            // cbCountry
            // 
            this.cbCountry.DisplayMember = "Name";
            this.cbCountry.DropDownHeight = 120;
            this.cbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountry.FormattingEnabled = true;
            this.cbCountry.IntegralHeight = false;
            this.cbCountry.Items.AddRange(new object[] {
            "Romania",
            "Unites States"});
            this.cbCountry.Location = new System.Drawing.Point(125, 282);
            this.cbCountry.Name = "cbCountry";
            this.cbCountry.Size = new System.Drawing.Size(182, 21);
            this.cbCountry.TabIndex = 16;
            this.cbCountry.ValueMember = "Code";
            this.cbCountry.TextChanged += new System.EventHandler(this.ClearCSR);
            this.cbCountry.Enter += new System.EventHandler(this.UpdateHint);
            // 
            // ckShowPK
            // 
            this.ckShowPK.AutoSize = true;
            this.ckShowPK.Location = new System.Drawing.Point(12, 395);
            this.ckShowPK.Name = "ckShowPK";
            this.ckShowPK.Size = new System.Drawing.Size(112, 17);
            this.ckShowPK.TabIndex = 20;
            this.ckShowPK.Text = "Show Private Key";
            this.ckShowPK.UseVisualStyleBackColor = true;
            // 
            // cbKeySize
            // 
            this.cbKeySize.DisplayMember = "Name";
            this.cbKeySize.DropDownHeight = 120;
            this.cbKeySize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbKeySize.FormattingEnabled = true;
            this.cbKeySize.IntegralHeight = false;
            this.cbKeySize.Items.AddRange(new object[] {
            "1024",
            "2048",
            "4096"});
            this.cbKeySize.Location = new System.Drawing.Point(125, 368);
            this.cbKeySize.Name = "cbKeySize";
            this.cbKeySize.Size = new System.Drawing.Size(182, 21);
            this.cbKeySize.TabIndex = 19;
            this.cbKeySize.ValueMember = "Code";
            this.cbKeySize.TextChanged += new System.EventHandler(this.ClearCSR);
            this.cbKeySize.Enter += new System.EventHandler(this.UpdateHint);
            // 
            // lblKeySize
            // 
            this.lblKeySize.Location = new System.Drawing.Point(9, 371);
            this.lblKeySize.Name = "lblKeySize";
            this.lblKeySize.Size = new System.Drawing.Size(107, 13);
            this.lblKeySize.TabIndex = 8;
            this.lblKeySize.Text = "Key Size (bits)";
            this.lblKeySize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlDetails
            // 
            this.pnlDetails.Controls.Add(this.chkMoreFields);
            this.pnlDetails.Controls.Add(this.txtPostalCode);
            this.pnlDetails.Controls.Add(this.lblPostalCode);
            this.pnlDetails.Controls.Add(this.txtStreet);
            this.pnlDetails.Controls.Add(this.lblStreet);
            this.pnlDetails.Controls.Add(this.lblKeySize);
            this.pnlDetails.Controls.Add(this.cbKeySize);
            this.pnlDetails.Controls.Add(this.ckShowPK);
            this.pnlDetails.Controls.Add(this.cbCountry);
            this.pnlDetails.Controls.Add(this.txState);
            this.pnlDetails.Controls.Add(this.txCity);
            this.pnlDetails.Controls.Add(this.txEmail);
            this.pnlDetails.Controls.Add(this.txDept);
            this.pnlDetails.Controls.Add(this.txOrg);
            this.pnlDetails.Controls.Add(this.txSubject);
            this.pnlDetails.Controls.Add(this.lblCountry);
            this.pnlDetails.Controls.Add(this.lblState);
            this.pnlDetails.Controls.Add(this.lblCity);
            this.pnlDetails.Controls.Add(this.lblEmail);
            this.pnlDetails.Controls.Add(this.lblDept);
            this.pnlDetails.Controls.Add(this.lblOrg);
            this.pnlDetails.Controls.Add(this.lblSubject);
            this.pnlDetails.Controls.Add(this.txCommonName);
            this.pnlDetails.Controls.Add(this.lblCommonName);
            this.pnlDetails.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlDetails.Location = new System.Drawing.Point(0, 0);
            this.pnlDetails.Name = "pnlDetails";
            this.pnlDetails.Padding = new System.Windows.Forms.Padding(12);
            this.pnlDetails.Size = new System.Drawing.Size(316, 418);
            this.pnlDetails.TabIndex = 0;
            this.pnlDetails.Leave += new System.EventHandler(this.ClearHint);
            // 
            // chkMoreFields
            // 
            this.chkMoreFields.AutoSize = true;
            this.chkMoreFields.Location = new System.Drawing.Point(8, 120);
            this.chkMoreFields.Name = "chkMoreFields";
            this.chkMoreFields.Size = new System.Drawing.Size(125, 17);
            this.chkMoreFields.TabIndex = 24;
            this.chkMoreFields.Text = "Add optional fields";
            this.chkMoreFields.UseVisualStyleBackColor = true;
            this.chkMoreFields.CheckedChanged += new System.EventHandler(this.chkMoreFields_CheckedChanged);
            // 
            // txtPostalCode
            // 
            this.txtPostalCode.Location = new System.Drawing.Point(125, 339);
            this.txtPostalCode.MaxLength = 64;
            this.txtPostalCode.Name = "txtPostalCode";
            this.txtPostalCode.Size = new System.Drawing.Size(182, 22);
            this.txtPostalCode.TabIndex = 18;
            // 
            // lblPostalCode
            // 
            this.lblPostalCode.Location = new System.Drawing.Point(9, 342);
            this.lblPostalCode.Name = "lblPostalCode";
            this.lblPostalCode.Size = new System.Drawing.Size(107, 13);
            this.lblPostalCode.TabIndex = 23;
            this.lblPostalCode.Text = "Postal Code";
            this.lblPostalCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtStreet
            // 
            this.txtStreet.Location = new System.Drawing.Point(125, 309);
            this.txtStreet.MaxLength = 64;
            this.txtStreet.Name = "txtStreet";
            this.txtStreet.Size = new System.Drawing.Size(182, 22);
            this.txtStreet.TabIndex = 17;
            // 
            // lblStreet
            // 
            this.lblStreet.Location = new System.Drawing.Point(9, 312);
            this.lblStreet.Name = "lblStreet";
            this.lblStreet.Size = new System.Drawing.Size(107, 13);
            this.lblStreet.TabIndex = 19;
            this.lblStreet.Text = "Street";
            this.lblStreet.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txCSR
            // 
            this.txCSR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txCSR.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txCSR.Location = new System.Drawing.Point(0, 8);
            this.txCSR.Multiline = true;
            this.txCSR.Name = "txCSR";
            this.txCSR.ReadOnly = true;
            this.txCSR.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txCSR.Size = new System.Drawing.Size(474, 402);
            this.txCSR.TabIndex = 1;
            this.txCSR.Text = "This will contain CSR / PrivateKey";
            this.txCSR.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txCSR_MouseClick);
            this.txCSR.TextChanged += new System.EventHandler(this.txCSR_TextChanged);
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.lblWait);
            this.pnlContent.Controls.Add(this.txCSR);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(316, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Padding = new System.Windows.Forms.Padding(0, 8, 8, 8);
            this.pnlContent.Size = new System.Drawing.Size(482, 418);
            this.pnlContent.TabIndex = 1;
            // 
            // lblWait
            // 
            this.lblWait.AutoSize = true;
            this.lblWait.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWait.Location = new System.Drawing.Point(187, 161);
            this.lblWait.Name = "lblWait";
            this.lblWait.Size = new System.Drawing.Size(108, 21);
            this.lblWait.TabIndex = 2;
            this.lblWait.Text = "Please wait...";
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlContent);
            this.pnlMain.Controls.Add(this.pnlDetails);
            this.pnlMain.Controls.Add(this.pnlButtons);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(798, 480);
            this.pnlMain.TabIndex = 3;
            // 
            // dlgImportKey
            // 
            this.dlgImportKey.DefaultExt = "txt";
            this.dlgImportKey.Filter = "Text File (*.txt)|*.txt";
            this.dlgImportKey.Title = "Select Private Key File";
            // 
            // GenCSRForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(798, 480);
            this.Controls.Add(this.pnlMain);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GenCSRForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CSR";
            this.Shown += new System.EventHandler(this.GenCSRForm_Shown);
            this.cmFile.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.ssStatus.ResumeLayout(false);
            this.ssStatus.PerformLayout();
            this.pnlDetails.ResumeLayout(false);
            this.pnlDetails.PerformLayout();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cmFile;
        private System.Windows.Forms.ToolStripMenuItem miCSR;
        private System.Windows.Forms.ToolStripMenuItem miPrivateKey;
        private System.Windows.Forms.SaveFileDialog dlgSave;
        private System.Windows.Forms.OpenFileDialog dlgOpen;
        private System.Windows.Forms.Button btnClipboard;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSendCA;
        private System.Windows.Forms.Button btnValidate;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Label lblCommonName;
        private System.Windows.Forms.TextBox txCommonName;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.Label lblOrg;
        private System.Windows.Forms.Label lblDept;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Label lblCity;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Label lblCountry;
        private System.Windows.Forms.TextBox txSubject;
        private System.Windows.Forms.TextBox txOrg;
        private System.Windows.Forms.TextBox txDept;
        private System.Windows.Forms.TextBox txEmail;
        private System.Windows.Forms.TextBox txCity;
        private System.Windows.Forms.TextBox txState;
        private System.Windows.Forms.ComboBox cbCountry;
        private System.Windows.Forms.CheckBox ckShowPK;
        private System.Windows.Forms.ComboBox cbKeySize;
        private System.Windows.Forms.Label lblKeySize;
        private System.Windows.Forms.Panel pnlDetails;
        private System.Windows.Forms.TextBox txCSR;
        private System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblWait;
        private System.Windows.Forms.StatusStrip ssStatus;
        private System.Windows.Forms.ToolStripStatusLabel lblInfo;
        private System.Windows.Forms.Button btnGen;
        private System.Windows.Forms.OpenFileDialog dlgImportKey;
        private System.Windows.Forms.Button btnImportPrivateKey;
        private System.Windows.Forms.TextBox txtPostalCode;
        private System.Windows.Forms.Label lblPostalCode;
        private System.Windows.Forms.TextBox txtStreet;
        private System.Windows.Forms.Label lblStreet;
        private System.Windows.Forms.Button GenSelfSignedCert;
        private System.Windows.Forms.CheckBox chkMoreFields;
    }
}

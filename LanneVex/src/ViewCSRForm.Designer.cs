namespace LanneVex
{
    partial class ViewCSRForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.OpenFileDialog dlgOpen;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnLoad;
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
        private System.Windows.Forms.Label lblKeySize;
        private System.Windows.Forms.Panel pnlDetails;
        private System.Windows.Forms.TextBox txCSR;
        private System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.StatusStrip ssStatus;
        private System.Windows.Forms.ToolStripStatusLabel lblInfo;
        private System.Windows.Forms.TextBox txKeySize;
        private System.Windows.Forms.TextBox txCountry;
        private System.Windows.Forms.Button btnDecode;
        private System.Windows.Forms.TextBox txChallengePhrase;
        private System.Windows.Forms.Label lblChallengePhrase;
        private System.Windows.Forms.Button btnClip;
        private System.Windows.Forms.Button btnThumbprints;
        private System.Windows.Forms.ContextMenuStrip cmClipboard;
        private System.Windows.Forms.ToolStripMenuItem tsContent;
        private System.Windows.Forms.ToolStripMenuItem tsInfo;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewCSRForm));
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnThumbprints = new System.Windows.Forms.Button();
            this.btnClip = new System.Windows.Forms.Button();
            this.btnDecode = new System.Windows.Forms.Button();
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
            this.lblKeySize = new System.Windows.Forms.Label();
            this.pnlDetails = new System.Windows.Forms.Panel();
            this.txChallengePhrase = new System.Windows.Forms.TextBox();
            this.lblChallengePhrase = new System.Windows.Forms.Label();
            this.txKeySize = new System.Windows.Forms.TextBox();
            this.txCountry = new System.Windows.Forms.TextBox();
            this.txCSR = new System.Windows.Forms.TextBox();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.cmClipboard = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsContent = new System.Windows.Forms.ToolStripMenuItem();
            this.tsInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlButtons.SuspendLayout();
            this.ssStatus.SuspendLayout();
            this.pnlDetails.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.cmClipboard.SuspendLayout();
            this.SuspendLayout();
            // 
            // dlgOpen
            // 
            this.dlgOpen.DefaultExt = "txt";
            this.dlgOpen.Filter = "CSR Files (*.txt, *.csr, *.req)|*.txt;*.csr;*.req";
            this.dlgOpen.Title = "Select CSR File";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(715, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLoad.Location = new System.Drawing.Point(8, 5);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(100, 23);
            this.btnLoad.TabIndex = 0;
            this.btnLoad.Text = "Load From File";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnThumbprints);
            this.pnlButtons.Controls.Add(this.btnClip);
            this.pnlButtons.Controls.Add(this.btnDecode);
            this.pnlButtons.Controls.Add(this.ssStatus);
            this.pnlButtons.Controls.Add(this.btnLoad);
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 342);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(798, 62);
            this.pnlButtons.TabIndex = 2;
            // 
            // btnThumbprints
            // 
            this.btnThumbprints.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThumbprints.Location = new System.Drawing.Point(326, 5);
            this.btnThumbprints.Name = "btnThumbprints";
            this.btnThumbprints.Size = new System.Drawing.Size(125, 23);
            this.btnThumbprints.TabIndex = 5;
            this.btnThumbprints.Text = "View Thumbprints";
            this.btnThumbprints.UseVisualStyleBackColor = true;
            this.btnThumbprints.Click += new System.EventHandler(this.btnThumbprints_Click);
            // 
            // btnClip
            // 
            this.btnClip.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClip.Location = new System.Drawing.Point(220, 5);
            this.btnClip.Name = "btnClip";
            this.btnClip.Size = new System.Drawing.Size(100, 23);
            this.btnClip.TabIndex = 2;
            this.btnClip.Text = "Clipboard";
            this.btnClip.UseVisualStyleBackColor = true;
            this.btnClip.Click += new System.EventHandler(this.btnClip_Click);
            // 
            // btnDecode
            // 
            this.btnDecode.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDecode.Location = new System.Drawing.Point(114, 5);
            this.btnDecode.Name = "btnDecode";
            this.btnDecode.Size = new System.Drawing.Size(100, 23);
            this.btnDecode.TabIndex = 1;
            this.btnDecode.Text = "Decode";
            this.btnDecode.UseVisualStyleBackColor = true;
            this.btnDecode.Click += new System.EventHandler(this.btnDecode_Click);
            // 
            // ssStatus
            // 
            this.ssStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblInfo});
            this.ssStatus.Location = new System.Drawing.Point(0, 40);
            this.ssStatus.Name = "ssStatus";
            this.ssStatus.Size = new System.Drawing.Size(798, 22);
            this.ssStatus.SizingGrip = false;
            this.ssStatus.TabIndex = 4;
            this.ssStatus.Text = "SSLTools";
            // 
            // lblInfo
            // 
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(194, 17);
            this.lblInfo.Text = "Paste CSR content or load from file.";
            // 
            // lblCommonName
            // 
            this.lblCommonName.Location = new System.Drawing.Point(9, 12);
            this.lblCommonName.Name = "lblCommonName";
            this.lblCommonName.Size = new System.Drawing.Size(107, 13);
            this.lblCommonName.TabIndex = 0;
            this.lblCommonName.Text = "Domain Name (CN)";
            this.lblCommonName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txCommonName
            // 
            this.txCommonName.Location = new System.Drawing.Point(125, 9);
            this.txCommonName.MaxLength = 64;
            this.txCommonName.Name = "txCommonName";
            this.txCommonName.ReadOnly = true;
            this.txCommonName.Size = new System.Drawing.Size(182, 22);
            this.txCommonName.TabIndex = 10;
            // 
            // lblSubject
            // 
            this.lblSubject.Location = new System.Drawing.Point(9, 39);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(110, 74);
            this.lblSubject.TabIndex = 1;
            this.lblSubject.Text = "Subject Alternative Names (SAN)";
            // 
            // lblOrg
            // 
            this.lblOrg.Location = new System.Drawing.Point(9, 122);
            this.lblOrg.Name = "lblOrg";
            this.lblOrg.Size = new System.Drawing.Size(107, 13);
            this.lblOrg.TabIndex = 2;
            this.lblOrg.Text = "Organization (O)";
            this.lblOrg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDept
            // 
            this.lblDept.Location = new System.Drawing.Point(9, 150);
            this.lblDept.Name = "lblDept";
            this.lblDept.Size = new System.Drawing.Size(107, 13);
            this.lblDept.TabIndex = 3;
            this.lblDept.Text = "Department (OU)";
            this.lblDept.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(9, 178);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(107, 13);
            this.lblEmail.TabIndex = 4;
            this.lblEmail.Text = "E-mail Address (E)";
            this.lblEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCity
            // 
            this.lblCity.Location = new System.Drawing.Point(9, 205);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new System.Drawing.Size(107, 13);
            this.lblCity.TabIndex = 5;
            this.lblCity.Text = "City (L)";
            this.lblCity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(9, 233);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(107, 13);
            this.lblState.TabIndex = 6;
            this.lblState.Text = "State (S)";
            this.lblState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCountry
            // 
            this.lblCountry.Location = new System.Drawing.Point(9, 261);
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
            this.txSubject.ReadOnly = true;
            this.txSubject.Size = new System.Drawing.Size(182, 77);
            this.txSubject.TabIndex = 11;
            // 
            // txOrg
            // 
            this.txOrg.Location = new System.Drawing.Point(125, 119);
            this.txOrg.MaxLength = 64;
            this.txOrg.Name = "txOrg";
            this.txOrg.ReadOnly = true;
            this.txOrg.Size = new System.Drawing.Size(182, 22);
            this.txOrg.TabIndex = 12;
            // 
            // txDept
            // 
            this.txDept.Location = new System.Drawing.Point(125, 147);
            this.txDept.MaxLength = 64;
            this.txDept.Name = "txDept";
            this.txDept.ReadOnly = true;
            this.txDept.Size = new System.Drawing.Size(182, 22);
            this.txDept.TabIndex = 13;
            // 
            // txEmail
            // 
            this.txEmail.Location = new System.Drawing.Point(125, 175);
            this.txEmail.MaxLength = 128;
            this.txEmail.Name = "txEmail";
            this.txEmail.ReadOnly = true;
            this.txEmail.Size = new System.Drawing.Size(182, 22);
            this.txEmail.TabIndex = 14;
            // 
            // txCity
            // 
            this.txCity.Location = new System.Drawing.Point(125, 202);
            this.txCity.MaxLength = 64;
            this.txCity.Name = "txCity";
            this.txCity.ReadOnly = true;
            this.txCity.Size = new System.Drawing.Size(182, 22);
            this.txCity.TabIndex = 15;
            // 
            // txState
            // 
            this.txState.Location = new System.Drawing.Point(125, 230);
            this.txState.MaxLength = 64;
            this.txState.Name = "txState";
            this.txState.ReadOnly = true;
            this.txState.Size = new System.Drawing.Size(182, 22);
            this.txState.TabIndex = 16;
            // 
            // lblKeySize
            // 
            this.lblKeySize.Location = new System.Drawing.Point(9, 288);
            this.lblKeySize.Name = "lblKeySize";
            this.lblKeySize.Size = new System.Drawing.Size(107, 13);
            this.lblKeySize.TabIndex = 8;
            this.lblKeySize.Text = "Key Size (bits)";
            this.lblKeySize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlDetails
            // 
            this.pnlDetails.Controls.Add(this.txChallengePhrase);
            this.pnlDetails.Controls.Add(this.lblChallengePhrase);
            this.pnlDetails.Controls.Add(this.txKeySize);
            this.pnlDetails.Controls.Add(this.txCountry);
            this.pnlDetails.Controls.Add(this.lblKeySize);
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
            this.pnlDetails.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlDetails.Location = new System.Drawing.Point(482, 0);
            this.pnlDetails.Name = "pnlDetails";
            this.pnlDetails.Padding = new System.Windows.Forms.Padding(12);
            this.pnlDetails.Size = new System.Drawing.Size(316, 342);
            this.pnlDetails.TabIndex = 0;
            // 
            // txChallengePhrase
            // 
            this.txChallengePhrase.Location = new System.Drawing.Point(125, 314);
            this.txChallengePhrase.MaxLength = 64;
            this.txChallengePhrase.Name = "txChallengePhrase";
            this.txChallengePhrase.ReadOnly = true;
            this.txChallengePhrase.Size = new System.Drawing.Size(182, 22);
            this.txChallengePhrase.TabIndex = 19;
            // 
            // lblChallengePhrase
            // 
            this.lblChallengePhrase.Location = new System.Drawing.Point(9, 315);
            this.lblChallengePhrase.Name = "lblChallengePhrase";
            this.lblChallengePhrase.Size = new System.Drawing.Size(107, 13);
            this.lblChallengePhrase.TabIndex = 9;
            this.lblChallengePhrase.Text = "Challenge Phrase";
            this.lblChallengePhrase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txKeySize
            // 
            this.txKeySize.Location = new System.Drawing.Point(125, 286);
            this.txKeySize.MaxLength = 64;
            this.txKeySize.Name = "txKeySize";
            this.txKeySize.ReadOnly = true;
            this.txKeySize.Size = new System.Drawing.Size(182, 22);
            this.txKeySize.TabIndex = 18;
            // 
            // txCountry
            // 
            this.txCountry.Location = new System.Drawing.Point(125, 258);
            this.txCountry.MaxLength = 64;
            this.txCountry.Name = "txCountry";
            this.txCountry.ReadOnly = true;
            this.txCountry.Size = new System.Drawing.Size(182, 22);
            this.txCountry.TabIndex = 17;
            // 
            // txCSR
            // 
            this.txCSR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txCSR.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txCSR.Location = new System.Drawing.Point(8, 8);
            this.txCSR.Multiline = true;
            this.txCSR.Name = "txCSR";
            this.txCSR.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txCSR.Size = new System.Drawing.Size(474, 326);
            this.txCSR.TabIndex = 1;
            this.txCSR.Text = "This will contain CSR contents";
            this.txCSR.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txCSR_MouseClick);
            this.txCSR.TextChanged += new System.EventHandler(this.txCSR_TextChanged);
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.txCSR);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Padding = new System.Windows.Forms.Padding(8, 8, 0, 8);
            this.pnlContent.Size = new System.Drawing.Size(482, 342);
            this.pnlContent.TabIndex = 1;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlContent);
            this.pnlMain.Controls.Add(this.pnlDetails);
            this.pnlMain.Controls.Add(this.pnlButtons);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(798, 404);
            this.pnlMain.TabIndex = 3;
            // 
            // cmClipboard
            // 
            this.cmClipboard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsContent,
            this.tsInfo});
            this.cmClipboard.Name = "cmClipboard";
            this.cmClipboard.Size = new System.Drawing.Size(162, 70);
            // 
            // tsContent
            // 
            this.tsContent.Name = "tsContent";
            this.tsContent.Size = new System.Drawing.Size(161, 22);
            this.tsContent.Text = "Content";
            this.tsContent.Click += new System.EventHandler(this.tsContent_Click);
            // 
            // tsInfo
            // 
            this.tsInfo.Name = "tsInfo";
            this.tsInfo.Size = new System.Drawing.Size(161, 22);
            this.tsInfo.Text = "CSR Information";
            this.tsInfo.Click += new System.EventHandler(this.tsInfo_Click);
            // 
            // ViewCSRForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(798, 404);
            this.Controls.Add(this.pnlMain);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewCSRForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CSR";
            this.Shown += new System.EventHandler(this.ViewCSRForm_Shown);
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.ssStatus.ResumeLayout(false);
            this.ssStatus.PerformLayout();
            this.pnlDetails.ResumeLayout(false);
            this.pnlDetails.PerformLayout();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.cmClipboard.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

namespace LanneVex
{
    partial class CertMatcherForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertMatcherForm));
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnLoadPayload = new System.Windows.Forms.Button();
            this.btnMatch = new System.Windows.Forms.Button();
            this.ssStatus = new System.Windows.Forms.StatusStrip();
            this.lblInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlCertificate = new System.Windows.Forms.Panel();
            this.txCert = new System.Windows.Forms.TextBox();
            this.lblCertContent = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlPayload = new System.Windows.Forms.Panel();
            this.txPayload = new System.Windows.Forms.TextBox();
            this.lblPayload = new System.Windows.Forms.Label();
            this.cmClipboard = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsContent = new System.Windows.Forms.ToolStripMenuItem();
            this.tsInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlButtons.SuspendLayout();
            this.ssStatus.SuspendLayout();
            this.pnlCertificate.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlPayload.SuspendLayout();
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
            this.btnClose.Location = new System.Drawing.Point(889, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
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
            this.btnLoad.Text = "Load Certificate";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnLoadPayload);
            this.pnlButtons.Controls.Add(this.btnMatch);
            this.pnlButtons.Controls.Add(this.ssStatus);
            this.pnlButtons.Controls.Add(this.btnLoad);
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 342);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(972, 62);
            this.pnlButtons.TabIndex = 2;
            // 
            // btnLoadPayload
            // 
            this.btnLoadPayload.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLoadPayload.Location = new System.Drawing.Point(114, 5);
            this.btnLoadPayload.Name = "btnLoadPayload";
            this.btnLoadPayload.Size = new System.Drawing.Size(100, 23);
            this.btnLoadPayload.TabIndex = 5;
            this.btnLoadPayload.Text = "Load Payload";
            this.btnLoadPayload.UseVisualStyleBackColor = true;
            this.btnLoadPayload.Click += new System.EventHandler(this.btnLoadPayload_Click);
            // 
            // btnMatch
            // 
            this.btnMatch.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMatch.Location = new System.Drawing.Point(220, 5);
            this.btnMatch.Name = "btnMatch";
            this.btnMatch.Size = new System.Drawing.Size(75, 23);
            this.btnMatch.TabIndex = 1;
            this.btnMatch.Text = "Match";
            this.btnMatch.UseVisualStyleBackColor = true;
            this.btnMatch.Click += new System.EventHandler(this.btnMatch_Click);
            // 
            // ssStatus
            // 
            this.ssStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblInfo});
            this.ssStatus.Location = new System.Drawing.Point(0, 40);
            this.ssStatus.Name = "ssStatus";
            this.ssStatus.Size = new System.Drawing.Size(972, 22);
            this.ssStatus.SizingGrip = false;
            this.ssStatus.TabIndex = 4;
            this.ssStatus.Text = "SSLTools";
            // 
            // lblInfo
            // 
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(200, 17);
            this.lblInfo.Text = "Paste the content or load it from file.";
            // 
            // pnlCertificate
            // 
            this.pnlCertificate.Controls.Add(this.txCert);
            this.pnlCertificate.Controls.Add(this.lblCertContent);
            this.pnlCertificate.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlCertificate.Location = new System.Drawing.Point(0, 0);
            this.pnlCertificate.Name = "pnlCertificate";
            this.pnlCertificate.Padding = new System.Windows.Forms.Padding(8, 8, 0, 8);
            this.pnlCertificate.Size = new System.Drawing.Size(482, 342);
            this.pnlCertificate.TabIndex = 0;
            // 
            // txCert
            // 
            this.txCert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txCert.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txCert.Location = new System.Drawing.Point(8, 25);
            this.txCert.Multiline = true;
            this.txCert.Name = "txCert";
            this.txCert.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txCert.Size = new System.Drawing.Size(474, 309);
            this.txCert.TabIndex = 2;
            this.txCert.Text = "This will contain Certificate contents";
            this.txCert.TextChanged += new System.EventHandler(this.content_TextChanged);
            // 
            // lblCertContent
            // 
            this.lblCertContent.AutoSize = true;
            this.lblCertContent.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCertContent.Location = new System.Drawing.Point(8, 8);
            this.lblCertContent.Name = "lblCertContent";
            this.lblCertContent.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.lblCertContent.Size = new System.Drawing.Size(59, 17);
            this.lblCertContent.TabIndex = 1;
            this.lblCertContent.Text = "Certificate";
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlPayload);
            this.pnlMain.Controls.Add(this.pnlCertificate);
            this.pnlMain.Controls.Add(this.pnlButtons);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(972, 404);
            this.pnlMain.TabIndex = 0;
            // 
            // pnlPayload
            // 
            this.pnlPayload.Controls.Add(this.txPayload);
            this.pnlPayload.Controls.Add(this.lblPayload);
            this.pnlPayload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPayload.Location = new System.Drawing.Point(482, 0);
            this.pnlPayload.Name = "pnlPayload";
            this.pnlPayload.Padding = new System.Windows.Forms.Padding(8);
            this.pnlPayload.Size = new System.Drawing.Size(490, 342);
            this.pnlPayload.TabIndex = 1;
            // 
            // txPayload
            // 
            this.txPayload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txPayload.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txPayload.Location = new System.Drawing.Point(8, 25);
            this.txPayload.Multiline = true;
            this.txPayload.Name = "txPayload";
            this.txPayload.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txPayload.Size = new System.Drawing.Size(474, 309);
            this.txPayload.TabIndex = 3;
            this.txPayload.Text = "This will contain CSR / Private Key contents";
            this.txPayload.TextChanged += new System.EventHandler(this.content_TextChanged);
            // 
            // lblPayload
            // 
            this.lblPayload.AutoSize = true;
            this.lblPayload.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPayload.Location = new System.Drawing.Point(8, 8);
            this.lblPayload.Name = "lblPayload";
            this.lblPayload.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.lblPayload.Size = new System.Drawing.Size(47, 17);
            this.lblPayload.TabIndex = 2;
            this.lblPayload.Text = "Payload";
            // 
            // cmClipboard
            // 
            this.cmClipboard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsContent,
            this.tsInfo});
            this.cmClipboard.Name = "cmClipboard";
            this.cmClipboard.Size = new System.Drawing.Size(162, 48);
            // 
            // tsContent
            // 
            this.tsContent.Name = "tsContent";
            this.tsContent.Size = new System.Drawing.Size(161, 22);
            this.tsContent.Text = "Content";
            // 
            // tsInfo
            // 
            this.tsInfo.Name = "tsInfo";
            this.tsInfo.Size = new System.Drawing.Size(161, 22);
            this.tsInfo.Text = "CSR Information";
            // 
            // CertMatcherForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(972, 404);
            this.Controls.Add(this.pnlMain);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(978, 432);
            this.Name = "CertMatcherForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CSR";
            this.Shown += new System.EventHandler(this.CertMatcherForm_Shown);
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.ssStatus.ResumeLayout(false);
            this.ssStatus.PerformLayout();
            this.pnlCertificate.ResumeLayout(false);
            this.pnlCertificate.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlPayload.ResumeLayout(false);
            this.pnlPayload.PerformLayout();
            this.cmClipboard.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.OpenFileDialog dlgOpen;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Panel pnlCertificate;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.StatusStrip ssStatus;
        private System.Windows.Forms.ToolStripStatusLabel lblInfo;
        private System.Windows.Forms.ContextMenuStrip cmClipboard;
        private System.Windows.Forms.ToolStripMenuItem tsContent;
        private System.Windows.Forms.ToolStripMenuItem tsInfo;
        private System.Windows.Forms.Panel pnlPayload;
        private System.Windows.Forms.TextBox txCert;
        private System.Windows.Forms.Label lblCertContent;
        private System.Windows.Forms.TextBox txPayload;
        private System.Windows.Forms.Label lblPayload;
        private System.Windows.Forms.Button btnMatch;
        private System.Windows.Forms.Button btnLoadPayload;
    }
}

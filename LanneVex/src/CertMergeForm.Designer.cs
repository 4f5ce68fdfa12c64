namespace LanneVex
{
    partial class CertMergeForm
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertMergeForm));
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnLoadPayload = new System.Windows.Forms.Button();
            this.btnMerge = new System.Windows.Forms.Button();
            this.ssStatus = new System.Windows.Forms.StatusStrip();
            this.lblInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlCertificate = new System.Windows.Forms.Panel();
            this.txCert = new System.Windows.Forms.TextBox();
            this.lblCertContent = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlPayload = new System.Windows.Forms.Panel();
            this.txPrivateKey = new System.Windows.Forms.TextBox();
            this.lblPrivateKey = new System.Windows.Forms.Label();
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
            this.pnlButtons.Controls.Add(this.btnMerge);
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
            this.btnLoadPayload.Text = "Load Private Key";
            this.btnLoadPayload.UseVisualStyleBackColor = true;
            this.btnLoadPayload.Click += new System.EventHandler(this.btnLoadPayload_Click);
            // 
            // btnMerge
            // 
            this.btnMerge.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMerge.Location = new System.Drawing.Point(220, 5);
            this.btnMerge.Name = "btnMerge";
            this.btnMerge.Size = new System.Drawing.Size(75, 23);
            this.btnMerge.TabIndex = 1;
            this.btnMerge.Text = "Merge";
            this.btnMerge.UseVisualStyleBackColor = true;
            this.btnMerge.Click += new System.EventHandler(this.btnMerge_Click);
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
            this.pnlPayload.Controls.Add(this.txPrivateKey);
            this.pnlPayload.Controls.Add(this.lblPrivateKey);
            this.pnlPayload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPayload.Location = new System.Drawing.Point(482, 0);
            this.pnlPayload.Name = "pnlPayload";
            this.pnlPayload.Padding = new System.Windows.Forms.Padding(8);
            this.pnlPayload.Size = new System.Drawing.Size(490, 342);
            this.pnlPayload.TabIndex = 1;
            // 
            // txPrivateKey
            // 
            this.txPrivateKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txPrivateKey.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txPrivateKey.Location = new System.Drawing.Point(8, 25);
            this.txPrivateKey.Multiline = true;
            this.txPrivateKey.Name = "txPrivateKey";
            this.txPrivateKey.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txPrivateKey.Size = new System.Drawing.Size(474, 309);
            this.txPrivateKey.TabIndex = 3;
            this.txPrivateKey.Text = "This will contain Private Key contents";
            this.txPrivateKey.TextChanged += new System.EventHandler(this.content_TextChanged);
            // 
            // lblPrivateKey
            // 
            this.lblPrivateKey.AutoSize = true;
            this.lblPrivateKey.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPrivateKey.Location = new System.Drawing.Point(8, 8);
            this.lblPrivateKey.Name = "lblPrivateKey";
            this.lblPrivateKey.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.lblPrivateKey.Size = new System.Drawing.Size(61, 17);
            this.lblPrivateKey.TabIndex = 2;
            this.lblPrivateKey.Text = "Private Key";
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
            // CertMergeForm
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
            this.Name = "CertMergeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CSR";
            this.Shown += new System.EventHandler(this.CertMergeForm_Shown);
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

        #endregion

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
        private System.Windows.Forms.TextBox txPrivateKey;
        private System.Windows.Forms.Label lblPrivateKey;
        private System.Windows.Forms.Button btnMerge;
        private System.Windows.Forms.Button btnLoadPayload;
    }
}

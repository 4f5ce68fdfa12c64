namespace LanneVex {
    partial class ServerForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerForm));
            lblURL = new System.Windows.Forms.Label();
            txURL = new System.Windows.Forms.TextBox();
            lvCert = new System.Windows.Forms.ListView();
            chName = new System.Windows.Forms.ColumnHeader();
            btnQuery = new System.Windows.Forms.Button();
            btnClose = new System.Windows.Forms.Button();
            btnSave = new System.Windows.Forms.Button();
            dlgSave = new System.Windows.Forms.SaveFileDialog();
            lblProtocol = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // lblURL
            // 
            lblURL.AutoSize = true;
            lblURL.Location = new System.Drawing.Point(12, 9);
            lblURL.Name = "lblURL";
            lblURL.Size = new System.Drawing.Size(82, 13);
            lblURL.TabIndex = 0;
            lblURL.Text = "Server Address";
            // 
            // txURL
            // 
            txURL.Location = new System.Drawing.Point(63, 26);
            txURL.Name = "txURL";
            txURL.Size = new System.Drawing.Size(369, 22);
            txURL.TabIndex = 2;
            txURL.KeyDown += txURL_KeyDown;
            // 
            // lvCert
            // 
            lvCert.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { chName });
            lvCert.FullRowSelect = true;
            lvCert.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            lvCert.Location = new System.Drawing.Point(15, 54);
            lvCert.MultiSelect = false;
            lvCert.Name = "lvCert";
            lvCert.ShowItemToolTips = true;
            lvCert.Size = new System.Drawing.Size(417, 118);
            lvCert.TabIndex = 3;
            lvCert.UseCompatibleStateImageBehavior = false;
            lvCert.View = System.Windows.Forms.View.Details;
            lvCert.ColumnWidthChanging += lvCert_ColumnWidthChanging;
            lvCert.SelectedIndexChanged += lvCert_SelectedIndexChanged;
            lvCert.DoubleClick += lvCert_DoubleClick;
            // 
            // chName
            // 
            chName.Text = "Certificate Name";
            chName.Width = 413;
            // 
            // btnQuery
            // 
            btnQuery.Location = new System.Drawing.Point(15, 178);
            btnQuery.Name = "btnQuery";
            btnQuery.Size = new System.Drawing.Size(100, 23);
            btnQuery.TabIndex = 4;
            btnQuery.Text = "Query Server";
            btnQuery.UseVisualStyleBackColor = true;
            btnQuery.Click += btnGet_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new System.Drawing.Point(357, 178);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 23);
            btnClose.TabIndex = 6;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // btnSave
            // 
            btnSave.Location = new System.Drawing.Point(121, 178);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(100, 23);
            btnSave.TabIndex = 5;
            btnSave.Text = "Save Certificate";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // dlgSave
            // 
            dlgSave.DefaultExt = "cer";
            dlgSave.Filter = "X.509 Certificate (*.cer)|*.cer";
            dlgSave.Title = "Certificate export location";
            // 
            // lblProtocol
            // 
            lblProtocol.AutoSize = true;
            lblProtocol.Location = new System.Drawing.Point(12, 30);
            lblProtocol.Name = "lblProtocol";
            lblProtocol.Size = new System.Drawing.Size(45, 13);
            lblProtocol.TabIndex = 7;
            lblProtocol.Text = "https://";
            // 
            // ServerForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(444, 215);
            Controls.Add(lblProtocol);
            Controls.Add(btnSave);
            Controls.Add(btnClose);
            Controls.Add(btnQuery);
            Controls.Add(lvCert);
            Controls.Add(txURL);
            Controls.Add(lblURL);
            Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon)resources.GetObject("$this.Icon"));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ServerForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Check Server";
            Shown += ServerForm_Shown;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label lblURL;
        private System.Windows.Forms.TextBox txURL;
        private System.Windows.Forms.ListView lvCert;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.SaveFileDialog dlgSave;
        private System.Windows.Forms.Label lblProtocol;
    }
}

/*
 * Runs two modal flows over X509Certificate2 and the Windows certificate stores. Export asks
 * whether to include the private key, picks the file type from that answer, then writes DER or
 * password-protected PFX bytes. Import first checks the file through the static CertConverter
 * state and repeats PfxPasswordForm until that state reports a correct password. It then asks
 * StoreForm for a store, gathers certificates with both the platform importer and BouncyCastle
 * parsers, drops duplicates by thumbprint and adds the ones the store lacks. StoreForm's combo box
 * order is tied to the StoreName and StoreLocation enum values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;

namespace LanneVex
{
    /// <summary>
    /// The certificate import and export wizards, with the application's own dialogs.
    /// </summary>
    public static class Wizard
    {
        /// <summary>
        /// Exports the certificate to a DER .cer file or, when it has a private key and the user
        /// wants the key too, to a .pfx file protected by a password the user chooses.
        /// </summary>
        public static void InvokeExportWizard(X509Certificate2 cert)
        {
            // Short-circuits so the private-key question is asked only for certificates that have
            // a key.
            bool withKey = cert.HasPrivateKey &&
                Utils.Confirm("Do you want to export the private key with the certificate?").Equals(DialogResult.Yes);

            using (SaveFileDialog dlgSave = new SaveFileDialog())
            {
                dlgSave.Title = "Certificate export location";
                // The filter and extension follow the earlier answer, so the dialog offers only
                // one format.
                dlgSave.Filter = withKey ? "Personal Information Exchange (*.pfx)|*.pfx" : "Certificate File (*.cer)|*.cer";
                dlgSave.DefaultExt = withKey ? "pfx" : "cer";
                if (!dlgSave.ShowDialog().Equals(DialogResult.OK))
                {
                    return;
                }

                try
                {
                    byte[] data;
                    if (withKey)
                    {
                        // Built without a file, so any text, including an empty one, is accepted
                        // as the new PFX password.
                        using (PfxPasswordForm form = new PfxPasswordForm())
                        {
                            if (!form.ShowDialog().Equals(DialogResult.OK))
                            {
                                return;
                            }
                            data = cert.Export(X509ContentType.Pfx, form.UserDefinedPassword);
                        }
                    }
                    else
                    {
                        // Cert exports the certificate alone, DER-encoded, without any key.
                        data = cert.Export(X509ContentType.Cert);
                    }
                    File.WriteAllBytes(dlgSave.FileName, data);
                    Utils.Inform(string.Format("Certificate was successfully exported!{0}File saved as {1}.", Environment.NewLine, Path.GetFileName(dlgSave.FileName)));
                }
                catch
                {
                    // Any failure, including the file write, ends here with no exception detail
                    // shown.
                    Utils.Warn("Failed to export certificate!");
                }
            }
        }

        /// <summary>
        /// Imports the certificates of a .cer, .crt, .pem, .p7b or .pfx file (picked by the user
        /// when file is empty) into the store the user chooses; a PFX's password is asked until it
        /// is correct or the user cancels. True when at least one certificate was added.
        /// </summary>
        public static bool InvokeImportWizard(string file)
        {
            // Null or empty lets the user pick the file.
            if (string.IsNullOrEmpty(file))
            {
                using (OpenFileDialog dlgOpen = new OpenFileDialog())
                {
                    dlgOpen.Title = "Select Certificate File";
                    dlgOpen.Filter = "Certificate Files (*.cer, *.crt, *.pem, *.p7b, *.pfx, *.p12)|*.cer;*.crt;*.pem;*.p7b;*.pfx;*.p12";
                    if (!dlgOpen.ShowDialog().Equals(DialogResult.OK))
                    {
                        return false;
                    }
                    file = dlgOpen.FileName;
                }
            }

            // The converter reads the same files: no format to convert to means no certificate.
            bool isPfx;
            // Cleared so a password from an earlier file is not used in this check; IsCorrectPass
            // after this check decides whether the loop below runs at all.
            CertConverter.PfxPassword = string.Empty;
            if (CertConverter.GetSupportedFormats(file, out isPfx).Count == 0)
            {
                Utils.Warn("Please select a valid certificate file!");
                return false;
            }
            // Each accepted prompt sets PfxPassword and reads the file again; Cancel returns
            // false, and there is no limit on attempts.
            while (isPfx && !CertConverter.IsCorrectPass)
            {
                using (PfxPasswordForm passwordForm = new PfxPasswordForm(file))
                {
                    if (!passwordForm.ShowDialog().Equals(DialogResult.OK))
                    {
                        return false;
                    }
                }
            }

            StoreName storeName;
            StoreLocation storeLocation;
            using (StoreForm form = new StoreForm())
            {
                if (!form.ShowDialog().Equals(DialogResult.OK))
                {
                    return false;
                }
                // The items follow the enum order from 1: index 4, Personal, gives StoreName 5
                // (My), and index 1, Local Machine, gives StoreLocation 2.
                storeName = (StoreName)(form.cbStoreName.SelectedIndex + 1);
                storeLocation = (StoreLocation)(form.cbStoreLoc.SelectedIndex + 1);
            }

            // Stays null if anything throws before the store is created, and the finally block
            // still passes it to CloseStore.
            X509Store store = null;
            int added = 0;
            try
            {
                X509Certificate2Collection certs = new X509Certificate2Collection();
                List<byte[]> found = new List<byte[]>();
                if (isPfx)
                {
                    // PersistKeySet keeps the imported key after the objects are released, and
                    // Exportable allows it to be exported later. MachineKeySet puts the key in the
                    // machine key set for the LocalMachine store.
                    X509KeyStorageFlags flags = X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable;
                    if (storeLocation == StoreLocation.LocalMachine)
                    {
                        flags |= X509KeyStorageFlags.MachineKeySet;
                    }
                    certs.Import(file, CertConverter.PfxPassword, flags);
                    // Under Mono Import takes only the certificate with the key: the others too.
                    Pkcs12Store pfx = new Pkcs12Store(new MemoryStream(File.ReadAllBytes(file)), CertConverter.PfxPassword.ToCharArray());
                    // A key entry contributes its whole chain, any other alias its one
                    // certificate, so the same certificate can appear in found more than once.
                    foreach (string alias in pfx.Aliases)
                    {
                        foreach (X509CertificateEntry entry in pfx.IsKeyEntry(alias) ? pfx.GetCertificateChain(alias) : new[] { pfx.GetCertificate(alias) })
                        {
                            found.Add(entry.Certificate.GetEncoded());
                        }
                    }
                }
                else
                {
                    // DER, PEM (one or more certificates) and PKCS#7.
                    foreach (Org.BouncyCastle.X509.X509Certificate cert in new X509CertificateParser().ReadCertificates(File.ReadAllBytes(file)))
                    {
                        found.Add(cert.GetEncoded());
                    }
                }
                // Certificates from Import come first in certs, so a copy with a key is kept and a
                // keyless duplicate from found is dropped by thumbprint.
                foreach (byte[] data in found)
                {
                    X509Certificate2 cert = new X509Certificate2(data);
                    if (certs.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false).Count == 0)
                    {
                        certs.Add(cert);
                    }
                }

                // The store is opened only after every file read and parse has succeeded.
                store = new X509Store(storeName, storeLocation);
                store.Open(OpenFlags.ReadWrite);
                foreach (X509Certificate2 cert in certs)
                {
                    // Certificates already in the store are skipped: a PFX with a leaf and two
                    // CAs, one CA already present, reports 2 of 3 added.
                    if (store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false).Count == 0)
                    {
                        store.Add(cert);
                        CSR.KeepKeyForMono(cert, storeLocation);
                        added++;
                    }
                }

                Utils.Inform(string.Format("The import was successful: {0} of {1} certificates added.", added, certs.Count));
            }
            catch (Exception ex)
            {
                // Certificates added before the failure stay in the store, and the return value
                // still counts them.
                Utils.Warn(string.Format("Failed to import the selected certificate!{0}{1}", Environment.NewLine, ex.Message));
            }
            finally
            {
                Utils.CloseStore(store);
            }
            // False when every certificate was already present, even though the success message
            // was shown.
            return added > 0;
        }

        /// <summary>
        /// Lets the user choose the store that the import goes to, named as in the main window.
        /// </summary>
        public class StoreForm : Form
        {
            private IContainer components = null;
            private Label lblStoreName;
            private Label lblStoreLocation;
            /// <summary>
            /// Internal so InvokeImportWizard can read the selected indexes after the dialog
            /// closes.
            /// </summary>
            internal ComboBox cbStoreName;
            internal ComboBox cbStoreLoc;
            private Button btnOK;
            private Button btnCancel;

            public StoreForm()
            {
                InitializeComponent();
                // Defaults to Personal and Local Machine.
                cbStoreName.SelectedIndex = 4;
                cbStoreLoc.SelectedIndex = 1;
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
                this.lblStoreName = new System.Windows.Forms.Label();
                this.lblStoreLocation = new System.Windows.Forms.Label();
                this.cbStoreName = new System.Windows.Forms.ComboBox();
                this.cbStoreLoc = new System.Windows.Forms.ComboBox();
                this.btnOK = new System.Windows.Forms.Button();
                this.btnCancel = new System.Windows.Forms.Button();
                this.SuspendLayout();
                // 
                // lblStoreName
                // 
                this.lblStoreName.AutoSize = true;
                this.lblStoreName.Location = new System.Drawing.Point(12, 15);
                this.lblStoreName.Name = "lblStoreName";
                this.lblStoreName.TabIndex = 0;
                this.lblStoreName.Text = "Store Name";
                // 
                // cbStoreName
                // 
                this.cbStoreName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.cbStoreName.Items.AddRange(new object[] {
                "Address Book",
                "Auth Root",
                "Certificate Authority",
                "Disallowed",
                "Personal",
                "Root",
                "Trusted People",
                "Trusted Publisher"});
                this.cbStoreName.Location = new System.Drawing.Point(110, 12);
                this.cbStoreName.Name = "cbStoreName";
                this.cbStoreName.Size = new System.Drawing.Size(160, 21);
                this.cbStoreName.TabIndex = 1;
                // 
                // lblStoreLocation
                // 
                this.lblStoreLocation.AutoSize = true;
                this.lblStoreLocation.Location = new System.Drawing.Point(12, 42);
                this.lblStoreLocation.Name = "lblStoreLocation";
                this.lblStoreLocation.TabIndex = 2;
                this.lblStoreLocation.Text = "Store Location";
                // 
                // cbStoreLoc
                // 
                this.cbStoreLoc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.cbStoreLoc.Items.AddRange(new object[] {
                "Current User",
                "Local Machine"});
                this.cbStoreLoc.Location = new System.Drawing.Point(110, 39);
                this.cbStoreLoc.Name = "cbStoreLoc";
                this.cbStoreLoc.Size = new System.Drawing.Size(160, 21);
                this.cbStoreLoc.TabIndex = 3;
                // 
                // btnOK
                // 
                this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.btnOK.Location = new System.Drawing.Point(114, 72);
                this.btnOK.Name = "btnOK";
                this.btnOK.Size = new System.Drawing.Size(75, 23);
                this.btnOK.TabIndex = 4;
                this.btnOK.Text = "Import";
                this.btnOK.UseVisualStyleBackColor = true;
                // 
                // btnCancel
                // 
                this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.btnCancel.Location = new System.Drawing.Point(195, 72);
                this.btnCancel.Name = "btnCancel";
                this.btnCancel.Size = new System.Drawing.Size(75, 23);
                this.btnCancel.TabIndex = 5;
                this.btnCancel.Text = "Cancel";
                this.btnCancel.UseVisualStyleBackColor = true;
                // 
                // StoreForm
                // 
                this.AcceptButton = this.btnOK;
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.btnCancel;
                this.ClientSize = new System.Drawing.Size(284, 107);
                this.Controls.Add(this.btnCancel);
                this.Controls.Add(this.btnOK);
                this.Controls.Add(this.cbStoreLoc);
                this.Controls.Add(this.lblStoreLocation);
                this.Controls.Add(this.cbStoreName);
                this.Controls.Add(this.lblStoreName);
                this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "StoreForm";
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.Text = "Import Certificate - Certificate Store";
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }
    }
}

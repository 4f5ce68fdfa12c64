/*
 * Lets the user paste or load a PEM certificate (a single X.509 certificate or a PKCS#7 bundle)
 * and a PEM RSA private key, then writes both into a password-protected PKCS#12 (.pfx) file.
 * Typing in either text box runs content_TextChanged, which enables Merge only while both boxes
 * hold non-blank text. The load buttons check only the first PEM object in the chosen file and
 * then copy the whole file into a box. Merge re-parses the text boxes, so pasted or edited content
 * is handled the same way. lastOpenedCertFilePath is shared between certificate loading and
 * merging, and it decides where the .pfx is written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using RestSharp.Extensions;

namespace LanneVex
{
    public partial class CertMergeForm : Form
    {
        /// <summary>
        /// Set only when a certificate file loads as PKCS#7 or X.509; merge writes beside it with
        /// the extension swapped, e.g. "C:\certs\site.crt" becomes "C:\certs\site.pfx". It is not
        /// reset when the box is later pasted over.
        /// </summary>
        private string lastOpenedCertFilePath;

        /// <summary>
        /// Held until Shown, because Shown clears every text box first and would wipe anything set
        /// earlier.
        /// </summary>
        private string _certContent;
        private string _pkContent;

        public CertMergeForm()
        {
            InitializeComponent();
        }

        public CertMergeForm(string certContent, string pkContent)
            : this()
        {
            _certContent = certContent;
            _pkContent = pkContent;
        }

        /// <summary>
        /// Depth-first: a control's children are cleared before the control itself is checked.
        /// Nested calls also set the status text and focus, but the outermost call sets them last.
        /// </summary>
        private void ClearAndFocus(Control parent, TextBox finalFocus)
        {
            foreach (Control c in parent.Controls)
            {
                if (c.HasChildren)
                {
                    ClearAndFocus(c, finalFocus);
                }

                if (c is TextBox)
                {
                    (c as TextBox).Clear();
                }
            }

            lblInfo.Text = "Paste the content you want to merge or load it from file.";
            if (finalFocus != null)
            {
                finalFocus.Focus();
            }
        }

        /// <summary>
        /// True only for a non-null pair whose size from CSR.GetKeySize is nonzero.
        /// </summary>
        private bool IsValidKeyPair(string fileNameOrString)
        {
            AsymmetricCipherKeyPair keyPair = CSR.LoadKeyPairFromFileOrString(fileNameOrString);

            if (keyPair == null)
            {
                return false; 
            }

            return !CSR.GetKeySize(keyPair).Equals(0);
        }

        private void CertMergeForm_Shown(object sender, EventArgs e)
        {
            this.Text = string.Format("{0} - Merge Certificate and Private Key", "DormeNix Manager");
            // Clearing fires content_TextChanged, so Merge starts disabled.
            ClearAndFocus(this, txCert);

            if (!string.IsNullOrWhiteSpace(_certContent) && !string.IsNullOrWhiteSpace(_pkContent))
            {
                txCert.Text = _certContent;
                txPrivateKey.Text = _pkContent;

                // Setting both boxes above fires content_TextChanged and enables Merge, since both
                // values are non-blank. Merge then runs at once, opening the password dialog. The
                // handler ignores its arguments, so null is fine here.
                if (btnMerge.Enabled)
                    btnMerge_Click(null,null);
                
            }
        }

        private void content_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only text trims to length 0, e.g. "  \r\n", and keeps Merge disabled.
            int certLength = txCert.Text.Trim().Length;
            int pkLength = txPrivateKey.Text.Trim().Length;
            
            this.btnMerge.Enabled = !certLength.Equals(0) && !pkLength.Equals(0);
        }

        /// <summary>
        /// The reader's next object; a damaged PEM block, such as one cut short, reads as none.
        /// </summary>
        private static object ReadPem(PemReader reader)
        {
            try { return reader.ReadObject(); } catch (Exception) { return null; }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // The dialog is shared with the key loader, so the filter and title are reset on every
            // click.
            dlgOpen.Filter = "Certificate Files (*.cer, *.crt, *.txt, *.p7b)|*.cer;*.crt;*.txt;*.p7b";
            dlgOpen.Title = "Select Certificate File";

            if (dlgOpen.ShowDialog().Equals(DialogResult.OK))
            {
                string contents = File.ReadAllText(dlgOpen.FileName);
                PemReader pr = new PemReader(new StringReader(contents));

                // A file that cannot be parsed gives null here, which falls through to the warning
                // and leaves the box unchanged.
                object o = ReadPem(pr);

                //if it's a PKCS#7
                if (o?.GetType() == typeof(ContentInfo))
                {
                    lastOpenedCertFilePath = dlgOpen.FileName;                    
                }

                //if it's a x509
                else if (o?.GetType() == typeof(X509Certificate))
                {
                    lastOpenedCertFilePath = dlgOpen.FileName;
                }
                else
                {
                    Utils.Warn("Invalid PKCS#7 or Certificate object");
                    return;
                }

                txCert.Text = contents;
            }
        }

        private void btnLoadPayload_Click(object sender, EventArgs e)
        {
            // Accepts a bare RSA CRT private key, or a key pair whose private half is one; the
            // path field is not touched.
            dlgOpen.Filter = "Private Key Files (*.key, *.txt)|*.key;*.txt";
            dlgOpen.Title = "Select Private Key File";

            if (dlgOpen.ShowDialog().Equals(DialogResult.OK))
            {
                string contents = File.ReadAllText(dlgOpen.FileName);
                PemReader pr = new PemReader(new StringReader(contents));

                object o = ReadPem(pr);

                //if it's an RSA private key
                if (o?.GetType() == typeof(RsaPrivateCrtKeyParameters))
                {
                    RsaPrivateCrtKeyParameters privateKey = (RsaPrivateCrtKeyParameters)o;
                }

                //if it's a key pair
                else if ((o as AsymmetricCipherKeyPair)?.Private is RsaPrivateCrtKeyParameters)
                {
                    RsaPrivateCrtKeyParameters privateKey = (RsaPrivateCrtKeyParameters)((AsymmetricCipherKeyPair)o).Private;
                }
                else
                {
                    Utils.Warn("Invalid private key object");
                    return;
                }

                txPrivateKey.Text = contents;
            }
        }

        private void btnMerge_Click(object sender, EventArgs e)
        {
            bool match = false;
            RsaPrivateCrtKeyParameters privateKey = null;

            // Read from the box rather than a file, so pasted keys count the same as loaded ones.
            PemReader prPrivateKey = new PemReader(new StringReader(txPrivateKey.Text));
            object oPrivateKey = ReadPem(prPrivateKey);

            //if it's an RSA private key
            if (oPrivateKey?.GetType() == typeof(RsaPrivateCrtKeyParameters))
            {
                privateKey = (RsaPrivateCrtKeyParameters)oPrivateKey;
            }

            //if it's a key pair
            else if ((oPrivateKey as AsymmetricCipherKeyPair)?.Private is RsaPrivateCrtKeyParameters)
            {
                privateKey = (RsaPrivateCrtKeyParameters)((AsymmetricCipherKeyPair)oPrivateKey).Private;
            }
            else
            {
                Utils.Warn("Invalid private key object");
                return;
            }

            // Every certificate from a PKCS#7 bundle is kept and stored as the key's chain, the
            // key's own certificate first and the others in the order the store returns them.
            List<X509CertificateEntry> certs = new List<X509CertificateEntry>();

            PemReader prCert = new PemReader(new StringReader(txCert.Text));
            object oCert = ReadPem(prCert);

            //if it's a PKCS#7
            if (oCert?.GetType() == typeof(ContentInfo))
            {
                CmsSignedData data = new CmsSignedData((ContentInfo)oCert);
                // The "Collection" store type is what this library's CMS API uses for an in-memory
                // certificate set.
                IX509Store store = data.GetCertificates("Collection");

                var col = store.GetMatches(new X509CertStoreSelector());

                foreach (X509Certificate cert in col)
                {
                    certs.Add(new X509CertificateEntry(cert));

                    // A certificate matches when its RSA public modulus has the same LongValue as
                    // the private key's. A non-RSA certificate gives null here and never matches.
                    if (privateKey.Modulus.LongValue == (cert.GetPublicKey() as RsaKeyParameters)?.Modulus.LongValue)
                    {
                        match = true;
                        // Moves the certificate just appended to the front, e.g. [A, B, C] with C
                        // matching becomes [C, A, B]. If several match, the last match ends up
                        // first.
                        certs.Insert(0, certs[certs.Count - 1]);
                        certs.RemoveAt(certs.Count - 1);
                    }
                }
            }

            //if it's a x509
            else if (oCert?.GetType() == typeof(X509Certificate))
            {
                X509Certificate cert = (X509Certificate)oCert;
                certs.Add(new X509CertificateEntry(cert));

                // A lone certificate is the whole chain, so only the match flag needs setting.
                if (privateKey.Modulus.LongValue == (cert.GetPublicKey() as RsaKeyParameters)?.Modulus.LongValue)
                {
                    match = true;
                }
            }
            else
            {
                Utils.Warn("Invalid PKCS#7 or Certificate object");
                return;
            }

            // Without a match, no password is asked for and no file is written.
            if (!match)
            {
                Utils.Warn("Private key does not correspond to public key in certificate");
                return;
            }

            using (PfxPasswordForm form = new PfxPasswordForm())
            {
                // Cancelling the password dialog writes nothing.
                if (form.ShowDialog().Equals(DialogResult.OK))
                {
                    if (String.IsNullOrWhiteSpace(lastOpenedCertFilePath))
                    {
                        // For pasted content this creates an empty temporary file; its path is
                        // then kept and reused by later merges.
                        lastOpenedCertFilePath = Path.GetTempFileName();
                    }

                    string file = Path.ChangeExtension(lastOpenedCertFilePath, "pfx");
                    // Random.Next is non-negative, so the alias is plain hex, e.g. 255 becomes
                    // "FF".
                    var random = new Random().Next();

                    var friendlyName = random.ToString("X");

                    Pkcs12Store store = new Pkcs12Store();

                    store.SetKeyEntry(friendlyName, new AsymmetricKeyEntry(privateKey), certs.ToArray());

                    // FileMode.Create overwrites any .pfx of the same name without asking.
                    using (FileStream f = new FileStream(file, FileMode.Create))
                    {
                        store.Save(f, form.UserDefinedPassword.ToCharArray(), new SecureRandom());
                    }

                    Utils.Inform(String.Format("Certificate and Private Key were successfully merged!{0}File saved as {1}.", Environment.NewLine, Path.GetFileName(file)));

                    // Opens the output folder in the shell.
                    try { Process.Start(Path.GetDirectoryName(file)); } catch (System.ComponentModel.Win32Exception) { } // no shell to open it (Mono)
                }
            }
        }        

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}

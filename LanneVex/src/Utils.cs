using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;

using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Math;

using LanneVex.Core;

namespace LanneVex
{
    public static class Utils
    {
        [DllImport("shlwapi.dll", EntryPoint = "#437", SetLastError = true)]
        private static extern bool IsOS(int os);

        public const string AppName = "CertVendor Manager";
        public const string AppVersion = "3.3";
        public const string AppPage = "http://www.vendortools.example/manager";

        public const string CsrPostUrl = "http://www.vendortools.example/place_order";
        public const string ReminderSubscribeUrl = "http://reminder.vendortools.example/ajax.php";
        public const string ReminderUnsubscribeUrl = "http://reminder.vendortools.example/unsubscribe.ajax.php";
        public const string FiddlerCertificatesIssuerName = "DO_NOT_TRUST_FiddlerRoot";

        public const string CsrGenerated = "CSR Generated";
        public const string DormeNixOrderSubmitted = "CertVendor Order Submitted";
        public const string DomainValidationTriggered = "Domain Validation Triggered";
        public const string CertificateIssued = "Certificate Issued";
        public const string CertificateInstalled = "Certificate Installed";
        public const string CertificateDeployed = "Certificate Deployed";
        public const string KeyPairAttested = "Key Pair Attested";

        public static string TestApiAddress()
        {
            // The file holds the host, with or without a scheme; https is assumed when none is
            // given.
            var hostName = File.ReadAllText("hostname.bin");
            return hostName.Contains("http://") || hostName.Contains("https://") ? hostName : "https://" + File.ReadAllText("hostname.bin");
        }

        public static DialogResult Confirm(string text)
        {
            return MessageBox.Show(text, AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public static void Inform(string text)
        {
            MessageBox.Show(text, AppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static void Warn(string text)
        {
            MessageBox.Show(text, AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // Warnings and errors are logged with the caller's stack as well as shown.
            Logger.LogWithStackTrace(text);
        }

        /// <summary>
        /// Displays a error message.
        /// </summary>
        public static void Error(string text)
        {
            MessageBox.Show(text, AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Logger.LogWithStackTrace(text);
        }

        /// <summary>
        /// Translates a Win32 error code (as returned by GetLastError) to a user-friendly message.
        /// </summary>
        /// <param name="winErrorCode">The Win32 error code to translate.</param>
        public static void TranslateWin32ErrorCode(uint winErrorCode)
        {
            // The text comes from the system's message for this code, with a final period added
            // when it has no closing punctuation.
            var message = new Win32Exception((int)winErrorCode).GetBaseException().Message;

            if (!message.EndsWith(".") && !message.EndsWith("!"))
            {
                message += ".";
            }

            MessageBox.Show(message, AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Unique identifer
        /// </summary>
        /// <param name="prefix">Prefix</param>
        /// <returns>Unique identifier in form of prefix-GUID</returns>
        public static string UniqueId(string prefix)
        {
            var newGuid = Guid.NewGuid().ToString().ToUpper();
            var cleanPrefix = prefix.Replace(" ", string.Empty).Trim();

            // A prefix of only spaces, or a lone "-", yields the bare upper-case GUID with no
            // leading dash.
            if (string.IsNullOrWhiteSpace(cleanPrefix) || cleanPrefix.Equals("-", StringComparison.InvariantCultureIgnoreCase))
            {
                return newGuid;
            }

            // For example "Req 1" gives "Req1-" followed by the GUID.
            return string.Join("-", cleanPrefix, newGuid);
        }

        public static bool IsWindowsServer 
        { 
            get 
            { 
                try
                {
                    // Any failure calling the native check is reported as not a server.
                    return IsOS(29);
                }
                catch
                {
                    return false;
                }

            } 
        }


        #pragma warning disable CA1416 // This call site is reachable on all platforms. 'GetIPGlobalProperties()' is unsupported on: 'ios', 'maccatalyst', 'tvos'
        public static string DomainName 
        { 
            get 
            {
                string dn;

                try
                {
                    // Falls back to the host name when the domain cannot be read, so the result is
                    // never taken from a failed lookup.
                    dn = IPGlobalProperties.GetIPGlobalProperties().DomainName;
                } 
                catch
                {
                    dn = Dns.GetHostName();
                }

                return dn.ToLower(); 
            } 
        }
        #pragma warning restore CA1416 // This call site is reachable on all platforms. 'GetIPGlobalProperties()' is unsupported on: 'ios', 'maccatalyst', 'tvos'



        public static string FQDN
        {
            get
            {
                var domainName = Dns.GetHostName();

                // The host name is qualified only when it does not already contain the domain;
                // when the domain is empty, Contains is always true and the bare host name is
                // returned.
                if (!domainName.Contains(DomainName))
                {
                    domainName += "." + DomainName;
                }

                return domainName.ToLower();
            }
        }

        public static bool IsDebugMode
        {
            get
            {
                return Debugger.IsAttached;
            }
        }

        /// <summary>
        /// Determines whether the specified IIS is installed.
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> IIS is installed; otherwise, <c>false</c>
        /// </returns>
        public static bool IsIISInstalled()
        {
            bool isIIS = true;

            try
            {
                // Only reading Status contacts the service, so the read is kept even though the
                // value is unused; any failure, such as the service being absent, means not
                // installed.
                using (var service = new ServiceController("World Wide Web Publishing Service"))
                {
                    var status = service.Status;
                }
            }
            catch (Exception ex)
            {
                // Mono's ServiceController reads no service (NotImplementedException): there the IISInstalled setting answers.
                isIIS = ex is NotImplementedException && System.Configuration.ConfigurationManager.AppSettings["IISInstalled"] == "true";
            }

            return isIIS;
        }


        public static string GetCertProperty(this string subject, string prop)
        {
            try
            {
                if (string.IsNullOrEmpty(subject.Trim()) || string.IsNullOrEmpty(prop.Trim()))
                {
                    return string.Empty;
                }

                // Appending "=" keeps a search for "CN" from matching a value that only contains
                // those letters; a longer name ending in the same letters, such as "OU" inside
                // "XOU=", can still match.
                prop += "=";
                int startIndex = subject.IndexOf(prop);
                if (startIndex == -1)
                {
                    return string.Empty;
                }

                startIndex += prop.Length;
                // The value ends at the next ", " separator; a quoted value ends just after its
                // closing quote, so commas inside the quotes are kept.
                int endIndex = subject.IndexOf(", ", startIndex);
                // An empty value at the end of the subject makes this index throw, which the catch
                // turns into an empty result.
                if (subject[startIndex] == Convert.ToChar("\""))
                {
                    endIndex = subject.IndexOf("\", ", startIndex) + 1;
                }
                // A value that ends the subject has no separator after it (a quoted one gives 0).
                if (endIndex <= 0)
                {
                    endIndex = subject.Length;
                }

                return subject.Substring(startIndex, endIndex - startIndex).Trim();
            } 
            catch
            {
                return string.Empty;
            }
        }

        public static bool IsValidEmail(this string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }

            try
            {
                // The pattern is not anchored and only needs to appear somewhere; MailAddress then
                // throws on forms it cannot parse, which gives false.
                if (new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*").IsMatch(address))
                {
                    var newAddress = new MailAddress(address.Trim());
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        public static bool IsValidDomain(this string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            try
            {
                // Accepts only dotted names ending in a 2 to 6 letter label, such as
                // "mail.example.com"; single labels and IP addresses are rejected.
                if (new Regex(@"^(?:[-A-Za-z0-9]+\.)+[A-Za-z]{2,6}$").IsMatch(url))
                {
                    Uri tmp = null;
                    return Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out tmp);
                }
                return false;
            }
            catch
            {
                return false;
            }
        }


        public static byte[] ToArray(this Stream input)
        {
            // Copies in 16 KB blocks until Read returns 0, from the stream's current position.
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        public static ReminderResponse ToReminderResponse(this Stream input)
        {
            // This default result is returned whenever the stream is null or the reply does not
            // have the expected shape.
            var result = new ReminderResponse { Success = false, Message = "Failed to connect to reminders server!", };

            if (input == null)
            {
                return result;
            }
            
            var str = Encoding.ASCII.GetString(input.ToArray());
            var parts = str.Trim().Split(new char[] { Convert.ToChar(":") });

            // The reply must split into exactly three colon-separated parts, so a message that
            // itself contains a colon falls back to the default failure result.
            if (parts.Length != 3)
            {
                return result;
            }
                
            bool success;
            // The flag is the text between the first and second colon, up to the first comma;
            // anything bool.TryParse rejects counts as failure.
            if (!bool.TryParse(parts[1].Split(new char[] { Convert.ToChar(",") })[0], out success))
            {
                success = false;
            }
            // The message is everything after the second colon, minus its first character and any
            // closing quote-and-brace; for example, 'x:true,y:"Done"}' gives parts 'x', 'true,y'
            // and '"Done"}', and the message 'Done'.
            str = parts[2].Remove(0, 1).Replace("\"}", string.Empty);

            if (str.IndexOf("\\u0") > 0)
            {
                str = str.Remove(str.IndexOf("\\u0"));
            }


            result.Message = str;
            result.Success = success;

            return result;

        }

        public static UnsubscribeResponse ToUnsubscribeResponse(this Stream input)
        {
            var result = new UnsubscribeResponse { Success = false, Message = "Failed to connect to reminders server!", };

            if (input == null)
            {
                return result;
            }

            var str = Encoding.UTF8.GetString(input.ToArray());
            var parts = str.Trim().Split(new char[] { Convert.ToChar(":") });

            if (parts.Length < 3)
            {
                return result;
            }

            // With exactly three parts the reply carries only a flag and a message, parsed the
            // same way as in ToReminderResponse.
            if (parts.Length == 3)
            {
                bool success;
                if (!bool.TryParse(parts[1].Split(new char[] { Convert.ToChar(",") })[0], out success))
                {
                    success = false;
                }
                str = parts[2].Remove(0, 1).Replace("\"}", string.Empty);
                if (str.IndexOf(@"\u0") > 0)
                {
                    str = str.Remove(str.IndexOf(@"\u0"));
                }

                result.Message = str;
                result.Success = success;

                return result;
            }

            bool success2;
            if (!bool.TryParse(parts[1].Split(new char[] { Convert.ToChar(",") })[0], out success2))
            {
                success2 = false;
            }

            var subscriptions = new System.Collections.Specialized.NameValueCollection();
            // Subscription entries start at the fourth part; only parts that contain "checkbox"
            // and split on backslashes into exactly eight pieces are kept, using piece 4 as the
            // name and piece 7 as the value with their escape remnants stripped.
            for (int i = 3; i < parts.Length; i++)
            {
                var item = parts[i];
                var index = item.IndexOf("checkbox");
                if (index >= 0)
                {
                    var split = item.Remove(0, index).Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                    if (split.Length == 8)
                    {
                        subscriptions.Add(split[4].Replace("u0022", string.Empty), split[7].Replace("u003E", string.Empty));
                    }
                }
            }

            // When subscriptions are returned the message is always empty.
            result.Message = string.Empty;
            result.Subscriptions = subscriptions;
            result.Success = success2;
            return result;

        }

        public static UnsubscribeConfirmationResponse ToUnsubscribeConfirmationResponse(this Stream input)
        {
            var result = new UnsubscribeConfirmationResponse { Success = false, Message = "Failed to connect to reminders server!", };

            if (input == null)
            {
                return result;
            }

            var str = Encoding.ASCII.GetString(input.ToArray());
            var parts = str.Trim().Split(new char[] { Convert.ToChar(":") });

            // A confirmation reply must have exactly four colon-separated parts, and its message
            // comes from the fourth part instead of the third.
            if (parts.Length != 4)
            {
                return result;
            }

            bool success;
            if (!bool.TryParse(parts[1].Split(new char[] { Convert.ToChar(",") })[0], out success))
            {
                success = false;
            }
            str = parts[3].Remove(0, 1).Replace("\"}", string.Empty);

            if (str.IndexOf("\\u0") > 0)
            {
                str = str.Remove(str.IndexOf("\\u0"));
            }

            result.Message = str;
            result.Success = success;

            return result;

        }

        public static string UniqueFileName(this string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }

            var id = UniqueId(string.Empty).Replace("-", string.Empty);
            // Keeps the second half of the 32 hex digits, so for example "C:\certs\a.pem" becomes
            // "C:\certs\a-<16 hex digits>.pem".
            id = id.Remove(0, id.Length / 2);

            var filePart = Path.GetFileNameWithoutExtension(fileName);
            var path = Path.GetDirectoryName(fileName);

            // A name like ".pem" has no file part, so "CERT" is used to avoid a leading dash.
            if (string.IsNullOrEmpty(filePart))
            {
                filePart = "CERT";
            }

            // Path.GetDirectoryName drops the trailing separator, so it is added back before
            // joining.
            if (!string.IsNullOrEmpty(path) && path[path.Length - 1] != Path.DirectorySeparatorChar)
            {
                path += Path.DirectorySeparatorChar;
            }

            return string.Format("{0}{1}-{2}{3}", path, filePart, id, Path.GetExtension(fileName));
        }

        /// <summary>
        /// Without a private key a certificate cannot sign, so by default it is rejected before its
        /// usages are read.
        /// </summary>
        public static bool IsCodeSigning(this X509Certificate2 cert, bool checkPrivateKey = true)
        {
            if (cert == null || (checkPrivateKey && !cert.HasPrivateKey)) { return false; }

            try
            {
                // SingleOrDefault throws when the extended key usage extension appears more than
                // once; the catch then reports false.
                var extension = cert.Extensions.OfType<System.Security.Cryptography.X509Certificates.X509Extension>().SingleOrDefault(x => x.Oid.Value.Equals(X509Extensions.ExtendedKeyUsage.Id));

                if (extension != null)
                {
                    var ekus = (extension as X509EnhancedKeyUsageExtension).EnhancedKeyUsages.OfType<Oid>();
                    return ekus.Any(o => o.Value.Equals(KeyPurposeID.IdKPCodeSigning.Id));
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True when the certificate allows server authentication, with or without client
        /// authentication.
        /// </summary>
        public static bool IsSSL(this X509Certificate2 cert)
        {
            if (cert == null) { return false; }

            try
            {
                var extension = cert.Extensions.OfType<System.Security.Cryptography.X509Certificates.X509Extension>().SingleOrDefault(x => x.Oid.Value.Equals(X509Extensions.ExtendedKeyUsage.Id));

                if (extension != null)
                {
                    var ekus = (extension as X509EnhancedKeyUsageExtension).EnhancedKeyUsages.OfType<Oid>();

                    return ekus.Any(o => o.Value.Equals(KeyPurposeID.IdKPServerAuth.Id));
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        public static bool IsEmailProtection(this X509Certificate2 cert)
        {
            if (cert == null) { return false; }

            try
            {
                var extension = cert.Extensions.OfType<System.Security.Cryptography.X509Certificates.X509Extension>().SingleOrDefault(x => x.Oid.Value.Equals(X509Extensions.ExtendedKeyUsage.Id));

                if (extension != null)
                {
                    var ekus = (extension as X509EnhancedKeyUsageExtension).EnhancedKeyUsages.OfType<Oid>();
                    return ekus.Any(o => o.Value.Equals(KeyPurposeID.IdKPEmailProtection.Id));
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }       

        public static bool IsFiddler(this X509Certificate2 cert)
        {
            if (cert == null) { return false; }

            try
            {
                // Compares the issuer's simple name, not the subject's, since the second argument
                // asks for the issuer.
                return cert.GetNameInfo(X509NameType.SimpleName, true).Equals(FiddlerCertificatesIssuerName);
            }
            catch
            {
                return false;
            }
        }

        public static void SetFilter(this System.Windows.Forms.FileDialog dlg, string fileName)
        {
            var fileExt = Path.GetExtension(fileName);

            // The filter is built from the given file name's extension, for example "a.pem"
            // gives "PEM File (*.pem)|*.pem"; a name with no extension makes Remove throw.
            dlg.Filter = string.Format("{0} File (*{1})|*{1}", fileExt.Remove(0, 1).ToUpper(), fileExt);
        }


        public static bool IsCodeSignRequest(this SettingValue setting)
        {
            if (setting == null)
            {
                Logger.Log(null, "IsCodeSignRequest called for NULL SettingValue");
                return false;
            }

            // A request counts as code signing only by the prefix of its request id.
            return setting.RequestId.StartsWith("VelriDorReq-CodeSign");
        }

        public static void SetProxyParamsAndTimeout(this HttpWebRequest request, ushort timeoutSeconds)
        {
            if (request == null) { return; }

            // The system proxy is used only when no proxy is set, and either way the current
            // Windows credentials are sent to it.
            if (request.Proxy == null)
            {
                request.Proxy = WebRequest.GetSystemWebProxy();
            }

            request.Proxy.Credentials = CredentialCache.DefaultCredentials;
            // Timeout is in milliseconds, so for example 30 seconds becomes 30000.
            request.Timeout = timeoutSeconds * 1000;
        }

        public static void SetProxyParams(this WebClient client)
        {
            if (client == null) { return; }

            if (client.Proxy == null)
            {
                client.Proxy = WebRequest.GetSystemWebProxy();
            }

            client.Proxy.Credentials = CredentialCache.DefaultCredentials;
        }
        
        public static void RemoveFromStore(this X509Certificate2 certificate, StoreName storeName, StoreLocation storeLocation)
        {
            X509Store store = new X509Store(storeName, storeLocation);

            try
            {
                // OpenExistingOnly keeps a missing store from being created just to remove
                // something from it.
                store.Open(OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly);
                var results = store.Certificates.Find(X509FindType.FindByThumbprint, certificate.Thumbprint, false);

                // Removes only when the thumbprint matches exactly one certificate; with no match
                // nothing changes.
                if (results != null && results.Count == 1)
                {
                    store.Remove(results[0]);
                }
            }
            finally
            {
                CloseStore(store);
            }
        }

        public static void CloseStore(this X509Store store)
        {
            if(store != null)
            {
                store.Close();
            }
        }

        public static void AddSubItem(this ListViewItem lvi, string content = "", byte iterations = 1)
        {
            if(lvi == null || lvi.SubItems == null) { return; }

            for (byte i = 0; i < iterations; i++)
            {
                lvi.SubItems.Add(content);
            }
        }

        public static void ChangeColor(this ListViewItem item, System.Drawing.Color color)
        {
            if(item == null) { return; }

            // Sub-items keep their own colors only when this is false, so it must be set before
            // coloring them.
            item.UseItemStyleForSubItems = false;

            item.SubItems.OfType<ListViewItem.ListViewSubItem>().ToList().ForEach(si => si.ForeColor = color);
            item.ForeColor = color;
        }

        public static int Requests(this ListViewEx listView)
        {
            // Requests exist only when the first group's header contains "Requests"; their count
            // is that group's item count.
            if(listView.Groups.Count.Equals(0) || !listView.Groups[0].Header.Contains("Requests"))
            {
                return 0;
            }

            return listView.Groups[0].Items.Count;
        }

        public static int CheckedCertificates(this ListViewEx listView)
        {
            if(listView.Requests().Equals(0))
            {
                return listView.CheckedItems.OfType<ListViewItem>().Count();
            }

            // When a request group exists, its checked items are excluded from the certificate
            // count.
            return listView.CheckedItems.OfType<ListViewItem>().Count(i => i.Group != listView.Groups[0]);
        }

        public static bool ValidateIPAddress(string ipAddress)
        {
            Regex rgx = new Regex(@"\b(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b");
            return rgx.IsMatch(ipAddress);
        }


        public static int CheckedRequests(this ListViewEx listView)
        {
            if (listView.Requests().Equals(0)) { return 0; }

            return listView.CheckedItems.OfType<ListViewItem>().Count(i => i.Group == listView.Groups[0]);
        }

        /// <summary>
        /// Retreives the local machine's fisrt MAC address.
        /// </summary>
        /// <returns>The machine's fist MAC address</returns>
        public static PhysicalAddress GetMacAddress()
        {
            foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Returns the first Ethernet interface in enumeration order, or null when there is
                // none.
                if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    return networkInterface.GetPhysicalAddress();
                }
            }
                
            return null;
        }

        public static IPAddress GetIPAddress(string hostName)
        {
            PingReply pingReply;
            using (Ping ping = new Ping())
            {
                // Resolves the host by pinging it, so a host that does not answer gives null even when
                // its name resolves.
                pingReply = ping.Send(hostName);
            }

            if (pingReply.Status.Equals(IPStatus.Success))
            {
                return pingReply.Address;
            }

            return null;
        }

        /// <summary>
        /// Retreives an array of the machine's certificates.
        /// </summary>
        /// <returns>Array of Base64-encoded certificates</returns>
        public static string[] GetScannedCerts()
        {
            var list = new List<string>();

            // Certificates from the machine store come first, then those of the current user; a
            // certificate in both appears twice.
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            var enumerator = store.Certificates.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var cert = enumerator.Current;
                list.Add(Convert.ToBase64String(cert.GetRawCertData()));
            }
            store.Close();

            var storeU = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            storeU.Open(OpenFlags.ReadOnly);
            enumerator = storeU.Certificates.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var cert = enumerator.Current;
                list.Add(Convert.ToBase64String(cert.GetRawCertData()));
            }
            storeU.Close();

            return list.ToArray();
        }

        /// <summary>
        /// Packages the provided bytes as an PEM RSA Private key
        /// </summary>
        /// <param name="bytes">RSA Parameters as bytes</param>
        /// <returns>PEM RSA Private key</returns>
        public static string packagePemRsaPrivateKey(byte[] bytes)
        {
            TextWriter textWriter = new StringWriter();
            // Lines end with a single line feed regardless of platform.
            textWriter.NewLine = "\n";
            char[] array = Convert.ToBase64String(bytes, 0, bytes.Length).ToCharArray();
            textWriter.WriteLine("-----BEGIN RSA PRIVATE KEY-----");
            // Base64 text is written in lines of at most 64 characters, for example 100 characters
            // give lines of 64 and 36.
            for (int i = 0; i < array.Length; i += 64)
            {
                textWriter.WriteLine(array, i, Math.Min(64, array.Length - i));
            }
            textWriter.WriteLine("-----END RSA PRIVATE KEY-----");
            return textWriter.ToString();
        }

        /// <summary>
        /// Packages the provided bytes as an PEM Certificate
        /// </summary>
        /// <param name="bytes">Certificate as bytes</param>
        /// <returns>PEM Certificate</returns>
        public static string packagePemCertificate(byte[] bytes)
        {
            TextWriter textWriter = new StringWriter();
            textWriter.NewLine = "\n";
            char[] array = Convert.ToBase64String(bytes, 0, bytes.Length).ToCharArray();
            textWriter.WriteLine("-----BEGIN CERTIFICATE-----");
            for (int i = 0; i < array.Length; i += 64)
            {
                textWriter.WriteLine(array, i, Math.Min(64, array.Length - i));
            }
            textWriter.WriteLine("-----END CERTIFICATE-----");
            return textWriter.ToString();
        }
        /// <summary>
        /// Gets the Exportable Private Key from an X509Certificate2
        /// </summary>
        public static string getPrivateKey(X509Certificate2 cert)
        {
            // The cast throws when the key is not an RSA provider key, and exporting throws when
            // the key is not exportable.
            RSACryptoServiceProvider rsaCsp = (RSACryptoServiceProvider)(cert.PrivateKey ?? CSR.StoredPrivateKey(cert));

            // Each RSA parameter is read as an unsigned big-endian number; the sign argument 1
            // keeps a leading high bit from making it negative.
            RsaPrivateKeyStructure privateKeyStructure =
                new RsaPrivateKeyStructure(
                    new BigInteger(1, rsaCsp.ExportParameters(true).Modulus),
                    new BigInteger(1, rsaCsp.ExportParameters(true).Exponent),
                    new BigInteger(1, rsaCsp.ExportParameters(true).D),
                    new BigInteger(1, rsaCsp.ExportParameters(true).P),
                    new BigInteger(1, rsaCsp.ExportParameters(true).Q),
                    new BigInteger(1, rsaCsp.ExportParameters(true).DP),
                    new BigInteger(1, rsaCsp.ExportParameters(true).DQ),
                    new BigInteger(1, rsaCsp.ExportParameters(true).InverseQ));


            AlgorithmIdentifier aid = new AlgorithmIdentifier(new DerObjectIdentifier("1.2.840.113549.1.1.1"), DerNull.Instance);
            Asn1Encodable encs = privateKeyStructure.ToAsn1Object();
            PrivateKeyInfo pkInfo = new PrivateKeyInfo(aid, encs.ToAsn1Object());
            // Only the inner RSA key structure is encoded, not the whole key info, which matches
            // the RSA PRIVATE KEY header.
            Asn1Encodable privateKeyAsn = pkInfo.PrivateKey;
            return packagePemRsaPrivateKey(privateKeyAsn.GetEncoded());
        }
    }
}

/*
 * A Windows service that, on a one-minute timer, reads the API host from hostname.bin beside its
 * assembly, walks every account file under that host's users folder and, for each team, polls the
 * CA for each saved order in an active status. A newly issued certificate is stored in the team's
 * settings as "Certificate Issued". It is then added to the YubiKey list when the order carries
 * attestation certificates, merged with its request's key when auto-install is on and the type is
 * SSL, and pushed over SSH and SFTP when the order names a deploy action. After the teams, it
 * posts the certificates bound in local IIS to the API whenever the IIS monitor settings say a
 * scan is due. CheckTeam points the static Settings file names at the current team before any
 * Settings call, and runs are kept from overlapping by a lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Text;
using System.Threading;

using Microsoft.Web.Administration;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Renci.SshNet;
using RestSharp;

using LanneVex;
using LanneVex.Core;
using LanneVex.DTO;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("LanneVex.Tests")]

namespace LanneVexAgent
{
    /// <summary>
    /// The agent. Every minute it asks the CA about the orders of each team the app has saved,
    /// records each issued certificate, installs the SSL ones, lists the YubiKey ones for the app,
    /// deploys to a bound SSH action, and syncs the certificates bound in IIS when that is due.
    /// </summary>
    public class Service : ServiceBase
    {
        /// <summary>
        /// Timer period in milliseconds: 60 * 1000 = 60000, one minute; OnStart gives a due time of
        /// 0, so the first run starts at once.
        /// </summary>
        private const int RunInterval = 60 * 1000;

        /// <summary>
        /// The agent's folder: it is installed beside the app and reads the app's files there.
        /// </summary>
        internal static string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// Created in OnStart and disposed in OnStop, so OnStop expects OnStart to have run.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Also keeps the shared static Settings file names, which CheckTeam rewrites per team,
        /// from being changed by two runs at once.
        /// </summary>
        private readonly object running = new object();

        public Service()
        {
            // The name the Service Control Manager knows this service by.
            ServiceName = "LanneVex";
        }

        protected override void OnStart(string[] args)
        {
            Logger.Log(null, "Agent started in " + folder);
            // The callback runs on a thread-pool thread, and System.Threading.Timer does not wait
            // for a previous callback to finish, which is why Run guards itself with TryEnter.
            timer = new Timer(state => Run(), null, 0, RunInterval);
        }

        protected override void OnStop()
        {
            // Disposing stops further ticks but does not wait for a run already in progress.
            timer.Dispose();
            Logger.Log(null, "Agent stopped");
        }

        /// <summary>
        /// One run; a run still going when the next is due lets that one pass.
        /// </summary>
        internal void Run()
        {
            // With no timeout TryEnter returns false at once while another run holds the lock; the
            // skipped tick is not retried, and the next chance comes a minute later.
            if (!Monitor.TryEnter(running))
                return;
            try
            {
                Logger.Log(null, "Agent run");
                // Without hostname.bin nothing happens, not even the IIS sync; its text is used
                // both as a folder name here and as the API address in ApiAddress.
                if (File.Exists(Path.Combine(folder, "hostname.bin")))
                {
                    string apiUrlBase = File.ReadAllText(Path.Combine(folder, "hostname.bin"));
                    string usersFolder = Path.Combine(folder, apiUrlBase + "/users");
                    if (Directory.Exists(usersFolder))
                    {
                        // An exception from any team ends the whole run at the catch below, so the
                        // remaining teams and the IIS sync wait for the next minute.
                        foreach (string userFile in Directory.GetFiles(usersFolder, "*.bin"))
                            foreach (Account account in UserSettings.LoadAccounts(userFile))
                                foreach (Team team in account.Teams)
                                    CheckTeam(apiUrlBase, team);
                    }
                    // Called every run; SyncIis decides for itself whether a scan is due.
                    SyncIis();
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed so the timer keeps firing; the finally
                // still releases the lock.
                Logger.Log(e, "Agent run failed");
            }
            finally
            {
                Monitor.Exit(running);
            }
        }

        private static string ApiAddress()
        {
            var hostName = File.ReadAllText(Path.Combine(folder, "hostname.bin"));
            return hostName.Contains("http://") || hostName.Contains("https://") ? hostName : "https://" + hostName;
        }

        /// <summary>
        /// Checks the team's orders with the CA as the app's Refresh does and takes each issued
        /// certificate as far as the settings say.
        /// </summary>
        private void CheckTeam(string apiUrlBase, Team team)
        {
            // Assigned before the first Settings call below so that Load and UpdateSetting work on
            // this team's files; account number 123 gives <folder>/H/teams/123.bin and
            // 123-tools.bin.
            Settings.protoBufFileName = Path.Combine(folder, apiUrlBase + "/teams/" + team.AccountNumber + ".bin");
            Settings.settingsFileName = Path.Combine(folder, apiUrlBase + "/teams/" + team.AccountNumber + "-tools.bin");

            // Auto-install stays on unless autoInstallSettings.bin exists; Convert.ToBoolean
            // accepts "True" or "False" in any case, and any other text throws FormatException,
            // ending the run.
            bool autoInstall = true;

            if (File.Exists(Path.Combine(folder, "autoInstallSettings.bin")))
            {
                autoInstall = Convert.ToBoolean(File.ReadAllText(Path.Combine(folder, "autoInstallSettings.bin")));
            }

            foreach (SettingValue setting in Settings.Load())
            {
                // Only these five statuses are polled, and a null status is skipped; installed and
                // deployed orders are still polled every minute, so a certificate that the CA
                // replaces is caught by the comparison below.
                if (setting.CertificateStatus != null && (setting.CertificateStatus.Equals("DormeNix Order Submitted") || setting.CertificateStatus.Equals("Domain Validation Triggered") || setting.CertificateStatus.Equals("Certificate Issued") || setting.CertificateStatus.Equals("Certificate Installed") || setting.CertificateStatus.Equals("Certificate Deployed")))
                {
                    var pkcs7 = checkCertificate(setting.CertificateOrderRef, team.AccountKey, team.SecretKey);

                    // A connection or error answer abandons the rest of this team's orders until
                    // the next run, whereas null (not issued yet) only moves on to the next order.
                    if (pkcs7 != null && pkcs7.Equals("CONNECTION_ERROR"))
                        return;

                    if (pkcs7 == null)
                    {
                        Logger.Log(null, "No certificate issued yet for certificate order : " + setting.CertificateOrderRef);
                        continue;
                    }

                    X509Certificate2 issued = getCertificate(pkcs7);
                    // Parsed certificates are compared, and X509Certificate.Equals matches on
                    // issuer and serial number, so a re-encoded answer for the same certificate is
                    // not treated as new; only a different certificate resets the status to
                    // "Certificate Issued" and so sets off install and deploy again.
                    if (setting.Pkcs7 == null || !getCertificate(setting.Pkcs7).Equals(issued))
                    {
                        setting.Pkcs7 = pkcs7;
                        setting.CertificateStatus = "Certificate Issued";
                        Settings.UpdateSetting(setting);
                        Logger.Log(null, "Certificate issued for certificate order : " + setting.CertificateOrderRef);

                        if (setting.AttestationCert != null && setting.AttestationIssuerCert != null)
                        {
                            // A key made on the YubiKey: the app offers to import the certificate into the device.
                            YubikeyCert yubikeyCert = new YubikeyCert();
                            yubikeyCert.CertType = setting.CertificateType;
                            // Marked not installed, so the entry is listed as waiting for import
                            // into the device.
                            yubikeyCert.IsInstalled = false;
                            yubikeyCert.OderId = setting.CertificateOrderRef;
                            yubikeyCert.Pkcs7 = setting.Pkcs7;
                            yubikeyCert.Thumbprint = issued.Thumbprint;
                            // The short date follows the current culture of the service process.
                            yubikeyCert.ValidTo = issued.NotAfter.ToShortDateString().Replace("//", "////");
                            yubikeyCert.ValidFrom = issued.NotBefore.ToShortDateString().Replace("//", "////");
                            // SimpleName with false reads the subject's name and with true the
                            // issuer's.
                            yubikeyCert.IssuedTo = issued.GetNameInfo(X509NameType.SimpleName, false);
                            yubikeyCert.IssuedBy = issued.GetNameInfo(X509NameType.SimpleName, true);

                            // LoadCerts gives null when the file is missing or unreadable, hence
                            // the empty list; entries are keyed by order ref, so a reissue
                            // replaces the earlier entry instead of adding a second one.
                            List<YubikeyCert> certs = YubikeyFileUtils.LoadCerts() ?? new List<YubikeyCert>();
                            certs.RemoveAll(x => x.OderId == yubikeyCert.OderId);
                            certs.Add(yubikeyCert);
                            YubikeyFileUtils.SaveCerts(certs);
                        }
                    }

                    // Reached right after a new issue, and also on later runs when an earlier
                    // install failed and left the status at "Certificate Issued", so a failing
                    // install is retried every minute.
                    if (autoInstall && setting.CertificateStatus.Equals("Certificate Issued") && setting.CertificateType.Equals("SSL"))
                    {
                        if (!CSR.MergeCertificateWithPrivateKey(issued, setting))
                        {
                            Logger.Log(null, "Unable to install certificate for certificate order : " + setting.CertificateOrderRef);
                        }
                        else
                        {
                            setting.CertificateStatus = "Certificate Installed";
                            Settings.UpdateSetting(setting);
                            Logger.Log(null, "Certificate installed for certificate order : " + setting.CertificateOrderRef);
                        }
                    }

                    // CertificateStatus cannot be null here because the filter above admits only
                    // named statuses; a successful install just above leads straight into the
                    // deploy in the same pass.
                    if (setting.SshAction != null && setting.CertificateStatus.Equals("Certificate Installed") && setting.CertificateType.Equals("SSL"))
                    {
                        // SshSettings.bin is read again for each order with a bound action, and
                        // every entry whose ActionName matches is deployed, so two actions with
                        // the same name both run.
                        foreach (DeploySsh dsInfo in DeploySshSettings.LoadSshSettings(Path.Combine(folder, "SshSettings.bin")))
                        {
                            if (dsInfo.ActionName.Equals(setting.SshAction))
                            {
                                // The deploy happens only if a certificate equal to the issued one
                                // is found in LocalMachine\My; when none is found, or the deploy
                                // fails, the status stays "Certificate Installed" and everything,
                                // pre-deploy commands included, is tried again next run.
                                X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                                store.Open(OpenFlags.ReadOnly);

                                foreach (X509Certificate2 certificate in store.Certificates)
                                {
                                    // Mono hands out store certificates without their keys: the request's own key is the one merged with it.
                                    if (certificate.Equals(issued) && deploy(dsInfo, certificate, (RSA)certificate.PrivateKey ?? new RSACryptoServiceProvider(new CspParameters { KeyContainerName = setting.RequestId, Flags = CspProviderFlags.UseMachineKeyStore })))
                                    {
                                        // Set for each matching store entry whose deploy
                                        // succeeded.
                                        setting.CertificateStatus = "Certificate Deployed";
                                        Settings.UpdateSetting(setting);
                                        Logger.Log(null, "Certificate installed and deployed for certificate order : " + setting.CertificateOrderRef);
                                    }
                                }
                                store.Close();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The CA's answer for the order, as MainForm.checkCertificate reads it: the PKCS#7 when
        /// issued, null when not yet, "CONNECTION_ERROR" on no answer or an error answer.
        /// </summary>
        private static string checkCertificate(string certificateOrder, string accountKey, string secretKey)
        {
            var client = new RestClient(ApiAddress());

            var request = new RestRequest("certificate/{Certificate_order}?response_type=pkcs7&response_encoding=base64&query_type=all_certificates", Method.GET);
            // Ten seconds; a timeout leaves Data null below, which is reported as a connection
            // error.
            request.Timeout = 10000;
            request.AddUrlSegment("Certificate_order", certificateOrder);
            request.AddOrUpdateParameter("account_key", accountKey, ParameterType.QueryString);
            request.AddOrUpdateParameter("secret_key", secretKey, ParameterType.QueryString);
            // RestSharp's Execute does not throw on a network failure; it leaves Data null
            // instead, and the keys travel in the query string.
            Dictionary<string, object> res = client.Execute<Dictionary<string, object>>(request).Data;

            if (res == null)
            {
                Logger.Log(null, "Failed to connect to DormeNix server or request timed out");
                return "CONNECTION_ERROR";
            }

            if (res.ContainsKey("order_status"))
            {
                string orderStatus = (string)res["order_status"];
                Logger.Log(null, "Certificate Order No : " + certificateOrder + " with status " + orderStatus);
                // Only "issued" and "expiring. renew soon" yield the certificate; any other
                // status, such as one still pending validation, gives null, meaning not yet
                // issued.
                if (orderStatus.Equals("issued") || orderStatus.Equals("expiring. renew soon"))
                {
                    return (string)res["certificates"];
                }
                return null;
            }
            else if (res.ContainsKey("errors"))
            {
                // Only the first message of the first field that has one is logged before
                // returning; a field with an empty list falls through to the next, and if every
                // list is empty the generic error at the end is returned.
                foreach (KeyValuePair<string, object> t in (Dictionary<string, object>)res["errors"])
                {
                    foreach (object o in (JsonArray)t.Value)
                    {
                        Logger.Log(null, t.Key + " : " + (o != null ? o.ToString() : null));
                        return "CONNECTION_ERROR";
                    }
                }
            }
            else
            {
                // An answer with neither key is read as {response_code, message}; if either key is
                // absent the indexer throws KeyNotFoundException, which ends the agent run.
                Logger.Log(null, "Response Code : " + res["response_code"].ToString() + " - Reponse message : " + res["message"].ToString());
                return "CONNECTION_ERROR";
            }

            Logger.Log(null, "Error occurred during processing of request");
            return "CONNECTION_ERROR";
        }

        /// <summary>
        /// The issued certificate: the first of the PKCS#7 (base64, with or without its armour).
        /// </summary>
        private static X509Certificate2 getCertificate(string pkcs7)
        {
            byte[] enc = null;
            try
            {
                // Raw base64 is tried first; armoured text fails here because '-' is not a base64
                // character.
                enc = Convert.FromBase64String(pkcs7);
            }
            catch (Exception)
            {
                // With the header and footer removed, the line breaks left behind are whitespace,
                // which FromBase64String ignores.
                enc = Convert.FromBase64String(pkcs7.Replace("-----BEGIN PKCS7-----", "").Replace("-----END PKCS7-----", ""));
            }

            // CmsSignedData parses the SignedData, and a selector with no criteria matches every
            // certificate in it; the first one the store returns is taken as the issued
            // certificate, and an empty set throws.
            ArrayList c = new ArrayList(new CmsSignedData(enc).GetCertificates("Collection").GetMatches(new Org.BouncyCastle.X509.Store.X509CertStoreSelector()));
            // Converted to a .NET X509Certificate2 for the Thumbprint, validity dates, GetNameInfo
            // and Equals used by CheckTeam.
            return new X509Certificate2(DotNetUtilities.ToX509Certificate((Org.BouncyCastle.X509.X509Certificate)c[0]));
        }

        /// <summary>
        /// MainForm.deploy's steps: the pre-deploy commands, the private key and the certificate
        /// uploaded as PEM files, the post-deploy commands (commands split on '&').
        /// </summary>
        private static bool deploy(DeploySsh ds, X509Certificate2 cert, RSA key)
        {
            // Holds each step's output and is logged only when every step succeeded; on an
            // exception only the exception is logged, and commands that already ran are not
            // undone.
            StringBuilder deployResult = new StringBuilder();
            try
            {
                PrivateKeyFile pkeyFile;
                using (MemoryStream sshKeyStream = new MemoryStream(Encoding.ASCII.GetBytes(ds.SshKey)))
                {
                    // A blank or whitespace-only password means the key is read as unencrypted.
                    pkeyFile = ds.SshKeyPassword == null || ds.SshKeyPassword.Trim().Equals("") ? new PrivateKeyFile(sshKeyStream) : new PrivateKeyFile(sshKeyStream, ds.SshKeyPassword);
                }
                // Both clients below use this connection info but open their own SSH sessions.
                ConnectionInfo connectionInfo = new ConnectionInfo(ds.Hostname, ds.Username, new PrivateKeyAuthenticationMethod(ds.Username, pkeyFile));

                using (SshClient client = new SshClient(connectionInfo))
                using (SftpClient sftpClient = new SftpClient(connectionInfo))
                {
                    client.Connect();
                    // "a & b" becomes two commands; trimmed empty pieces, as from "a&&b" or a
                    // trailing '&', are skipped, and each command runs in its own channel, so a cd
                    // does not carry over to the next one.
                    foreach (string pCommand in ds.PreDeployCommands.Split('&'))
                    {
                        if (!pCommand.Trim().Equals(""))
                            deployResult.Append("Pre Command : " + pCommand + "\r\nResult : " + client.CreateCommand(pCommand.Trim()).Execute().Trim() + "\r\n");
                    }

                    sftpClient.Connect();
                    // The private key is uploaded before the certificate, and the post-deploy
                    // commands run only once both uploads have succeeded; a key whose private
                    // parameters cannot be exported throws here, and the method returns false.
                    sftpClient.UploadFile(new MemoryStream(Encoding.ASCII.GetBytes(Pem(DotNetUtilities.GetRsaKeyPair(key).Private))), ds.CopyKeyLocation);
                    deployResult.Append("Uploaded private key file to : " + ds.CopyKeyLocation + "\r\n");
                    sftpClient.UploadFile(new MemoryStream(Encoding.ASCII.GetBytes(Pem(DotNetUtilities.FromX509Certificate(cert)))), ds.CopyCertLocation);
                    deployResult.Append("Uploaded certificate file to : " + ds.CopyCertLocation + "\r\n");

                    foreach (string pCommand in ds.PostDeployCommands.Split('&'))
                    {
                        if (!pCommand.Trim().Equals(""))
                            deployResult.Append("Post Command : " + pCommand + "\r\nResult : " + client.CreateCommand(pCommand.Trim()).Execute().Trim() + "\r\n");
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(e, "Action - " + ds.ActionName + " Error - unable to deploy over SSH");
                return false;
            }
            Logger.Log(null, deployResult.ToString());
            return true;
        }

        /// <summary>
        /// PemWriter writes an RSA private key as "RSA PRIVATE KEY" (PKCS#1) and a certificate as
        /// "CERTIFICATE"; NewLine "\n" gives LF line endings instead of the Windows default.
        /// </summary>
        private static string Pem(object o)
        {
            StringWriter writer = new StringWriter() { NewLine = "\n" };
            new PemWriter(writer).WriteObject(o);
            return writer.ToString();
        }

        /// <summary>
        /// When IisSslMonitorSettings.bin says the sync is due (on, and its one-time run or its
        /// interval in hours has come since the last scan), sends the certificates bound in IIS to
        /// the team that TeamMonitorSettings.bin names and records the scan.
        /// </summary>
        private static void SyncIis()
        {
            string configFile = Path.Combine(folder, "IisSslMonitorSettings.bin");
            string teamFile = Path.Combine(folder, "TeamMonitorSettings.bin");
            if (!File.Exists(configFile) || !File.Exists(teamFile))
                return;

            IisSslMonitorConfiguration config = IisSslMonitorSettings.LoadIisSslMonitorSettings(configFile);
            DateTime now = DateTime.Now;
            // Due once a set one-time moment has passed and no scan came after it: with oneTime
            // 09:00, last scan 08:00 and now 09:01 it is due, and after a successful scan
            // lastScannedTime is 09:01, later than oneTime, so it does not fire again.
            bool oneTimeDue = config.oneTime != DateTime.MinValue && config.oneTime <= now && config.lastScannedTime < config.oneTime;
            // With Interval 24 and a last scan at 08:00 it is due from 08:00 the next day; an
            // Interval of 0 or less turns this trigger off, and a config never scanned (MinValue)
            // is due at once.
            bool intervalDue = config.Interval > 0 && config.lastScannedTime.AddHours(config.Interval) <= now;
            // The check is case-sensitive: only the exact text "On" enables the sync.
            if (config.Status != "On" || !(oneTimeDue || intervalDue))
                return;

            // The keys come from TeamMonitorSettings.bin, not from the teams under the users
            // folder.
            MonitorTeam team = TeamMonitorSettings.LoadTeamMonitorSettings(teamFile);
            var certificates = new List<Dictionary<string, string>>();
            using (ServerManager serverManager = new ServerManager())
            {
                foreach (Site site in serverManager.Sites)
                {
                    foreach (Binding binding in site.Bindings)
                    {
                        // Bindings without a certificate, such as plain HTTP ones, have a null
                        // hash.
                        if (binding.CertificateHash == null)
                            continue;
                        // A null store name falls back to "My"; the hash bytes become an uppercase
                        // hex thumbprint, so {0xAB, 0x01} gives "AB01", and validOnly false also
                        // returns expired or untrusted certificates.
                        X509Store store = new X509Store(binding.CertificateStoreName ?? "My", StoreLocation.LocalMachine);
                        store.Open(OpenFlags.ReadOnly);
                        // One entry per binding, so a certificate bound to two bindings is sent
                        // twice.
                        foreach (X509Certificate2 cert in store.Certificates.Find(X509FindType.FindByThumbprint, BitConverter.ToString(binding.CertificateHash).Replace("-", ""), false))
                            certificates.Add(new Dictionary<string, string> { { "site_name", site.Name }, { "binding", binding.BindingInformation }, { "certificate", Pem(DotNetUtilities.FromX509Certificate(cert)) } });
                        store.Close();
                    }
                }
            }

            var client = new RestClient(ApiAddress());
            var request = new RestRequest("certificates/monitored", Method.POST);
            request.Timeout = 60000;
            request.AddJsonBody(new Dictionary<string, object> { { "account_key", team.AccountKey }, { "secret_key", team.SecretKey }, { "certificates", certificates } });
            IRestResponse<Dictionary<string, object>> response = client.Execute<Dictionary<string, object>>(request);
            Dictionary<string, object> res = response.Data;

            // Only an answer holding "monitored" counts as success and sets lastScannedTime to
            // when this check began; after a failure the scan stays due and is tried again on the
            // next run.
            if (res != null && res.ContainsKey("monitored"))
            {
                config.lastScannedTime = now;
                IisSslMonitorSettings.Save(config, configFile);
                Logger.Log(null, "Synced " + certificates.Count + " IIS SSL certificates with team " + team.LanneVexRef);
            }
            else
            {
                Logger.Log(null, "IIS SSL sync with team " + team.LanneVexRef + " failed : " + (res == null ? "no answer" : response.Content));
            }
        }
    }
}

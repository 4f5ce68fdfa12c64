/*
 * Fetches a server's TLS certificate and builds its chain, and separately checks a certificate
 * with online revocation. GetServerCertificates calls GetSSL, which makes an HTTP request and
 * reads the certificate the ServicePoint recorded during the handshake. It then passes that
 * certificate to GetChainCerts. Failures come back as null or an empty list rather than as
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Security.Authentication;

namespace LanneVex
{
    internal class Server
    {
        /// <summary>
        /// Gets chain of certificates. If the chain cannot be built, returns a list
        /// holding only the end certificate.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static List<X509Certificate2> GetChainCerts(X509Certificate2 source)
        {
            List<X509Certificate2> certs = new List<X509Certificate2>();
            if (source == null)
            {
                return certs;
            }
            try
            {
                X509Chain chain = new X509Chain();
                // Revocation is not checked here, and a wrong-usage error alone does not make
                // Build return false.
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreWrongUsage;
                //Build the chain from a copy of the source certificate
                X509Certificate2 copy = new X509Certificate2(source);
                if (!chain.Build(copy) || chain.ChainElements.Count == 0)
                {
                    certs.Add(source);
                    return certs;
                }
                //Create and reverse the order list
                for (int i = chain.ChainElements.Count - 1; i >= 0; i--)
                {
                    certs.Add(chain.ChainElements[i].Certificate);
                }
            }
            catch
            {
                certs.Clear();
            }
            return certs;
        }

        /// <summary>
        /// Returns the certificate the connection saw, or null on any error, including an error
        /// status thrown by GetResponse.
        /// </summary>
        private static X509Certificate GetSSL(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                ServicePoint sp = ServicePointManager.FindServicePoint(uri);
                HttpWebRequest webRequest = WebRequest.Create(uri) as HttpWebRequest;

                // Use a unique connection group so that this request 
                // does not share a connection with other requests.
                webRequest.ConnectionGroupName = Utils.UniqueId("CertTools");

                Utils.SetProxyParamsAndTimeout(webRequest, 5);
                using (WebResponse webResponse = webRequest.GetResponse())
                {
                    webResponse.Close();
                }
                // Closing the group drops this request's connection; the certificate stays on the
                // ServicePoint and is read next.
                sp.CloseConnectionGroup(webRequest.ConnectionGroupName);
                if (sp.Certificate != null)
                {
                    return sp.Certificate;
                }
                //If we did not get certificate, try one last time at a higher up level...
                webRequest = WebRequest.Create(url) as HttpWebRequest;
                Utils.SetProxyParamsAndTimeout(webRequest, 5);
                using(WebResponse webResponse = webRequest.GetResponse())
                {
                    webResponse.Close();
                }
                return webRequest.ServicePoint.Certificate;
            }
            catch
            {
                return null;
            }
        }

        public static List<X509Certificate2> GetServerCertificates(string url)
        {
            try
            {
                X509Certificate source = GetSSL(url);
                if (source == null)
                {
                    throw new Exception();
                }
                // The handshake yields a base X509Certificate; it is wrapped as X509Certificate2
                // because chain building takes that type.
                return GetChainCerts(new X509Certificate2(source));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the certificate chain with online revocation checking.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool IsCertificateValidOnlineCheck(X509Certificate2 source)
        {
            X509Chain chain = new X509Chain
            {
                ChainPolicy =
                {
                    RevocationMode = X509RevocationMode.Online,
                    RevocationFlag = X509RevocationFlag.EntireChain,
                    UrlRetrievalTimeout = TimeSpan.FromMilliseconds(2000),
                    VerificationFlags = X509VerificationFlags.AllFlags,
                    VerificationTime = DateTime.Now
                }
            };

            try
            {
                // Build's return value is not used; the result rests only on ChainStatus being
                // empty, so any reported status in the chain gives false.
                chain.Build(source);
                if (chain.ChainStatus.Length == 0)
                    return true;
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}

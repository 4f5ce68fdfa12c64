/*
 * Sends data to web services through WebClient: a CSR order as a form POST, and reminder
 * subscribe, list and unsubscribe requests as GET query strings. Each Prepare method builds the
 * NameValueCollection that the matching public method assigns to QueryString. The public method
 * then opens the response stream and hands it to a Utils parser. Every public method catches all
 * exceptions and reports failure through its return value instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using LanneVex.Core;

namespace LanneVex
{
    internal class Upload
    {
        #region Reminders

        /// <summary>The reminder service: the ReminderServer app setting, else its public address.</summary>
        private static string ReminderServer
        {
            // The app setting wins when present; the fallback applies only when the key is missing
            // (null), not when it holds an empty value.
            get { return System.Configuration.ConfigurationManager.AppSettings["ReminderServer"] ?? "https://reminder.certtools.example"; }
        }

        /// <summary>
        /// Text fields are URL-encoded here, before WebClient builds the query string from them.
        /// </summary>
        private static NameValueCollection PrepareReminderData(string urls, string email, string first, string last, string alerts)
        {
            //Prepare the parameters we'll be submitting with our request.
            NameValueCollection parameters = new NameValueCollection();
            parameters.Add("posted", "1");
            parameters.Add("ssltools", "1");
            parameters.Add("domain_name", HttpUtility.UrlEncode(urls));
            parameters.Add("email", HttpUtility.UrlEncode(email));
            parameters.Add("first_name", HttpUtility.UrlEncode(first));
            parameters.Add("last_name", HttpUtility.UrlEncode(last));
            // The first alert stands alone and each later one gets the prefix "&alert[]=", all
            // stored in one "alert[]" entry. Example: "a,b,c" becomes "a&alert[]=b&alert[]=c". An
            // empty alerts string gives an empty entry.
            string[] alertArray = alerts.Split(',');
            string all = string.Empty;
            foreach (var s in alertArray)
            {
                if (string.IsNullOrEmpty(all))
                {
                    all += s;
                    continue;
                }
                all += string.Format("&alert[]={0}", s);
            }
            parameters.Add("alert[]", all);

            return parameters;
        }

        private static NameValueCollection PrepareReminderUnsubscribeData(string email)
        {
            //Prepare the parameters we'll be submitting with our request.
            return new NameValueCollection()
            {
                {"email", HttpUtility.UrlEncode(email)},
                {"action", "check"}
            };
        }

        /// <summary>
        /// Turns the caller's selected positions into the keys at those positions in src, then
        /// joins them the same way as PrepareReminderData.
        /// </summary>
        private static NameValueCollection PrepareUnsubscribeConfirmationData(string email, NameValueCollection src,
            IList selected)
        {
            //Prepare the parameters we'll be submitting with our request.
            NameValueCollection parameters = new NameValueCollection();
            parameters.Add("action", "confirm");
            parameters.Add("email", HttpUtility.UrlEncode(email));
            string all = string.Empty;
            foreach (var index in selected)
            {
                // Each item must be a boxed int, or the cast throws; GetUnsubscribeConfirmation
                // catches that. Example: selected [0, 2] over keys x, y, z gives "x&alert[]=z".
                string alert = src.GetKey((int) index);
                if (string.IsNullOrEmpty(all))
                {
                    all += alert;
                    continue;
                }
                all += string.Format("&alert[]={0}", alert);
            }
            parameters.Add("alert[]", all);

            return parameters;
        }
        #endregion

        //Used by our CSR Generator
        public static bool PostCsrData(string name, string email, string phone,
            int productId, int validYears, string csrContent)
        {
            try
            {
                // The CSR is base64-encoded from its ASCII bytes, then URL-encoded, because base64
                // output can contain '+', '/' and '='.
                string encodedCsr = Convert.ToBase64String(Encoding.ASCII.GetBytes(csrContent));
                string data = string.Format("name={0}&email={1}&phone={2}&product={3}&duration={4}&csr={5}",
                    HttpUtility.UrlEncode(name), HttpUtility.UrlEncode(email), HttpUtility.UrlEncode(phone),
                    productId, validYears, HttpUtility.UrlEncode(encodedCsr));
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    Utils.SetProxyParams(client);
                    string response = client.UploadString("https://www.certtools.example/place_order", data);
                    // Success needs this exact reply, compared without regard to case; any other
                    // reply, an empty one, or an exception returns false.
                    if (!string.IsNullOrEmpty(response) && response.ToUpper() == "CSR-DATA-SUCCESS")
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        #region Reminders
        //Used by Reminders Subscription
        public static ReminderResponse SubmitReminderData(string urls, string email, string first, string last, string alerts)
        {
            try
            {
                ReminderResponse response;
                using (WebClient client = new WebClient())
                {
                    client.QueryString = PrepareReminderData(urls, email, first, last, alerts);
                    Utils.SetProxyParams(client);
                    using (Stream resp = client.OpenRead(ReminderServer + "/ajax.php"))
                    {
                        response = Utils.ToReminderResponse(resp);
                    }
                }
                return response;
            }
            catch
            {
                return new ReminderResponse()
                {
                    Message = "Failed to connect to reminders server!",
                    Success = false
                };
            }
        }

        /// <summary>
        /// Sends action "check" to the same endpoint as the confirmation request, which sends
        /// action "confirm".
        /// </summary>
        public static UnsubscribeResponse GetReminders(string email)
        {
            try
            {
                UnsubscribeResponse response;
                using (WebClient client = new WebClient())
                {
                    client.QueryString = PrepareReminderUnsubscribeData(email);
                    Utils.SetProxyParams(client);
                    using (Stream resp = client.OpenRead(ReminderServer + "/unsubscribe.ajax.php"))
                    {
                        response = Utils.ToUnsubscribeResponse(resp);
                    }
                }
                return response;
            }
            catch
            {
                return new UnsubscribeResponse()
                {
                    Message = "Failed to connect to reminders server!",
                    Success = false
                };
            }
        }

        /// <summary>
        /// src must be the same listing the user chose from, since positions in selected are
        /// resolved against its keys.
        /// </summary>
        public static UnsubscribeConfirmationResponse GetUnsubscribeConfirmation(string email, NameValueCollection src,
            IList selected)
        {
            try
            {
                UnsubscribeConfirmationResponse response;
                using (WebClient client = new WebClient())
                {
                    client.QueryString = PrepareUnsubscribeConfirmationData(email, src, selected);
                    Utils.SetProxyParams(client);
                    using (Stream resp = client.OpenRead(ReminderServer + "/unsubscribe.ajax.php"))
                    {
                        response = Utils.ToUnsubscribeConfirmationResponse(resp);
                    }
                }
                return response;
            }
            catch
            {
                return new UnsubscribeConfirmationResponse()
                {
                    Message = "Failed to connect to reminders server!",
                    Success = false
                };
            }
        }
        #endregion
    }
}

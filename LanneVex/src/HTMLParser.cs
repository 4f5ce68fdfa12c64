/*
 * Builds and checks URLs for a host, downloads a lookup page for it and cuts labeled values out of
 * the returned HTML. BuildUrl normalizes the host and, outside diagnostic mode, confirms it with
 * ValidateUrl's HEAD request. GetUrlContent fetches the page, and the GetField variants slice out
 * the text after a label up to an end marker. Every member is static and no state is shared.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace LanneVex
{
    class HTMLParser
    {
        /// <summary>
        /// Only a 200 OK answer to the HEAD request counts as valid. An empty input, any other
        /// status or any exception gives false, and that includes the WebException that GetResponse
        /// throws for error statuses and timeouts.
        /// </summary>
        private static bool ValidateUrl(string url)
        {            
            HttpWebResponse httpResponse = null;
            try
            {
                if (String.IsNullOrEmpty(url))
                {
                    return false;
                }
                string strUrl = url;

                if(!strUrl.StartsWith("http"))
                {
                    strUrl = "http://" + strUrl;
                }

                var webrequest = WebRequest.Create(strUrl) as HttpWebRequest;
                Utils.SetProxyParamsAndTimeout(webrequest, 5);
                webrequest.Method = "HEAD";
                using (httpResponse = webrequest.GetResponse() as HttpWebResponse)
                {
                    return httpResponse.StatusCode == HttpStatusCode.OK;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (httpResponse != null)
                {
                    httpResponse.Close();
                }
            }
        }

        /// <summary>
        /// Yields the start offsets of non-overlapping matches in the original string by searching
        /// an ever shorter suffix. For abcab and ab it yields 0, then cuts to cab with offset 2,
        /// finds ab at 1 and yields 3.
        /// </summary>
        public static System.Collections.IEnumerable IndexOfAll(string haystack, string needle)
        {
            int offset = 0;
            int index;

            while ((index = haystack.IndexOf(needle)) >= 0)
            {
                haystack = haystack.Substring(index + needle.Length);
                offset += index;
                yield return offset;
                offset += needle.Length;
            }
        }

        public static bool BuildUrl(string protocol, string host, out string url, bool isDiag = false)
        {
            string address = host.Replace("https://", string.Empty).Replace("http://", string.Empty);

            string[] addressParts = address.Split('.');
            if (addressParts.Length == 2)
            {
                address = "www." + address;
            }
            address = string.Format("{0}{1}", protocol, address);
            Uri result;
            Boolean validUrl = Uri.TryCreate(address, UriKind.RelativeOrAbsolute, out result);
            if (isDiag && validUrl)
            {
                url = host;
                return true;
            }
            if (ValidateUrl(address) && validUrl)
            {
                url = address;
                return true;
            }

            url = string.Empty;
            return false;
        }

        /// <summary>
        /// Web request to SSLTools - get equivalent SSLTools link and download the html
        /// </summary>
        public static string GetUrlContent(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }

            // build ssltools url: www.ssltools.com/certificate_lookup/<input url without prefix (http/https) >
            string ssltoolsUrl = (System.Configuration.ConfigurationManager.AppSettings["SslLookupUrl"] ?? "http://" + "www.ssltools.com/certificate_lookup/") + url;

            // The host is appended unescaped to the SslLookupUrl app setting, or to the built-in
            // base when that setting is absent. NoCacheNoStore forces a fresh download each time,
            // and download errors are not caught here, so they reach the caller.
            using (WebClient client = new WebClient() { CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore) })
            {
                Utils.SetProxyParams(client);
                return client.DownloadString(ssltoolsUrl);
            }
        }

        /// <summary>
        /// For the html Serial: 12 34&lt;br&gt;, with label Serial: and end marker &lt;br&gt;, the
        /// result is 12 34. A missing label or a missing marker gives an empty string.
        /// </summary>
        public static string GetSimpleField(string html, string label, string endMarker)
        {
            int startIdx = html.IndexOf(label);
            int endIdx = html.IndexOf(endMarker, startIdx + label.Length);

            if (startIdx == -1 || endIdx == -1)
            {
                return string.Empty;
            }
            startIdx += label.Length;
            return html.Substring(startIdx, endIdx - startIdx).Trim();
        }

        public static string GetField(string html, string label)
        {
            string value = string.Empty;

            int startIdx = html.IndexOf(label);
            int endIdx = html.IndexOf("<br>", startIdx + label.Length);

            if (startIdx == -1 || endIdx == -1)
            {
                return value;
            }
            startIdx += label.Length;
            value = html.Substring(startIdx, endIdx - startIdx).Trim();

            if (!string.IsNullOrWhiteSpace(value))
            {
                // Removes CR and LF breaks, then halves runs of spaces in a single pass, so two
                // spaces become one but four spaces become two.
                value = Regex.Replace(value, @"\r\n?|\n", string.Empty).Replace("  ", " ");
            }

            return value;
        }

        /// <summary>
        /// Searches from startIdx, so repeated labels can be read in turn using positions from
        /// GetCertFieldIndex. The value is trimmed but, unlike the two-argument overload, not
        /// cleaned of line breaks.
        /// </summary>
        public static string GetField(string html, string label, int startIdx)
        {
            startIdx = html.IndexOf(label, startIdx);
            int endIdx = html.IndexOf("<br>", startIdx + label.Length);

            if (startIdx == -1 || endIdx == -1)
            {
                return string.Empty;
            }
            startIdx += label.Length;
            return html.Substring(startIdx, endIdx - startIdx).Trim();
        }

        public static int GetCertFieldIndex(string html, string label, int startIdx = 0)
        {
            return html.IndexOf(label, startIdx);
        }
    }
}

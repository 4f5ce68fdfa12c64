// Stand-in for the expiration reminder server https://reminder.certtools.example that Upload.cs
// calls: ajax.php (subscribe), unsubscribe.ajax.php?action=check (list) and ?action=confirm
// (cancel). It keeps each email's reminders (domain, names, alert offset) in memory and answers
// from them in the text shapes Utils.cs parses (PHP json_encode style, HTML escaped as \u0022...).
// Run: mono ReminderServer.exe <port>   (listens on http://127.0.0.1:<port>/)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace ReminderServer
{
    public sealed class Server : IDisposable
    {
        private class Reminder
        {
            public string Key, Domain, FirstName, LastName;
            public int Offset;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, List<Reminder>> reminders = new Dictionary<string, List<Reminder>>(StringComparer.OrdinalIgnoreCase);
        private int lastKey;

        public Server(int port)
        {
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // stopped
            }
            string raw = context.Request.RawUrl;
            int q = raw.IndexOf('?');
            NameValueCollection query = HttpUtility.ParseQueryString(q < 0 ? string.Empty : raw.Substring(q + 1));
            string reply;
            lock (reminders)
            {
                reply = Answer(q < 0 ? raw : raw.Substring(0, q), query);
            }
            Console.WriteLine("{0} -> {1}", raw, reply);
            byte[] body = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private string Answer(string path, NameValueCollection query)
        {
            string email = query["email"] ?? string.Empty;
            string[] alerts = query.GetValues("alert[]") ?? new string[0];
            if (path == "/ajax.php")
            {
                return Subscribe(email, query["domain_name"] ?? string.Empty, query["first_name"], query["last_name"], alerts);
            }
            if (path == "/unsubscribe.ajax.php" && query["action"] == "check")
            {
                return Check(email);
            }
            if (path == "/unsubscribe.ajax.php" && query["action"] == "confirm")
            {
                return Confirm(email, alerts);
            }
            return Reply(false, "Unknown request.");
        }

        private string Subscribe(string email, string domainName, string first, string last, string[] alerts)
        {
            if (email.IndexOf('@') <= 0)
            {
                return Reply(false, "Please enter a valid email address.");
            }
            string[] domains = domainName.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (domains.Length == 0)
            {
                return Reply(false, "Please enter at least one domain name.");
            }
            var offsets = new List<int>();
            foreach (string alert in alerts)
            {
                int offset;
                if (!int.TryParse(alert, out offset))
                {
                    return Reply(false, "Please select at least one alert trigger.");
                }
                offsets.Add(offset);
            }
            if (offsets.Count == 0)
            {
                return Reply(false, "Please select at least one alert trigger.");
            }

            List<Reminder> list;
            if (!reminders.TryGetValue(email, out list))
            {
                reminders[email] = list = new List<Reminder>();
            }
            foreach (string domain in domains)
            {
                foreach (int offset in offsets)
                {
                    if (!list.Exists(r => r.Domain == domain.Trim() && r.Offset == offset))
                    {
                        list.Add(new Reminder { Key = "alert" + (++lastKey), Domain = domain.Trim(), FirstName = first, LastName = last, Offset = offset });
                    }
                }
            }
            return Reply(true, string.Format("Expiration reminders set for {0}.", string.Join(", ", domains)));
        }

        /// <summary>
        /// The list is an HTML fragment of checkbox inputs named by their alert key, each followed
        /// by its label and, after a colon, the subscriber's name.
        /// </summary>
        private string Check(string email)
        {
            List<Reminder> list;
            if (!reminders.TryGetValue(email, out list) || list.Count == 0)
            {
                return Reply(false, string.Format("No reminders found for {0}.", email));
            }
            var html = new StringBuilder();
            foreach (Reminder r in list)
            {
                html.AppendFormat("<input type=\"checkbox\" class=\"alert\" name=\"{0}\" />{1}, {2} days {3} expiration: {4} {5}<br />",
                    r.Key, r.Domain, Math.Abs(r.Offset), r.Offset < 0 ? "before" : "after", r.FirstName, r.LastName);
            }
            return string.Format("{{\"success\":true,\"message\":\"\",\"html\":\"{0}\"}}", Json(html.ToString()));
        }

        private string Confirm(string email, string[] alerts)
        {
            List<Reminder> list;
            int removed = reminders.TryGetValue(email, out list) ? list.RemoveAll(r => Array.IndexOf(alerts, r.Key) >= 0) : 0;
            return string.Format("{{\"success\":{0},\"removed\":{1},\"message\":\"{2}\"}}", removed > 0 ? "true" : "false", removed,
                removed > 0 ? string.Format("{0} reminder(s) cancelled.", removed) : "No matching reminders found.");
        }

        private static string Reply(bool success, string message)
        {
            return string.Format("{{\"success\":{0},\"message\":\"{1}\"}}", success ? "true" : "false", Json(message));
        }

        /// <summary>As PHP's json_encode with JSON_HEX_TAG | JSON_HEX_QUOT | JSON_HEX_AMP | JSON_HEX_APOS.</summary>
        private static string Json(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '"' || c == '<' || c == '>' || c == '&' || c == '\'' || c < ' ')
                {
                    sb.AppendFormat("\\u{0:X4}", (int)c);
                }
                else
                {
                    sb.Append(c == '\\' ? "\\\\" : c == '/' ? "\\/" : c.ToString());
                }
            }
            return sb.ToString();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            using (new Server(int.Parse(args[0])))
            {
                Console.WriteLine("Reminder server stand-in on http://127.0.0.1:{0}/", args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

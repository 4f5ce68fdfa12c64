// Stand-in for the DormeNix SSL Manager REST API (the CA's API, ../../shared/CA-API.md): users,
// teams, vouchers and orders kept in its own state, CSRs signed by its own CA (Issuer.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.X509;

namespace CaApi
{
    public class User
    {
        [JsonProperty("login")] public string Login;
        [JsonProperty("password")] public string Password;
        [JsonProperty("teams")] public List<Team> Teams = new List<Team>();
    }

    public class Team
    {
        [JsonProperty("acct_number")] public string AcctNumber;
        [JsonProperty("company_name")] public string CompanyName;
        [JsonProperty("account_key")] public string AccountKey;
        [JsonProperty("secret_key")] public string SecretKey;
        [JsonProperty("available_funds")] public string AvailableFunds;
        [JsonProperty("is_default_team")] public bool IsDefaultTeam;
        /// <summary>Seed only: unused orders ({ref, product}); moved into Orders at start.</summary>
        [JsonProperty("vouchers")] public List<Order> Vouchers = new List<Order>();
        [JsonProperty("orders")] public List<Order> Orders = new List<Order>();
        /// <summary>The certificates bound in the team's IIS, as the agent's IIS SSL sync last sent them.</summary>
        [JsonProperty("monitored")] public List<Monitored> Monitored = new List<Monitored>();
    }

    public class Monitored
    {
        [JsonProperty("site_name")] public string SiteName;
        [JsonProperty("binding")] public string Binding;
        [JsonProperty("thumbprint")] public string Thumbprint;
        [JsonProperty("common_name")] public string CommonName;
        [JsonProperty("valid_to")] public DateTime ValidTo;
        [JsonProperty("certificate")] public string Certificate;
    }

    public class Order
    {
        [JsonProperty("ref")] public string Ref;
        [JsonProperty("product")] public string Product;
        [JsonProperty("period")] public int Period = 365;
        [JsonProperty("status")] public string Status = "unused";
        [JsonProperty("csr")] public string Csr;
        [JsonProperty("attestation_cert")] public string AttestationCert;
        [JsonProperty("subject")] public string Subject;
        [JsonProperty("names")] public List<string> Names = new List<string>();
        [JsonProperty("validated")] public Dictionary<string, string> Validated = new Dictionary<string, string>();
        [JsonProperty("certificates")] public List<string> Certificates;
    }

    public class State
    {
        [JsonProperty("users")] public List<User> Users = new List<User>();
    }

    public class CaApiServer : IDisposable
    {
        private static readonly Dictionary<string, string> Products = new Dictionary<string, string>
        {
            { "100", "evucc" }, { "101", "ucc" }, { "102", "ev" }, { "103", "highassurance" }, { "104", "trial" }, { "105", "wildcard" },
            { "106", "basicssl" }, { "107", "premiumssl" },
            { "350", "code-signing" }, { "360", "code-signing" }, { "400", "code-signing" }, { "450", "code-signing" },
            { "550", "document-signing" }, { "302", "document-signing" }, { "500", "document-signing" }
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly string stateFile;
        private readonly State state;
        private readonly Issuer issuer;
        private readonly object sync = new object();

        public CaApiServer(int port, string seedFile, string stateFile = null)
        {
            this.stateFile = stateFile;
            string file = stateFile != null && File.Exists(stateFile) ? stateFile : seedFile;
            state = JsonConvert.DeserializeObject<State>(File.ReadAllText(file));
            foreach (Team team in state.Users.SelectMany(u => u.Teams))
            {
                team.Orders.AddRange(team.Vouchers);
                team.Vouchers.Clear();
            }
            issuer = new Issuer(Path.Combine(Path.GetDirectoryName(typeof(CaApiServer).Assembly.Location), "ca"));
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public CaApiServer Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return this;
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            object answer;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                JObject json = body.Trim().StartsWith("{") ? JObject.Parse(body) : new JObject();
                var query = context.Request.QueryString;
                foreach (string key in query.AllKeys.Where(k => k != null && json[k] == null))
                    json[key] = query[key];
                string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                lock (sync)
                {
                    answer = Route(context.Request.HttpMethod, path, json);
                    if (stateFile != null) File.WriteAllText(stateFile, JsonConvert.SerializeObject(state, Formatting.Indented));
                }
            }
            catch (Exception e)
            {
                answer = Fail(500, "Internal error: " + e.Message);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private object Route(string method, string[] path, JObject json)
        {
            string rest = string.Join("/", path.Skip(2));
            string route = path[0] == "certificate" && path.Length > 1 ? method + " certificate" + (rest.Length > 0 ? "/" + rest : "") : method + " " + string.Join("/", path);
            switch (route)
            {
                case "GET users/login": return Login(json);
                case "GET users/get_teams": return Teams(json);
                case "GET users/get_team_keys": return TeamKeys(json);
                case "GET certificates": return List(json);
                case "POST certificates": return Create(json);
                case "POST certificate": return Submit(path[1], json);
                case "GET certificate": return Retrieve(path[1], json);
                case "GET certificate/validations/methods": return Methods(path[1], json);
                case "PUT certificate": return Validate(path[1], json);
                case "POST certificates/monitored": return MonitorCertificates(json);
            }
            return Fail(404, "Unknown call: " + method + " /" + string.Join("/", path));
        }

        private static Dictionary<string, object> Fail(int code, string message)
        {
            return new Dictionary<string, object> { { "response_code", code }, { "message", message } };
        }

        private static Dictionary<string, object> Errors(string field, string message)
        {
            return new Dictionary<string, object> { { "errors", new Dictionary<string, List<string>> { { field, new List<string> { message } } } } };
        }

        private static string Text(JObject json, string name)
        {
            return json[name]?.Type == JTokenType.String ? (string)json[name] : null;
        }

        // The login and the team calls: login and password in the query, as users/get_teams has them.
        private object CheckUser(JObject json, out User user)
        {
            user = null;
            string login = Text(json, "login"), password = Text(json, "password");
            if (string.IsNullOrEmpty(login)) return Errors("login", "can't be blank");
            if (string.IsNullOrEmpty(password)) return Errors("password", "can't be blank");
            user = state.Users.FirstOrDefault(u => u.Login == login);
            if (user == null) return Errors("login", "was not found");
            if (user.Password != password) { user = null; return Errors("password", "incorrect password"); }
            return null;
        }

        private object Login(JObject json)
        {
            object error = CheckUser(json, out User user);
            if (error != null) return error;
            Team team = user.Teams.FirstOrDefault(t => t.IsDefaultTeam) ?? user.Teams[0];
            return new Dictionary<string, object>
            {
                { "login", user.Login }, { "acct_number", team.AcctNumber }, { "company_name", team.CompanyName }, { "account_key", team.AccountKey },
                { "secret_key", team.SecretKey }, { "available_funds", team.AvailableFunds }, { "user_team_count", user.Teams.Count }
            };
        }

        private object Teams(JObject json)
        {
            object error = CheckUser(json, out User user);
            if (error != null) return new[] { error };
            return user.Teams.Select(t => new Dictionary<string, object> { { "acct_number", t.AcctNumber }, { "company_name", t.CompanyName }, { "is_default_team", t.IsDefaultTeam } }).ToList();
        }

        private object TeamKeys(JObject json)
        {
            object error = CheckUser(json, out User user);
            if (error != null) return error;
            Team team = user.Teams.FirstOrDefault(t => t.AcctNumber == Text(json, "acct_number"));
            if (team == null) return Errors("acct_number", "is not a team of " + user.Login);
            return new Dictionary<string, object> { { "acct_number", team.AcctNumber }, { "company_name", team.CompanyName }, { "account_key", team.AccountKey }, { "secret_key", team.SecretKey }, { "available_funds", team.AvailableFunds } };
        }

        // The certificate calls: account_key and secret_key in the query or the JSON body.
        private Team FindTeam(JObject json)
        {
            string key = Text(json, "account_key"), secret = Text(json, "secret_key");
            return state.Users.SelectMany(u => u.Teams).FirstOrDefault(t => t.AccountKey == key && t.SecretKey == secret);
        }

        private static readonly Dictionary<string, object> BadKeys = Errors("login", "account_key and secret_key do not match any account");

        private object List(JObject json)
        {
            Team team = FindTeam(json);
            if (team == null) return new[] { BadKeys };
            string search = Text(json, "search");
            string[] products = search != null && search.StartsWith("product:") ? search.Substring(8).Split(',') : null;
            string[] fields = Text(json, "fields")?.Split(',');
            return team.Orders.Where(o => products == null || products.Contains(o.Product)).Select(o =>
            {
                var all = new Dictionary<string, object> { { "ref", o.Ref }, { "product", o.Product }, { "common_name", CommonName(o) }, { "order_status", o.Status }, { "period", o.Period } };
                return fields == null ? all : all.Where(p => fields.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value);
            }).ToList();
        }

        // C3 / C5: a new order of the product, from the CSR or the attestation pair.
        private object Create(JObject json)
        {
            Team team = FindTeam(json);
            if (team == null) return BadKeys;
            if (!Products.TryGetValue(Text(json, "product") ?? "", out string product)) return Errors("product", "is not included in the list");
            var order = new Order { Ref = "co" + Guid.NewGuid().ToString("N").Substring(0, 10), Product = product };
            if (int.TryParse(Text(json, "period"), out int days) && days > 0) order.Period = days;
            object error = Apply(order, json);
            if (error != null) return error;
            team.Orders.Add(order);
            return Answer(order);
        }

        // C4 / C6: the CSR (or attestation pair) onto an existing order, usually a voucher.
        private object Submit(string orderRef, JObject json)
        {
            object error = FindOrder(orderRef, json, out Order order);
            if (error != null) return error;
            return Apply(order, json) ?? Answer(order);
        }

        /// <summary>
        /// Takes the order's key from the CSR or the attestation certificate. SSL orders then wait
        /// for domain validation (C8/C9); code and document signing orders need none and are issued.
        /// </summary>
        private object Apply(Order order, JObject json)
        {
            bool ssl = IsSsl(order);
            string csrPem = Text(json, "csr"), attestation = Text(json, "attestation_cert");
            Org.BouncyCastle.Pkcs.Pkcs10CertificationRequest csr = null;
            if (!string.IsNullOrEmpty(csrPem) || ssl)
            {
                csr = Issuer.ReadCsr(csrPem);
                if (csr == null) return Errors("csr", "is not a valid certificate signing request");
                if (ssl && Issuer.Names(csr).Count == 0) return Errors("csr", "has no common name");
            }
            else if (Issuer.ReadCertificate(attestation) == null || Issuer.ReadCertificate(Text(json, "attestation_issuer_cert")) == null)
            {
                return Errors("attestation_cert", "a CSR or an attestation certificate with its issuer certificate is required");
            }
            order.Csr = csr != null ? csrPem : null;
            order.AttestationCert = csr == null ? attestation : null;
            order.Names = csr != null && ssl ? Issuer.Names(csr) : new List<string>();
            order.Subject = csr != null ? csr.GetCertificationRequestInfo().Subject.ToString() : AttestedSubject(json);
            order.Validated.Clear();
            order.Certificates = null;
            order.Status = "pending validation";
            if (!ssl) Issue(order);
            return null;
        }

        private static string AttestedSubject(JObject json)
        {
            var parts = new List<string>();
            void Add(string attr, string field) { string v = Text(json, field); if (!string.IsNullOrEmpty(v)) parts.Add(attr + "=" + v.Replace(",", "\\,")); }
            Add("C", "country"); Add("ST", "state_or_province"); Add("L", "locality"); Add("O", "organization"); Add("OU", "organization_unit");
            Add("CN", string.IsNullOrEmpty(Text(json, "organization")) ? "last_name" : "organization");
            return string.Join(",", parts);
        }

        private void Issue(Order order)
        {
            var key = order.Csr != null ? Issuer.ReadCsr(order.Csr).GetPublicKey() : Issuer.ReadCertificate(order.AttestationCert).GetPublicKey();
            order.Certificates = issuer.Issue(key, new X509Name(order.Subject), order.Names, IsSsl(order) ? "ssl" : order.Product, order.Period);
            order.Status = "issued";
        }

        private static bool IsSsl(Order order)
        {
            return order.Product != "code-signing" && order.Product != "document-signing";
        }

        private static string CommonName(Order order)
        {
            return (order.Subject == null ? null : new X509Name(order.Subject).GetValueList(X509Name.CN).Cast<string>().FirstOrDefault()) ?? order.Names.FirstOrDefault();
        }

        private static Dictionary<string, object> Answer(Order order)
        {
            return new Dictionary<string, object> { { "ref", order.Ref }, { "order_status", order.Status }, { "certificates", order.Certificates == null ? null : string.Concat(order.Certificates) } };
        }

        private object FindOrder(string orderRef, JObject json, out Order order)
        {
            order = null;
            Team team = FindTeam(json);
            if (team == null) return BadKeys;
            order = team.Orders.FirstOrDefault(o => o.Ref == orderRef);
            return order == null ? Fail(404, "Certificate order " + orderRef + " was not found") : null;
        }

        // C7
        private object Retrieve(string orderRef, JObject json)
        {
            object error = FindOrder(orderRef, json, out Order order);
            if (error != null) return error;
            return new Dictionary<string, object>
            {
                { "ref", order.Ref }, { "order_status", order.Status }, { "common_name", CommonName(order) },
                { "certificates", order.Certificates == null ? null : Issuer.Pkcs7(order.Certificates) }
            };
        }

        private static byte[] CsrDer(Order order)
        {
            return Issuer.ReadCsr(order.Csr).GetDerEncoded();
        }

        // C8
        private object Methods(string orderRef, JObject json)
        {
            object error = FindOrder(orderRef, json, out Order order);
            if (error != null) return error;
            if (order.Csr == null || order.Names.Count == 0) return Fail(422, "Certificate order " + orderRef + " has no domains to validate");
            return new Dictionary<string, object> { { "dcv_methods", order.Names.ToDictionary(n => n, n => (object)Issuer.DcvMethods(order.Ref, CsrDer(order), n)) } };
        }

        // C9: a DCV method chosen for some of the order's names; once every name has one, it is issued.
        private object Validate(string orderRef, JObject json)
        {
            object error = FindOrder(orderRef, json, out Order order);
            if (error != null) return error;
            if (order.Csr == null || order.Names.Count == 0) return Fail(422, "Certificate order " + orderRef + " has no domains to validate");
            if (!(json["domains"] is JObject domains) || domains.Count == 0) return Errors("domains", "can't be blank");
            foreach (var domain in domains.Properties())
            {
                string dcv = (domain.Value as JObject)?["dcv"]?.ToString();
                if (!order.Names.Contains(domain.Name)) return Errors("domains", domain.Name + " is not a domain of the order");
                var emails = (List<string>)Issuer.DcvMethods(order.Ref, CsrDer(order), domain.Name)["email_addresses"];
                if (dcv != "HTTP_CSR_HASH" && dcv != "CNAME_CSR_HASH" && !emails.Contains(dcv)) return Errors("dcv", "'" + dcv + "' is not a method offered for " + domain.Name);
            }
            foreach (var domain in domains.Properties())
                order.Validated[domain.Name] = domain.Value["dcv"].ToString();
            if (order.Status != "issued" && order.Names.All(order.Validated.ContainsKey)) Issue(order);
            return new Dictionary<string, object> { { "ref", order.Ref }, { "order_status", order.Status } };
        }

        // The agent's IIS SSL sync: {account_key, secret_key, certificates: [{site_name, binding,
        // certificate (PEM)}]}; the certificates bound in the team's IIS replace those it monitored.
        private object MonitorCertificates(JObject json)
        {
            Team team = FindTeam(json);
            if (team == null) return BadKeys;
            if (!(json["certificates"] is JArray certificates)) return Errors("certificates", "can't be blank");
            var monitored = new List<Monitored>();
            foreach (JToken item in certificates)
            {
                var certificate = Issuer.ReadCertificate(item["certificate"]?.ToString());
                if (certificate == null) return Errors("certificates", "holds something that is not a PEM certificate");
                monitored.Add(new Monitored
                {
                    SiteName = item["site_name"]?.ToString(), Binding = item["binding"]?.ToString(), Certificate = item["certificate"].ToString(),
                    Thumbprint = BitConverter.ToString(System.Security.Cryptography.SHA1.Create().ComputeHash(certificate.GetEncoded())).Replace("-", ""),
                    CommonName = certificate.SubjectDN.GetValueList(X509Name.CN).Cast<string>().FirstOrDefault(), ValidTo = certificate.NotAfter
                });
            }
            team.Monitored = monitored;
            return new Dictionary<string, object> { { "monitored", monitored.Select(m => m.Thumbprint).ToList() } };
        }
    }
}

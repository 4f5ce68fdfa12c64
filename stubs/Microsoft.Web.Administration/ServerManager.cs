// Stand-in for IIS's Microsoft.Web.Administration (the IIS configuration API; IIS cannot be had
// here and the assembly is not served). Only the members LanneVex and its agent call, shaped like
// the real ones. The sites and their bindings are kept in an applicationHost.config-like XML file:
// the path in the IIS_APPLICATIONHOST_CONFIG environment variable, else applicationHost.config
// beside this assembly (the app's folder, which the agent shares). Until the first CommitChanges
// writes it, the sites are those of a fresh IIS with a second site added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public class ServerManager : IDisposable
    {
        private const string Seed =
            "<sites>" +
            "<site name=\"Default Web Site\"><bindings><binding protocol=\"http\" bindingInformation=\"*:80:\" /></bindings></site>" +
            "<site name=\"Intranet\"><bindings><binding protocol=\"http\" bindingInformation=\"*:8080:\" /></bindings></site>" +
            "</sites>";

        private readonly string path;

        public ServerManager()
        {
            path = Environment.GetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Path.GetDirectoryName(typeof(ServerManager).Assembly.Location), "applicationHost.config");

            XElement sites = File.Exists(path) ? XDocument.Load(path).Root.Element("system.applicationHost").Element("sites") : XElement.Parse(Seed);
            foreach (XElement s in sites.Elements("site"))
            {
                var site = new Site { Name = (string)s.Attribute("name") };
                foreach (XElement b in s.Element("bindings").Elements("binding"))
                {
                    string hash = (string)b.Attribute("certificateHash");
                    site.Bindings.items.Add(new Binding
                    {
                        Protocol = (string)b.Attribute("protocol"),
                        BindingInformation = (string)b.Attribute("bindingInformation"),
                        CertificateHash = hash == null ? null : Enumerable.Range(0, hash.Length / 2).Select(i => Convert.ToByte(hash.Substring(i * 2, 2), 16)).ToArray(),
                        CertificateStoreName = (string)b.Attribute("certificateStoreName"),
                    });
                }
                Sites.items.Add(site);
            }
        }

        public SiteCollection Sites { get; } = new SiteCollection();

        public void CommitChanges()
        {
            var sites = new XElement("sites", Sites.Select(s => new XElement("site", new XAttribute("name", s.Name),
                new XElement("bindings", s.Bindings.Select(b => new XElement("binding",
                    new XAttribute("protocol", b.Protocol),
                    new XAttribute("bindingInformation", b.BindingInformation),
                    b.CertificateHash == null ? null : new XAttribute("certificateHash", BitConverter.ToString(b.CertificateHash).Replace("-", "")),
                    b.CertificateStoreName == null ? null : new XAttribute("certificateStoreName", b.CertificateStoreName)))))));
            new XDocument(new XElement("configuration", new XElement("system.applicationHost", sites))).Save(path);
        }

        public void Dispose() { }
    }

    public class SiteCollection : IEnumerable<Site>
    {
        internal readonly List<Site> items = new List<Site>();

        /// <summary>The site of that name, or null.</summary>
        public Site this[string name] => items.FirstOrDefault(s => s.Name == name);

        public IEnumerator<Site> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Site
    {
        public string Name { get; set; }

        public BindingCollection Bindings { get; } = new BindingCollection();
    }

    public class BindingCollection : IEnumerable<Binding>
    {
        internal readonly List<Binding> items = new List<Binding>();

        /// <summary>Adds an https binding ("ip:port:host") to the certificate with that hash in that store.</summary>
        public Binding Add(string bindingInformation, byte[] certificateHash, string certificateStoreName)
        {
            var binding = new Binding { Protocol = "https", BindingInformation = bindingInformation, CertificateHash = certificateHash, CertificateStoreName = certificateStoreName };
            items.Add(binding);
            return binding;
        }

        public void Remove(Binding element) => items.Remove(element);

        public IEnumerator<Binding> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Binding
    {
        public string Protocol { get; set; }

        /// <summary>"ip:port:host", ip "*" for all unassigned.</summary>
        public string BindingInformation { get; set; }

        public byte[] CertificateHash { get; set; }

        public string CertificateStoreName { get; set; }
    }
}

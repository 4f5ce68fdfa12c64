// SCAFFOLD: replaced by the IIS stand-in (issue 10).
using System;
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public class Site
    {
        public string Name { get; set; }
    }

    public class ServerManager : IDisposable
    {
        public List<Site> Sites { get; } = new List<Site>();
        public void CommitChanges() { }
        public void Dispose() { }
    }
}

using System.Collections.Generic;

namespace LanneVex.Core.API
{
    /// <summary>
    /// The server's error messages by field, as in its "errors": {"field": ["message", ...]} answer.
    /// </summary>
    public class Error
    {
        public List<string> Login { get; set; }
        public List<string> Password { get; set; }
    }
}

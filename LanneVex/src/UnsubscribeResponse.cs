using System.Collections.Specialized;

namespace LanneVex
{
    /// <summary>
    /// The reminders server's answer to a check: the subscriptions of an email, keyed by their
    /// alert name.
    /// </summary>
    public class UnsubscribeResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public NameValueCollection Subscriptions { get; set; }
    }

    /// <summary>
    /// The reminders server's answer to a cancellation.
    /// </summary>
    public class UnsubscribeConfirmationResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}

namespace LanneVex
{
    /// <summary>
    /// The subject and key details a certificate request is made from.
    /// </summary>
    public class InputCSR
    {
        public string CommonName { get; set; }
        public string Subject { get; set; }
        public string Organization { get; set; }
        public string Department { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Email { get; set; }
        public string Street { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public int KeySize { get; set; }
        public object ImportedPrivateKey { get; set; }
    }

    /// <summary>
    /// A generated request and its private key, both as PEM text.
    /// </summary>
    public class OutputCSR
    {
        public string CSRPem { get; set; }
        public string PrivateKeyPem { get; set; }
    }
}

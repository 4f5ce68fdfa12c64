/*
 * Holds the fields decoded from a certificate signing request, added to those of InputCSR, plus a
 * readable name for its algorithm identifier. AlgorithmName checks Algorithm, a dotted OID string,
 * against a fixed table of exact string comparisons and returns the matching name. Several names
 * accept more than one identifier.
 */
namespace LanneVex
{
    public class DecodedCSR : InputCSR
    {
        /// <summary>
        /// ViewCSRForm shows this text in a multi-line box and joins its CRLF-separated lines with
        /// commas when copying.
        /// </summary>
        public string SAN { get; set; }
        /// <summary>
        /// ViewCSRForm warns after decoding whenever this is non-empty.
        /// </summary>
        public string ChallengePassword { get; set; }
        public string Algorithm { get; set; }
        /// <summary>
        /// Both thumbprints are shown and copied exactly as stored; nothing here formats them.
        /// </summary>
        public string MD5Thumbprint { get; set; }
        public string SHA1Thumbprint { get; set; }

        public string AlgorithmName
        {
            get
            {
                // Null or empty gives an empty string rather than "unknown algorithm", so a
                // missing value shows blank.
                if(string.IsNullOrEmpty(Algorithm))
                {
                    return string.Empty;
                }

                // Comparisons use string ==, which is ordinal and exact, with no trimming or
                // prefix matching. An OID with a trailing space falls through to the default.
                if(Algorithm == "1.2.840.113549.1.1.1")
                {
                    return "RSA";
                }

                if(Algorithm == "1.2.840.113549.1.1.5" || Algorithm == "1.3.14.3.2.29")
                {
                    return "sha1RSA";
                }

                if(Algorithm == "1.2.840.113549.1.1.4" || Algorithm == "1.3.14.3.2.3")
                {
                    return "md5RSA";
                }

                if(Algorithm == "1.2.840.10040.4.3" || Algorithm == "1.3.14.3.2.13")
                {
                    return "sha1DSA";
                }

                if(Algorithm == "1.3.14.3.2.15")
                {
                    return "shaRSA";
                }

                if(Algorithm == "1.2.840.113549.1.1.2" || Algorithm == "1.3.14.7.2.3.1")
                {
                    return "md2RSA";
                }

                if(Algorithm == "1.2.840.113549.1.1.3" || Algorithm == "1.3.14.3.2.2" || Algorithm == "1.3.14.3.2.4")
                {
                    return "md4RSA";
                }

                if(Algorithm == "1.3.14.3.2.27")
                {
                    return "dsaSHA1";
                }

                if(Algorithm == "2.16.840.1.101.2.1.1.19")
                {
                    return "mosaicUpdatedSig";
                }

                if(Algorithm == "1.3.14.3.2.26")
                {
                    return "sha1NoSign";
                }

                if(Algorithm == "1.2.840.113549.2.5")
                {
                    return "md5NoSign";
                }

                if(Algorithm == "2.16.840.1.101.3.4.2.1")
                {
                    return "sha256NoSign";
                }

                if(Algorithm == "2.16.840.1.101.3.4.2.2")
                {
                    return "sha384NoSign";
                }

                if(Algorithm == "2.16.840.1.101.3.4.2.3")
                {
                    return "sha512NoSign";
                }

                if(Algorithm == "1.2.840.113549.1.1.11")
                {
                    return "sha256RSA";
                }

                if(Algorithm == "1.2.840.113549.1.1.12")
                {
                    return "sha384RSA";
                }

                if(Algorithm == "1.2.840.113549.1.1.13")
                {
                    return "sha512RSA";
                }

                if(Algorithm == "1.2.840.113549.1.1.10")
                {
                    return "RSASSA-PSS";
                }

                if(Algorithm == "1.2.840.10045.4.1")
                {
                    return "sha1ECDSA";
                }

                if(Algorithm == "1.2.840.10045.4.3.2")
                {
                    return "sha256ECDSA";
                }

                if(Algorithm == "1.2.840.10045.4.3.3")
                {
                    return "sha384ECDSA";
                }

                if(Algorithm == "1.2.840.10045.4.3.4")
                {
                    return "sha512ECDSA";
                }

                // Because matching is exact, this shorter identifier is not confused with the
                // 4.3.2 to 4.3.4 entries above; only this exact string reaches it.
                if(Algorithm == "1.2.840.10045.4.3")
                {
                    return "specifiedECDSA";
                }

                // Any value not in the table, including a well-formed but unlisted OID, gives this
                // fixed text instead of the OID itself.
                return "unknown algorithm";
            }
        }
    }
}

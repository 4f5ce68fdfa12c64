/*
 * Loads and saves one IisSslMonitorConfiguration as a protobuf message encrypted with AES. Loading
 * decrypts the whole file into memory before deserializing. Saving serializes straight through an
 * encrypting stream into a newly created file. Both directions build the same key and IV from the
 * two constants, so a file written by Save can be read back by the loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

// Cryptography Namespaces
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;
using System.IO;

// Protobuf
using ProtoBuf;

using LanneVex.DTO;

namespace LanneVexAgent
{
    class IisSslMonitorSettings
    {
        private const string AccountKey = "SslMonitorAccountKey";
        private const string SecretKey = "SslMonitorSecretKey";

        /// <summary>
        /// Throws on a missing file, bad padding or invalid protobuf data; unlike Save, it does not
        /// turn failures into a return value.
        /// </summary>
        public static IisSslMonitorConfiguration LoadIisSslMonitorSettings(string IisSslMonitorSettingsFilename)
        {
            using (AesCryptoServiceProvider csp = new AesCryptoServiceProvider())
            {
                csp.Mode = CipherMode.ECB;
                csp.Key = aesKey;
                csp.IV = aesIV;
                using (ICryptoTransform decryptor = csp.CreateDecryptor(csp.Key, csp.IV))
                using (FileStream inStream = File.Open(IisSslMonitorSettingsFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (MemoryStream outStream = new MemoryStream())
                using (CryptoStream cryptStream = new CryptoStream(outStream, decryptor, CryptoStreamMode.Write))
                {
                    inStream.CopyTo(cryptStream);
                    // Writes out the last decrypted block with its padding removed; without it the
                    // message's tail would be missing.
                    cryptStream.FlushFinalBlock();
                    // Rewinds to the start so deserialization reads the whole plaintext.
                    outStream.Position = 0;
                    return ProtoBuf.Serializer.Deserialize<IisSslMonitorConfiguration>(outStream);
                }
            }
        }
        /// <summary>
        /// Returns false when any exception is thrown, for example on an unwritable path.
        /// FileMode.Create truncates an existing file before writing.
        /// </summary>
        public static bool Save(IisSslMonitorConfiguration iisMonitorConfig, string IisSslMonitorSettingsFilename)
        {
            try
            {
                using (AesCryptoServiceProvider csp = new AesCryptoServiceProvider())
                {
                    csp.Mode = CipherMode.ECB;
                    csp.Key = aesKey;
                    csp.IV = aesIV;
                    using (ICryptoTransform encryptor = csp.CreateEncryptor(csp.Key, csp.IV))
                    using (FileStream outStream = File.Open(IisSslMonitorSettingsFilename, FileMode.Create, FileAccess.Write, FileShare.None))

                    using (CryptoStream cryptStream = new CryptoStream(outStream, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the CryptoStream at the end of this block pads and writes the
                        // final block before the file stream is closed.
                        ProtoBuf.Serializer.Serialize(cryptStream, iisMonitorConfig);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        // load the encryption key / iv from string random
        private static byte[] aesKey
        {
            get
            {
                string keystring = IisSslMonitorSettings.AccountKey;
                // Example: the 20-character constant doubles to 40 characters, and the first 32
                // become the 256-bit key.
                while (keystring.Length < 32)
                {
                    keystring += keystring;
                }
                return Encoding.ASCII.GetBytes(keystring.Substring(0, 32));
            }
        }
        private static byte[] aesIV
        {
            get
            {
                string keystring = IisSslMonitorSettings.SecretKey;
                // Example: the 19-character constant already reaches 16, so the loop is skipped
                // and its first 16 characters form the IV.
                while (keystring.Length < 16)
                {
                    keystring += keystring;
                }
                return Encoding.ASCII.GetBytes(keystring.Substring(0, 16));
            }
        }
    }
}

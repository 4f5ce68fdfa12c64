/*
 * Reads a list of SSH deployment entries from an AES-encrypted file. The whole file is decrypted
 * into memory, and the plaintext is then read as a protobuf list of DeploySsh. The key and IV come
 * from the two string constants. Each constant is repeated until it is long enough, then cut to 32
 * or 16 ASCII bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

// Protobuf
using ProtoBuf;
using System.IO;

// Cryptography Namespaces
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;

using LanneVex.DTO;

namespace LanneVexAgent
{
    class DeploySshSettings
    {
        private const string AccountKey = "SshSettingsAccountKey";
        private const string SecretKey = "SshSettingsSecretKey";

        /// <summary>
        /// Throws if the file is missing, if decryption fails on a bad length or padding, or if the
        /// plaintext is not a valid protobuf list.
        /// </summary>
        public static List<DeploySsh> LoadSshSettings(string SshSettingsFilename)
        {
            using (AesCryptoServiceProvider csp = new AesCryptoServiceProvider())
            {
                csp.Mode = CipherMode.ECB;
                csp.Key = aesKey;
                csp.IV = aesIV;
                using (ICryptoTransform decryptor = csp.CreateDecryptor(csp.Key, csp.IV))
                using (FileStream inStream = File.Open(SshSettingsFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (MemoryStream outStream = new MemoryStream())
                using (CryptoStream cryptStream = new CryptoStream(outStream, decryptor, CryptoStreamMode.Write))
                {
                    inStream.CopyTo(cryptStream);
                    // Decrypts the held-back final block and strips its padding; without this the
                    // end of the plaintext never reaches the buffer.
                    cryptStream.FlushFinalBlock();
                    // Rewinds the buffer so the deserializer starts at the first plaintext byte.
                    outStream.Position = 0;
                    return ProtoBuf.Serializer.Deserialize<List<DeploySsh>>(outStream);
                }
            }
        }

        // load the encryption key / iv from string random
        private static byte[] aesKey
        {
            get
            {
                string keystring = DeploySshSettings.AccountKey;
                // Example: the 21-character constant doubles to 42 characters, and the first 32
                // become the key.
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
                string keystring = DeploySshSettings.SecretKey;
                // Example: the 20-character constant is already long enough, so the loop is
                // skipped and its first 16 characters are used.
                while (keystring.Length < 16)
                {
                    keystring += keystring;
                }
                return Encoding.ASCII.GetBytes(keystring.Substring(0, 16));
            }
        }

    }
}

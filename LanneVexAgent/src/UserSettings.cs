/*
 * Saves and loads a list of Account records as an AES-encrypted protobuf file, using the same
 * scheme as the other settings files but with the key and IV built from different constants, so
 * these files cannot be read with the other keys. LoadAccounts throws on a missing, undecryptable
 * or malformed file, while Save returns false on any error. TeamInfo is a plain pair of strings
 * with no behaviour.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LanneVex.DTO;

namespace LanneVexAgent
{
    class TeamInfo
    {
        public string AccountKey { get; set; }
        public string SecretKey { get; set; }
    }


    class UserSettings
    {

        const string AccountKey = "AccountKey";
        const string SecretKey = "SecretKey";
        /// <summary>
        /// "AccountKey" has 10 characters, so it grows to 20 and then 40 and is cut to 32 bytes for
        /// a 256-bit key.
        /// </summary>
        static byte[] aesKey
        {
            get
            {
                var key = AccountKey;
                while (key.Length < 32) key += key;
                return Encoding.ASCII.GetBytes(key.Substring(0, 32));
            }
        }
        /// <summary>
        /// "SecretKey" has 9 characters, doubles to 18, and its first 16 bytes form the IV.
        /// </summary>
        static byte[] aesIV
        {
            get
            {
                var key = SecretKey;
                while (key.Length < 16) key += key;
                return Encoding.ASCII.GetBytes(key.Substring(0, 16));
            }
        }

        public static List<Account> LoadAccounts(string UserSettingsFilename)
        {
            using (var aes = new AesCryptoServiceProvider())
            {
                aes.Mode = CipherMode.ECB;
                aes.Key = aesKey;
                aes.IV = aesIV;
                using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                using (FileStream file = File.Open(UserSettingsFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (MemoryStream ms = new MemoryStream())
                using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
                {
                    // The file is decrypted fully into memory; FlushFinalBlock completes
                    // decryption and removes padding, and rewinding to 0 lets protobuf read the
                    // list from the start.
                    file.CopyTo(cs);
                    cs.FlushFinalBlock();
                    ms.Position = 0;
                    return ProtoBuf.Serializer.Deserialize<List<Account>>(ms);
                }
            }
        }

        public static bool Save(List<Account> accounts, string UserSettingsFilename)
        {
            try
            {
                using (var aes = new AesCryptoServiceProvider())
                {
                    aes.Mode = CipherMode.ECB;
                    aes.Key = aesKey;
                    aes.IV = aesIV;
                    using (ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                    using (FileStream file = File.Open(UserSettingsFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                    using (CryptoStream cs = new CryptoStream(file, encryptor, CryptoStreamMode.Write))
                    {
                        ProtoBuf.Serializer.Serialize<List<Account>>(cs, accounts);
                    }
                }
                return true;
            }
            catch
            {
                // Any exception is turned into false.
                return false;
            }
        }
    }
}

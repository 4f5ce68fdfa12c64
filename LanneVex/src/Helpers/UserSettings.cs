/*
 * Reads and writes the list of Account entries in a caller-named file, serialized with
 * protobuf-net and encrypted with AES. Save first makes sure the file's folder exists, then
 * serializes through an encrypting stream; every failure is logged and reported as false.
 * LoadAccounts decrypts the whole file into memory before deserializing and does not catch errors.
 * Key and IV are rebuilt from the class constants on each call, so a file loads only with the
 * constants used to save it.
 */
namespace LanneVex.Helpers
{
    using ProtoBuf;
    using LanneVex.Core;
    using LanneVex.DTO;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    internal class UserSettings
    {
        private const string AccountKey = "AccountKey";

        private const string SecretKey = "SecretKey";

        public static List<Account> LoadAccounts(string UserSettingsFilename)
        {
            using var AES = new AesCryptoServiceProvider();

            AES.Mode = CipherMode.ECB;
            AES.Key = aesKey;
            AES.IV = aesIV;

            using var decryptor = AES.CreateDecryptor(AES.Key, AES.IV);
            // A missing or unreadable file throws to the caller.
            using var fileStreamRead = File.Open(UserSettingsFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var memoryStream = new MemoryStream();
            // Write-mode CryptoStream: what is written in comes out decrypted into memoryStream.
            using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write);

            fileStreamRead.CopyTo(cryptoStream);
            // Decrypts the final block and drops its padding; without it the last bytes never
            // reach the buffer. A wrong key or corrupted file usually throws here.
            cryptoStream.FlushFinalBlock();
            // Rewinds so deserialization starts at the first plaintext byte.
            memoryStream.Position = 0;

            return Serializer.Deserialize<List<Account>>(memoryStream);
        }

        public static bool Save(List<Account> accounts, string UserSettingsFilename)
        {
            try
            {
                // make sure the folder is there
                string lanneVexDataFolder = Path.GetDirectoryName(UserSettingsFilename);
                // Folder problems are logged with their own message and end the save before any
                // file is opened.
                try
                {
                    if (!Directory.Exists(lanneVexDataFolder))
                    {
                        Directory.CreateDirectory(lanneVexDataFolder);
                    }
                }
                catch (Exception setupEx)
                {
                    Logger.Log(null, $"Failed to create folder settings. ex: {setupEx.Message}");
                    return false;
                }

                using var AES = new AesCryptoServiceProvider();

                AES.Mode = CipherMode.ECB;
                AES.Key = aesKey;
                AES.IV = aesIV;

                using var encryptor = AES.CreateEncryptor(AES.Key, AES.IV);
                // Opened only after the folder check, so a missing folder does not fail here;
                // FileMode.Create truncates an existing file.
                using var fileStreamWrite = File.Open(UserSettingsFilename, FileMode.Create, FileAccess.Write, FileShare.None);
                using var cryptoStream = new CryptoStream(fileStreamWrite, encryptor, CryptoStreamMode.Write);

                // The closing block is written when cryptoStream is disposed at the end of the try
                // scope, so errors there are still logged and return false.
                Serializer.Serialize(cryptoStream, accounts);

                return true;
            }
            catch (Exception ex)
            {
                // Covers failures from encryption setup, opening the file and serialization.
                Logger.Log(null, $"Failed to save user settings. ex: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// The 10-character constant doubles to 20, then 40, and its first 32 characters become the
        /// key bytes.
        /// </summary>
        private static byte[] aesKey
        {
            get
            {
                var key = AccountKey;
                while (key.Length < 32)
                {
                    key += key;
                }

                return Encoding.ASCII.GetBytes(key.Substring(0, 32));
            }
        }

        /// <summary>
        /// The 9-character constant doubles to 18 and is cut to the 16-byte IV.
        /// </summary>
        private static byte[] aesIV
        {
            get
            {
                var key = SecretKey;
                while (key.Length < 16)
                {
                    key += key;
                }

                return Encoding.ASCII.GetBytes(key.Substring(0, 16));
            }
        }
    }
}

/*
 * Stores a single MonitorTeam as an AES-encrypted protobuf file at a path the caller supplies,
 * with the key and IV built from two constant strings. LoadTeamMonitorSettings decrypts the whole
 * file into memory before deserializing and lets any error reach the caller, while Save catches
 * every error and returns false.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using LanneVex.DTO;

namespace LanneVexAgent
{
    class TeamMonitorSettings
    {
        const string AccountKey = "SslTeamMonitorAccountKey";
        const string SecretKey = "SslTeamMonitorSecretKey";
        /// <summary>
        /// "SslTeamMonitorAccountKey" has 24 characters, so it doubles to 48 and the first 32 ASCII
        /// bytes form a 256-bit key.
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
        /// The 23-character text is already long enough, so no repeat happens and its first 16
        /// bytes are used.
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

        public static MonitorTeam LoadTeamMonitorSettings(string TeamMonitorSettingsFilename)
        {
            using (var aes = new AesCryptoServiceProvider())
            {
                aes.Mode = CipherMode.ECB;
                aes.Key = aesKey;
                aes.IV = aesIV;
                using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                using (FileStream file = File.Open(TeamMonitorSettingsFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (MemoryStream ms = new MemoryStream())
                using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
                {
                    // The ciphertext goes through a write-mode CryptoStream into memory;
                    // FlushFinalBlock finishes the last block and strips padding, and the position
                    // reset lets protobuf read from the start.
                    file.CopyTo(cs);
                    cs.FlushFinalBlock();
                    ms.Position = 0;
                    return Serializer.Deserialize<MonitorTeam>(ms);
                }
            }
        }

        public static bool Save(MonitorTeam teamMonitor, string TeamMonitorSettingsFilename)
        {
            try
            {
                using (var aes = new AesCryptoServiceProvider())
                {
                    aes.Mode = CipherMode.ECB;
                    aes.Key = aesKey;
                    aes.IV = aesIV;
                    using (ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                    using (FileStream file = File.Open(TeamMonitorSettingsFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                    using (CryptoStream cs = new CryptoStream(file, encryptor, CryptoStreamMode.Write))
                    {
                        Serializer.Serialize<MonitorTeam>(cs, teamMonitor);
                    }
                }
                return true;
            }
            catch
            {
                // Any exception, from opening the file to serializing, is turned into false.
                return false;
            }
        }
  
   }
}

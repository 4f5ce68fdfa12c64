/*
 * Persists one IisSslMonitorConfiguration to a caller-chosen file as protobuf-net data encrypted
 * with AES, and restores it. Save encrypts while serializing and turns any exception into false;
 * LoadIisSslMonitorSettings decrypts the entire file into memory first and lets errors propagate.
 * Key and IV come from the class constants on every call, so reading succeeds only with the
 * constants used for writing.
 */
namespace LanneVex.Helpers
{
    using ProtoBuf;
    using LanneVex.DTO;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    internal class IisSslMonitorSettings
    {
        private const string AccountKey = "SslMonitorAccountKey";

        private const string SecretKey = "SslMonitorSecretKey";

        public static IisSslMonitorConfiguration LoadIisSslMonitorSettings(string IisSslMonitorSettingsFilename)
        {
            using var AES = new AesCryptoServiceProvider();

            AES.Mode = CipherMode.ECB;
            AES.Key = aesKey;
            AES.IV = aesIV;

            using var decryptor = AES.CreateDecryptor(AES.Key, AES.IV);
            // Opened read-only with FileShare.Read; a missing or locked file throws to the caller.
            using var fileStreamRead = File.Open(IisSslMonitorSettingsFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var memoryStream = new MemoryStream();
            // A write-mode CryptoStream over memoryStream: bytes written in are decrypted into the
            // memory buffer.
            using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write);

            fileStreamRead.CopyTo(cryptoStream);
            // Forces decryption of the final block and removal of its padding before the data is
            // read; a mismatched key usually fails here with a cryptographic exception.
            cryptoStream.FlushFinalBlock();
            // Moves back to the start, since decryption left the position at the end.
            memoryStream.Position = 0;

            return Serializer.Deserialize<IisSslMonitorConfiguration>(memoryStream);
        }

        public static bool Save(IisSslMonitorConfiguration iisMonitorConfig, string IisSslMonitorSettingsFilename)
        {
            try
            {
                using var AES = new AesCryptoServiceProvider();

                AES.Mode = CipherMode.ECB;
                AES.Key = aesKey;
                AES.IV = aesIV;

                using var encryptor = AES.CreateEncryptor(AES.Key, AES.IV);
                // FileMode.Create truncates an existing file, and FileShare.None keeps other
                // openers out while writing.
                using var fileStreamWrite = File.Open(IisSslMonitorSettingsFilename, FileMode.Create, FileAccess.Write, FileShare.None);
                using var cryptoStream = new CryptoStream(fileStreamWrite, encryptor, CryptoStreamMode.Write);

                // Padding for the last block is emitted when cryptoStream is disposed as the try
                // scope ends, and exceptions from that still reach the catch.
                Serializer.Serialize(cryptoStream, iisMonitorConfig);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Doubles the constant until it reaches 32 characters and takes the first 32 as ASCII
        /// bytes; the 20-character constant becomes 40, then 32, giving a 256-bit key.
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
        /// Builds the 16-byte IV the same way; the 19-character constant is long enough and is
        /// simply cut to 16.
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

/*
 * Keeps a list of SettingValue records in an AES-encrypted protobuf file, with a BinaryFormatter
 * file as the older format. Load reads the protobuf file when it can; otherwise it reads the older
 * file, upgrades a plain list of request IDs, writes a protobuf copy and returns the records with
 * issued certificates last. AddSetting, RemoveSetting and UpdateSetting each reload the whole
 * list, change it and write it back through Save. Every path comes from the static
 * settingsFileName and protoBufFileName, so both must be set before any call.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

namespace LanneVex
{
    public class Settings
    {
        // Constants / properties //
        public static string settingsFileName;
        public static string protoBufFileName;

        // Set when Load finds a settings file that it cannot read, so that AddSetting leaves it
        private static bool loadFailed;

        /// <summary>
        /// Each access builds a new formatter whose type resolution goes through
        /// UpdateSettingsBinder. Only the legacy read in Load uses it; Save's fallback writes with
        /// a plain formatter.
        /// </summary>
        private static BinaryFormatter loadSettingsFormatter
        {
            get
            {
                return new BinaryFormatter { Binder = new UpdateSettingsBinder() };
            }
        }

        /// <summary>
        /// A fixed string is doubled until it has at least 32 characters, and the first 32 become
        /// the key's ASCII bytes: a 12-character seed grows to 24, then 48, and is cut to 32. The
        /// key is identical on every call, so files written in one run can be read in the next.
        /// </summary>
        private static byte[] aesKey
        {
            // Generate Settings Key
            get
            {
                var key = "SSLTools.dat";

                while (key.Length < 32)
                {
                    key += key;
                }

                return System.Text.Encoding.ASCII.GetBytes(key.Substring(0, 32));
            }
        }
        /// <summary>
        /// The same doubling as the key, cut to the 16 bytes an AES IV takes.
        /// </summary>
        private static byte[] aesIV
        {
            // Generate Settings IV
            get
            {
                // Settings need to remain constant for the life of the application
                var value = "Settings.bin";

                while (value.Length < 16)
                {
                    value += value;
                }

                return System.Text.Encoding.ASCII.GetBytes(value.Substring(0, 16));
            }
        }
        // Private helpers //

        /// <summary>
        /// Generate the standard settings file name
        /// </summary>
        private static String GenerateProtoBufFileName(String filename)
        {
            // A blank path gives protoBufFileName itself. Otherwise each occurrence of
            // settingsFileName in the path is swapped for protoBufFileName, so with s.dat and
            // p.bin the path C:\app\s.dat maps to C:\app\p.bin.
            if (String.IsNullOrWhiteSpace(filename))
            {
                return protoBufFileName;
            }
            else
            {
                return filename.Replace(settingsFileName, protoBufFileName);
            }
        }

        /// <summary>
        /// Save settings 
        /// </summary>
        private static bool TrySaveProtoBufFormat(String fileName, List<SettingValue> settings)
        {
            try
            {
                using (var aes = new AesCryptoServiceProvider())
                {
                    aes.Mode = CipherMode.ECB;
                    aes.Key = aesKey;
                    aes.IV = aesIV;

                    using (var encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                    {
                        // FileMode.Create truncates any existing file, and disposing the
                        // CryptoStream writes the final padded block. Any exception is turned into
                        // false.
                        using (var fileStream = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            using (var cs = new CryptoStream(fileStream, encryptor, CryptoStreamMode.Write))
                            {
                                Serializer.Serialize(cs, settings);
                            }
                        }
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Load settings in ProtoBuf format
        /// </summary>
        private static List<SettingValue> TryLoadProtoBufFormat(String fileName)
        {
            // A missing file, or one that fails to decrypt or deserialize, gives null, which Load
            // takes as a signal to try the legacy file.
            if (File.Exists(fileName))
            {
                try
                {
                    // From https://code.google.com/archive/p/protobuf-net/wikis/GettingStarted.wiki
                    using (var aes = new AesCryptoServiceProvider())
                    {
                        aes.Mode = CipherMode.ECB;
                        aes.Key = aesKey;
                        aes.IV = aesIV;

                        using (var decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                        {
                            using (var fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {

                                using (var toMemoryStream = new MemoryStream())
                                {
                                    // The file is decrypted into memory by writing it through the
                                    // decryptor. FlushFinalBlock strips the padding, and the
                                    // stream is rewound to 0 so deserialization starts at the
                                    // first byte.
                                    using (var cs = new CryptoStream(toMemoryStream, decryptor, CryptoStreamMode.Write))
                                    {
                                        fileStream.CopyTo(cs);
                                        cs.FlushFinalBlock();
                                        toMemoryStream.Position = 0;
                                        return Serializer.Deserialize<List<SettingValue>>(toMemoryStream);        
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }
        // Public methods //
        public static List<SettingValue> Load()
        {
            // Reset on every call so that only this call's outcome reaches AddSetting.
            loadFailed = false;
            String filePath = null, newFilePath = null;
            try
            {
                Object settings = null;

                filePath = settingsFileName;
                // The configured name is tried as given first, then resolved against the executing
                // assembly's folder; Save picks its path the same way.
                if (!File.Exists(filePath))
                {
                    filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), settingsFileName);
                }

                newFilePath = GenerateProtoBufFileName(filePath);

                List<SettingValue> protoBufSettings = TryLoadProtoBufFormat(newFilePath);
                if (protoBufSettings != null)
                {
                    // A stable split: records whose CertificateStatus is exactly Certificate
                    // Issued go last, and the rest keep their relative order. Statuses A, Issued,
                    // B come back as A, B, Issued.
                    List<SettingValue> issuedCerts = new List<SettingValue>();
                    List<SettingValue> notIssuedCerts = new List<SettingValue>();
                   
                    foreach (SettingValue setting in protoBufSettings)
                    {
                        if ("Certificate Issued".Equals(setting.CertificateStatus))
                        {
                             issuedCerts.Add(setting);
                        }
                        else
                        {
                            notIssuedCerts.Add(setting);
                        }
                    }
                    notIssuedCerts.AddRange(issuedCerts);
                    return notIssuedCerts;
                }

                // Reached only when no readable protobuf file exists. A missing legacy file throws
                // here and ends in the catch with an empty list.
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    settings = loadSettingsFormatter.Deserialize(fs);
                    fs.Close();
                }

                if (settings != null)
                {
                    List<SettingValue> loadedSettings = new List<SettingValue>();

                    // In a list of strings, each string becomes a record that holds only the
                    // request ID, with DomainName unknown and DateTime.MinValue as its stamp. The
                    // upgraded list is then saved at once.
                    if (settings is List<String>)
                    {
                        List<String> settings_as_strings = settings as List<String>;

                        // Convert this older setting value to the new one
                        foreach (var requestId in settings_as_strings)
                        {
                            var value = new SettingValue { DomainName = "unknown", RecordStamp = DateTime.MinValue };
                            value.RequestId = requestId;
                            loadedSettings.Add(value);
                        }

                        // Save it off
                        Save(loadedSettings);
                    }
                    else if (settings is List<SettingValue>)
                    {
                        loadedSettings = settings as List<SettingValue>;
                    }

                    // Convert to ProtoBuf format

                    if (!File.Exists(newFilePath) && TrySaveProtoBufFormat(newFilePath, loadedSettings))
                    {
                        // The legacy file is deleted only after the protobuf copy was written
                        // here. A failed delete is logged, and the load still returns the records.
                        if (File.Exists(filePath))
                        {
                            try { File.Delete(filePath); } catch { Core.Logger.Log(null, "Failed to delete old settings file after conversion to new format!"); }
                        }
                    }

                    List<SettingValue> notIssuedCerts = new List<SettingValue>();
                    List<SettingValue> issuedCerts = new List<SettingValue>();
                    foreach (SettingValue setting in loadedSettings)
                    {
                        if ("Certificate Issued".Equals(setting.CertificateStatus))
                        {
                            issuedCerts.Add(setting);
                        }
                        else
                        {
                            notIssuedCerts.Add(setting);
                        }
                    }
                    notIssuedCerts.AddRange(issuedCerts);

                    return notIssuedCerts;
                }

                return new List<SettingValue>();
            }
            catch
            {
                // No file is a first start; a file that is there but unreadable is kept
                loadFailed = File.Exists(filePath) || File.Exists(newFilePath);
                return new List<SettingValue>();
            }
        }

        public static bool Save(List<SettingValue> settings)
        {
            // Writes the protobuf file and falls back to the legacy BinaryFormatter file only when
            // that write fails. Either way the result is true, and only a thrown exception or a
            // folder that cannot be created returns false.
            try
            {
                String fileName = settingsFileName;
                String folder = Path.GetDirectoryName(fileName);
                try
                {
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                }
                catch(Exception e)
                {
                    Core.Logger.Log(null, "Failed to create folder settings. ex: " + e.Message);
                    return false;
                }

                // Failsafe
                if (!File.Exists(fileName))
                {
                    // When the configured file does not exist, the path moves to the assembly's
                    // folder, matching Load, and the protobuf name is derived from that path.
                    fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), settingsFileName);
                }

                if (!TrySaveProtoBufFormat(GenerateProtoBufFileName(fileName), settings))
                {
                    using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Serialize(fs, settings);
                        fs.Close();
                    }
                }

                return true;
            }
            catch(Exception e)
            {
                Core.Logger.Log(null, "Failed to save settings. ex: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Adding is a fresh Load, an append and a full rewrite. If Load could not read an existing
        /// file, the call returns false rather than saving a list that holds only the new record.
        /// The appended record is placed by status on the next Load.
        /// </summary>
        public static bool AddSetting(SettingValue value)
        {
            try
            {
                List<SettingValue> settings = Load();
                if (loadFailed)
                {
                    return false;
                }
                settings.Add(value);
                return Save(settings);
            }
            catch
            {
                return false;
            }
        }

        public static bool RemoveSetting(Int32 index)
        {
            try
            {
                if (index < 0)
                {
                    return false;
                }

                // The index refers to Load's order, not-issued records first, so callers must take
                // it from a list that Load returned. An out-of-range index returns false and
                // changes nothing.
                List<SettingValue> settings = Load();

                if (settings.Count <= index)
                {
                    return false;
                }

                //remove this certificate from the key store as well
                if (CSR.RemoveKeyFromStore(settings[index].RequestId) == false)
                {
                    return false;
                }

                // Reached only after CSR.RemoveKeyFromStore accepted the request ID; when that
                // call fails, the list and the file stay as they were.
                settings.RemoveAt(index);
                return Save(settings);
            }
            catch
            {
                return false;
            }
        }

        public static bool RemoveSetting(SettingValue value)
        {
            try
            {
                if (value == null)
                {
                    return false;
                }

                List<SettingValue> settings = Load();

                // Contains and Remove compare through SettingValue.Equals, so whether the caller's
                // instance matches a freshly loaded record depends on how that type defines
                // equality.
                if (!settings.Contains(value))
                {
                    return false;
                }

                if (CSR.RemoveKeyFromStore(value.RequestId) == false)
                {
                    return false;
                }

                if (!settings.Remove(value))
                {
                    return false;
                }

                return Save(settings);
            }
            catch
            {
                return false;
            }
        }

        public static bool UpdateSetting(SettingValue value)
        {
            try
            {
                if (value == null)
                {
                    return false;
                }

                List<SettingValue> settings = Load();

                if (!settings.Contains(value))
                {
                    return false;
                }

                // Swaps the stored equal record for the caller's instance by removing it and
                // appending the new one at the end. The next Load reorders the list by status.
                if (!settings.Remove(value))
                {
                    return false;
                }

                settings.Add(value);

                return Save(settings);
            }
            catch
            {
                return false;
            }
        }
    }
}

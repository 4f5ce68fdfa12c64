/*
 * Keeps a list of SettingValue records on disk in two formats: an AES-encrypted protobuf file,
 * which is preferred, and an older BinaryFormatter file, which is read as a fallback and migrated.
 * Load tries the protobuf file first, then reads the old file, turns a stored List<string> into
 * SettingValue entries and writes a protobuf copy. Save writes protobuf and writes the old format
 * only if that fails. AddSetting, UpdateSetting and RemoveSetting each run a full Load, change the
 * list and Save it. Both file name fields must be set before any call, and AddSetting relies on
 * the loadFailed flag left by its own Load.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

using LanneVex;
using LanneVex.Core;

namespace LanneVexAgent
{
    internal class Settings
    {

        /// <summary>
        /// Name of the old-format file; when no file exists at this path as given, Load and Save
        /// use the same name inside the directory of the executing assembly.
        /// </summary>
        public static string settingsFileName;
        /// <summary>
        /// Text that replaces settingsFileName inside the resolved path to give the protobuf file's
        /// path.
        /// </summary>
        public static string protoBufFileName;

        // Set when Load finds a settings file that it cannot read, so that AddSetting leaves it
        private static bool loadFailed;

        /// <summary>
        /// Reads the old settings file format, mapping its stored types to SettingValue and List<SettingValue>.
        /// </summary>
        static BinaryFormatter loadSettingsFormatter
        {
            get
            {
                // A new formatter is built on each access, always with UpdateSettingsBinder
                // attached.
                return new BinaryFormatter()
                {
                    Binder = new UpdateSettingsBinder()
                };
            }
        }

        /// <summary>
        /// Repeats the text until it has at least 32 characters and keeps the first 32 ASCII bytes,
        /// giving a 256-bit key: the 12 characters double to 24, then to 48, and are cut to 32.
        /// </summary>
        private static byte[] aesKey
        {
            get
            {
                var key = "SSLTools.dat";
                while (key.Length < 32) key += key;
                return Encoding.ASCII.GetBytes(key.Substring(0, 32));
            }
        }
        /// <summary>
        /// Same scheme cut to 16 bytes, the AES block size: the 12 characters double to 24 and the
        /// first 16 are kept.
        /// </summary>
        private static byte[] aesIV
        {
            get
            {
                var key = "Settings.bin";
                while (key.Length < 16) key += key;
                return Encoding.ASCII.GetBytes(key.Substring(0, 16));
            }
        }
        /// <summary>
        /// use the same name but add a suffix to distinguish it
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static string GenerateProtoBufFileName(string filename)
        {
            if (String.IsNullOrWhiteSpace(filename))
            {
                // With no path to work from, the bare protobuf file name is returned.
                return protoBufFileName;
            }
            // Every occurrence of settingsFileName in the path is swapped, so with
            // settingsFileName "a.dat" and protoBufFileName "a.pb", "C:\svc\a.dat" becomes
            // "C:\svc\a.pb"; a path that does not contain the name comes back unchanged.
            return filename.Replace(settingsFileName, protoBufFileName);
        }

        /// <summary>
        /// Attempts to generate the new format file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private static Boolean TrySaveProtoBufFormat(string fileName, List<SettingValue> settings)
        {
            try
            {
                using (var aes = new AesCryptoServiceProvider())
                {
                    aes.Mode = CipherMode.ECB;
                    aes.Key = Settings.aesKey;
                    aes.IV = Settings.aesIV;
                    // FileMode.Create truncates any existing file, and disposing the CryptoStream
                    // writes the final padded block, so the file is complete only once the using
                    // block ends.
                    using (ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                    using (FileStream file = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    using (CryptoStream cs = new CryptoStream(file, encryptor, CryptoStreamMode.Write))
                    {
                        ProtoBuf.Serializer.Serialize(cs, settings);
                    }
                }
                return true;
            }
            catch
            {
                // Any failure, from opening the file to serializing, is reported as false, and
                // Save then writes the old format instead.
                return false;
            }
        }
        /// <summary>
        /// Attempts to deserialize the new format
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static List<SettingValue> TryLoadProtoBufFormat(string fileName)
        {
            Logger.Log(null, "Filename exists : " + File.Exists(fileName).ToString());
            if (File.Exists(fileName))
            {
                try
                {
                    using (var aes = new AesCryptoServiceProvider())
                    {
                        aes.Mode = CipherMode.ECB;
                        aes.Key = Settings.aesKey;
                        aes.IV = Settings.aesIV;
                        // The whole file is decrypted into memory first: the ciphertext is copied
                        // through a write-mode CryptoStream into the MemoryStream, FlushFinalBlock
                        // finishes the last block and removes padding, and the position is reset
                        // to 0 so protobuf reads from the start.
                        using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                        using (FileStream file = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                        using (MemoryStream ms = new MemoryStream())
                        using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
                        {
                            file.CopyTo(cs);
                            cs.FlushFinalBlock();
                            ms.Position = 0;
                            return ProtoBuf.Serializer.Deserialize<List<SettingValue>>(ms);
                        }

                    }
                }
                catch
                {
                    // A wrong key, bad padding or a protobuf error gives null, the same as a
                    // missing file, so Load goes on to the old format.
                    return null;
                }
            }
            return null;
        }

        public static List<SettingValue> Load()
        {
            loadFailed = false;
            string fileName = null, pbFileName = null;
            try
            {
                dynamic settings = null;
                fileName = settingsFileName;
                Logger.Log(null, "filename : " + fileName);
                if (!File.Exists(fileName))
                {
                    // When the name is not found as given, the copy beside the executable is used.
                    fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), settingsFileName);
                }
                pbFileName = GenerateProtoBufFileName(fileName);

                Logger.Log(null, "pbFileName : " + pbFileName);
                // Whenever the protobuf file can be read, it is used and the old file is not
                // opened at all.
                List<SettingValue> pbSettings = TryLoadProtoBufFormat(pbFileName);
                Logger.Log(null, "settings : " + pbSettings?.ToString());
                if (pbSettings != null)
                {
                    return pbSettings;
                }

                // A missing old file throws here, and the catch below turns that into an empty
                // list.
                using (FileStream input = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    // The binder maps stored types to SettingValue and List<SettingValue>, so the
                    // result is tested by type below rather than cast.
                    settings = loadSettingsFormatter.Deserialize(input);
                    input.Close();
                }
                if (settings != null)
                {
                    //Older files hold a List<string> of request ids; these are converted to SettingValue entries with an unknown domain

                    List<SettingValue> loadedSettings = new List<SettingValue>();

                    if (settings is List<String>)
                    {
                        List<string> priorValue = settings as List<string>;
                        foreach (string v in priorValue)
                        {
                            // Each id becomes one entry with domain "unknown" and RecordStamp at
                            // DateTime.MinValue, since the old list held no stamps; for example,
                            // ["r1","r2"] gives two such entries.
                            SettingValue value = new SettingValue { DomainName = "unknown", RecordStamp = DateTime.MinValue };
                            value.RequestId = v;
                            loadedSettings.Add(value);
                        }
                        // The converted list is written straight away through Save, which targets
                        // the protobuf file, or the old file if that write fails.
                        Save(loadedSettings);
                    }
                    else if (settings is List<SettingValue>)
                    {
                        // Any other deserialized type leaves loadedSettings as the empty list
                        // created above.
                        loadedSettings = settings as List<SettingValue>;
                    }
                    // A protobuf file that already exists is never overwritten here, so one that
                    // failed to decrypt is left as it was; the old file is deleted only after a
                    // successful write.
                    if (!File.Exists(pbFileName) && TrySaveProtoBufFormat(pbFileName, loadedSettings))
                    {
                        //we are able to convert, get rid of the old one
                        if (File.Exists(fileName))
                        {
                            // A failed delete leaves the old file in place, and the next Load
                            // still reads the protobuf file first when it can be decrypted.
                            try { File.Delete(fileName); } catch { Console.WriteLine("Failed to delete old settings file after conversion to new format!"); }
                        }
                    }
                    return loadedSettings;
                }
                // A null deserialization result counts as no settings.
                return new List<SettingValue>();
            }
#pragma warning disable CS0168 // The variable 'ex' is declared but never used
            catch (Exception ex)
#pragma warning restore CS0168 // The variable 'ex' is declared but never used
            {
                // No file is a first start; a file that is there but unreadable is kept
                loadFailed = File.Exists(fileName) || File.Exists(pbFileName);
                // Every failure returns an empty list, so callers other than AddSetting cannot
                // tell it apart from an empty settings file.
                return new List<SettingValue>();
            }
        }

        public static bool Save(List<SettingValue> settings)
        {
            try
            {
                string fileName = settingsFileName;
                if (!File.Exists(fileName))
                {
                    fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), settingsFileName);
                }
                // The old BinaryFormatter file is written only when the protobuf write fails;
                // either way the result is true, and only an exception from that fallback gives
                // false.
                if (!TrySaveProtoBufFormat(GenerateProtoBufFileName(fileName), settings))
                {
                    using (FileStream output = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        new BinaryFormatter().Serialize(output, settings);
                        output.Close();
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool AddSetting(SettingValue value)
        {
            try
            {
                var list = Load();
                // Stops the new entry from being saved on its own over a settings file that exists
                // but could not be read, which would drop that file's entries.
                if (loadFailed)
                    return false;
                list.Add(value);
                return Save(list);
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
                    return false;

                var list = Load();
                // The list is freshly loaded, so Contains and Remove find the passed value only
                // through how SettingValue defines equality; after a failed Load the list is empty
                // and this returns false.
                if (!list.Contains(value))
                    return false;

                if (!list.Remove(value))
                    return false;

                // The updated value is appended, so it moves to the end of the saved list.
                list.Add(value);
                return Save(list);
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
                    return false;

                var list = Load();
                if (!list.Contains(value))
                    return false;

                //NOTE: Ensure we dispose the private key before removing it.
                if (!CSR.RemoveKeyFromStore(value.RequestId))
                    return false;

                // The key is removed from the store before the list changes, so if that removal
                // fails the entry stays saved; if Remove or Save fails after the store reported
                // success, the entry remains while its key removal has already happened.
                if (!list.Remove(value))
                    return false;

                return Save(list);
            }
            catch
            {
                return false;
            }

        }
    }
}

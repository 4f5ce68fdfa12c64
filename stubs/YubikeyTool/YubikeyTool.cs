// SCAFFOLD: replaced by the software PIV device stand-in (issue 9).
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace YubikeyTool
{
    public enum KeyType { RSA2048 }

    public enum SlotType { DigitalSignature, EVCodeSigning }

    public class YubikeyToolImpl
    {
        public static int CheckDevice() { return 0; }
        public static string GetKeyTypeDisplayName(KeyType keyType) { return keyType.ToString(); }
        public void SetPinProvider(Func<int, string> provider) { throw new NotImplementedException(); }
        public List<KeyType> GetSupportedKeyTypes() { throw new NotImplementedException(); }
        public KeyType GetDefaultKeyType() { throw new NotImplementedException(); }
        public void SetMgrKey(string key) { throw new NotImplementedException(); }
        public bool CheckKeyExist(SlotType slot) { throw new NotImplementedException(); }
        public bool GenerateKeypair(SlotType slot, KeyType keyType) { throw new NotImplementedException(); }
        public void ClearPin() { throw new NotImplementedException(); }
        public List<X509Certificate2> GetCertificates() { return new List<X509Certificate2>(); }
    }

    public static class SampleKeyCollector
    {
        public static byte[] GetDefaultValue(string name) { throw new NotImplementedException(); }
    }

    public static class KeyConverter
    {
        public static string ByteArrayToString(byte[] value) { throw new NotImplementedException(); }
    }
}

/*
 * Holds one certificate request record: its request id, domain, CSR text, record time and CA
 * status, plus the subject and contact details entered for it. The class is marked for both .NET
 * serialization and protobuf-net. Under protobuf-net, each ProtoMember number names its field in
 * the encoded data, so the numbers must stay unique and unchanged for stored records to read back
 * correctly. Equality looks at only three of the fields.
 */
using System;
using ProtoBuf;


namespace LanneVex
{
    [Serializable]
    [ProtoContract]
    public class SettingValue : IEquatable<SettingValue>
    {
        /// <summary>
        /// Passed to CSR.RemoveKeyFromStore when a request is deleted, so this id links the record
        /// to its stored key.
        /// </summary>
        [ProtoMember(1)] public string RequestId { get; set;}
        [ProtoMember(2)] public string DomainName {get; set;}
        [ProtoMember(3)] public string CSRContent {get; set;}
        /// <summary>
        /// RequestForm treats DateTime.MinValue here as an unknown request date.
        /// </summary>
        [ProtoMember(4)] public DateTime RecordStamp {get; set;}
        [ProtoMember(5)] public Boolean SentToCA {get; set;}
        [ProtoMember(6)] public string CertificateOrderRef {get; set;}
        [ProtoMember(7)] public string CertificateType {get; set;}
        [ProtoMember(8)] public string CertificateStatus {get; set;}
        [ProtoMember(9)] public string Pkcs7 {get; set;}
        [ProtoMember(10)] public string lastDcvMethod {get; set;}
        [ProtoMember(11)] public string SshAction {get; set;}
        [ProtoMember(12)] public string CommonName {get; set;}
        [ProtoMember(13)] public string Organization {get; set;}
        [ProtoMember(14)] public string Department {get; set;}
        [ProtoMember(15)] public string City {get; set;}
        [ProtoMember(16)] public string State {get; set;}
        [ProtoMember(17)] public string Email {get; set;}
        [ProtoMember(18)] public string Street {get; set;}
        [ProtoMember(19)] public string PostalCode {get; set;}
        [ProtoMember(20)] public string Country {get; set;}
        [ProtoMember(21)] public string AttestationCert {get; set;}
        [ProtoMember(22)] public string AttestationIssuerCert {get; set;}
        [ProtoMember(23)] public string Street2 {get; set;}
        [ProtoMember(24)] public string DunsNumber {get; set;}
        [ProtoMember(25)] public string RegistrationNumber {get; set;}
        [ProtoMember(26)] public string FirstName {get; set;}
        [ProtoMember(27)] public string LastName {get; set;}
        [ProtoMember(28)] public string Phone {get; set;}
        [ProtoMember(29)] public string Title {get; set;}
        [ProtoMember(30)] public string Ext {get; set;}
        [ProtoMember(31)] public string Fax {get; set;}
        [ProtoMember(32)] public string Street3 {get; set;}
        [ProtoMember(33)] public string PostOfficeBox {get; set;}
        [ProtoMember(34)] public string locality {get; set;}

        /// <summary>
        /// Two records are equal when RequestId, RecordStamp and DomainName all match. For example,
        /// two records with the same three values but different CSRContent or SentToCA count as
        /// equal. The strings compare by value with ==.
        /// </summary>
        public bool Equals(SettingValue other)
        {
            return
                this.RequestId == other.RequestId &&
                this.RecordStamp == other.RecordStamp &&
                this.DomainName == other.DomainName;
        }
    }
}

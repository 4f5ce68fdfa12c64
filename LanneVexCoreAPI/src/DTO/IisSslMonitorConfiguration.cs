/*
 * Protobuf contract for the IIS SSL monitor settings that the agent saves to and loads from an
 * encrypted file; its field tags must stay fixed.
 */
using ProtoBuf;
using System;

namespace LanneVex.DTO
{
    [Serializable]
    [ProtoContract]
    public class IisSslMonitorConfiguration
    {
        [ProtoMember(1)]
        public string Status { get; set; }

        [ProtoMember(2)]
        public int Interval { get; set; }

        [ProtoMember(3)]
        public DateTime oneTime { get; set; }

        [ProtoMember(4)]
        public DateTime lastScannedTime { get; set; }
    }
}

/*
 * Protobuf contract holding an account key, a secret key and a reference, under wire tags 1 to 3.
 */
using ProtoBuf;
using System;

namespace LanneVex.DTO
{
    [Serializable]
    [ProtoContract]
    public class MonitorTeam
    {
        [ProtoMember(1)]
        public string AccountKey { set; get; }

        [ProtoMember(2)]
        public string SecretKey { set; get; }

        [ProtoMember(3)]
        public string LanneVexRef { set; get; }
    }
}

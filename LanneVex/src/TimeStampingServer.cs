using ProtoBuf;

namespace LanneVex
{
    /// <summary>
    /// A timestamp authority in the list kept in TsaSettings.bin; an empty Address means no
    /// timestamp.
    /// </summary>
    [ProtoContract]
    public class TimeStampingServer
    {
        [ProtoMember(1)]
        public string Name { get; set; }

        [ProtoMember(2)]
        public string Address { get; set; }
    }
}

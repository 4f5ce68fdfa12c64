/*
 * Saved accounts and their teams, stored with protobuf-net under the numbered ProtoMember tags;
 * the agent loads these from the users folder and polls each team's orders with its account key
 * and secret key.
 */
using System;
using System.Collections.Generic;

namespace LanneVex.DTO
{
    [ProtoBuf.ProtoContract]
    [Serializable]
    public class Account
    {
        [ProtoBuf.ProtoMember(1)]
        public string UserName { get; set; }
        [ProtoBuf.ProtoMember(2)]
        public string Password { get; set; }
        [ProtoBuf.ProtoMember(3)]
        public List<Team> Teams { get; set; }
    }

    [ProtoBuf.ProtoContract]
    [Serializable]
    public class Team
    {
        [ProtoBuf.ProtoMember(1)]
        public string AccountNumber { get; set; }
        [ProtoBuf.ProtoMember(2)]
        public string CompanyName { get; set; }
        [ProtoBuf.ProtoMember(3)]
        public string AccountKey { get; set; }
        [ProtoBuf.ProtoMember(4)]
        public string SecretKey { get; set; }
    }
}

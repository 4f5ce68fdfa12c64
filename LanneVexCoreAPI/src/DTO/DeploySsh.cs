/*
 * Protobuf contract for one SSH deployment action; the agent's encrypted SSH settings file holds a
 * list of these.
 */
using ProtoBuf;
using System;

namespace LanneVex.DTO
{
    [Serializable]
    [ProtoContract]
    public class DeploySsh
    {
        /// <summary>
        /// The ProtoMember numbers are the wire tags: changing or reusing one breaks reading files
        /// already saved.
        /// </summary>
        [ProtoMember(1)]
        public string ActionName { set; get; }

        [ProtoMember(2)]
        public string Hostname { set; get; }

        [ProtoMember(3)]
        public string Username { set; get; }

        [ProtoMember(4)]
        public string SshKey { set; get; }

        [ProtoMember(5)]
        public string PreDeployCommands { set; get; }

        [ProtoMember(6)]
        public string CopyCertLocation { set; get; }

        [ProtoMember(7)]
        public string CopyKeyLocation { set; get; }

        [ProtoMember(8)]
        public string PostDeployCommands { set; get; }

        [ProtoMember(9)]
        public string SshKeyPassword { set; get; }
    }
}

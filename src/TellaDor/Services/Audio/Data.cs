/*
 * Small identifier types handed to the global audio service. Events, parameters, states, switches
 * and banks are named by these, and a PlayingAudioId wraps the number a posted event returns.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.Audio
{
    [Serializable()]
    public class AudioID
    {
        public uint Id;
        public string Name;

        /// <summary>
        /// The id-only constructors leave Name empty, and the name-only one leaves Id at 0.
        /// PlayEvent and SetValue read only Name.
        /// </summary>
        public AudioID(int id) : this((uint) id, string.Empty) { }
        public AudioID(uint id) : this(id, string.Empty) { }
        public AudioID(string name) : this(0, name) { }

        public AudioID(uint id, string name)
        {
            Id = id;
            Name = name;
        }
    }
    public class AudioGroupID
    {
        public uint Id { get; }
        public uint GroupId { get; }
        public string Name { get; }
        public string GroupName { get; }

        /// <summary>
        /// SetState and SetSwitch read only Name and GroupName, while SetAuxiliarySend reads only
        /// Id, so pick the constructor that fills the fields the call will use.
        /// </summary>
        public AudioGroupID(int id, int stateGroup) : this((uint) id, (uint) stateGroup, string.Empty, string.Empty) { }
        public AudioGroupID(uint id, int stateGroup) : this(id, (uint) stateGroup, string.Empty, string.Empty) { }
        public AudioGroupID(string name) : this(0, 0, name, string.Empty){ }
        public AudioGroupID(string name, string group) : this(0, 0, name, group) { }

    public AudioGroupID(uint id, uint groupId, string name, string groupName)
        {
            Id = id;
            GroupId = groupId;
            Name = name;
            GroupName = groupName;
        }
    }
    public class AudioBankId
    {
        public string Name { get; }
        public AudioBankId(string name)
        {
            Name = name;
        }
    }
    public class PlayingAudioId
    {
        public uint Id { get; }
        public PlayingAudioId(uint id)
        {
            Id = id;
        }
    }
}

/*
 * Gives a GameObject a serialized string ID and counts two of these components as equal when those
 * IDs match. Awake stores the component's hash code as InstanceID. The attributes allow only one
 * per GameObject and make it run in edit mode too.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    [Obsolete]
    public class ReplayIdentity : MonoBehaviour, IEquatable<ReplayIdentity>
    {

        private int _intanceID;
        public int InstanceID 
        {
            get
            {
                return _intanceID;
            }
            set
            {
                _intanceID = value;
            }
        }

        [SerializeField]
        private String m_GUID;
        public String ReplayID { get { return m_GUID; } }

        public bool cleanOnReplay;
        public bool CleanOnReplay 
        {
            get
            {
                return cleanOnReplay;
            }
            set
            {
                cleanOnReplay = value;
            }
        }

        /// <summary>
        /// Unity's == treats a destroyed component as null, so comparing with one returns false.
        /// </summary>
        public bool Equals(ReplayIdentity other)
        {
            if (other == null)
                return false;
            return ReplayID == other.ReplayID;
        }
        private void Awake () {
            InstanceID = this.GetHashCode();
        }
    }
}

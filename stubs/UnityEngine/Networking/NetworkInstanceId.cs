// Stand-in for UNET's UnityEngine.Networking.NetworkInstanceId (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    /// <summary>
    /// This stub defines no == or != operators, unlike UNET's struct, which has both.
    /// </summary>
    [System.Serializable]
    public struct NetworkInstanceId : System.IEquatable<NetworkInstanceId>
    {
        [SerializeField] private uint m_Value;
        public NetworkInstanceId(uint value) { m_Value = value; }
        public uint Value => m_Value;
        public bool IsEmpty() => m_Value == 0;
        public bool Equals(NetworkInstanceId other) => m_Value == other.m_Value;
        public override bool Equals(object obj) => obj is NetworkInstanceId other && Equals(other);
        public override int GetHashCode() => (int)m_Value;
        public override string ToString() => m_Value.ToString();
    }
}

// Stand-in for UNET's NetworkInstanceId (engine networking): the id of a spawned network object.
namespace UnityEngine.Networking
{
    public struct NetworkInstanceId
    {
        public NetworkInstanceId(uint value) { Value = value; }
        public uint Value { get; }
        public bool IsEmpty() => Value == 0;
        public override string ToString() => Value.ToString();
    }
}

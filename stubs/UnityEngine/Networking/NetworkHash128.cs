// Stand-in for UNET's NetworkHash128 (engine networking): the asset id of a networked prefab.
namespace UnityEngine.Networking
{
    public struct NetworkHash128
    {
        public string value;

        public static NetworkHash128 Parse(string text) => new NetworkHash128 { value = text };
        public bool IsValid() => !string.IsNullOrEmpty(value);
        public override string ToString() => value ?? "";
    }
}

// Stand-in for UNET's UnityEngine.Networking.NetworkHash128: an asset id kept as its hex text (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    [System.Serializable]
    public struct NetworkHash128
    {
        [SerializeField] private string m_Text;
        public static NetworkHash128 Parse(string text) => new NetworkHash128 { m_Text = text };
        public override string ToString() => m_Text ?? "";
    }
}

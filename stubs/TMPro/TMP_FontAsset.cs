// Stand-in for TMPro.TMP_FontAsset (TextMeshPro stand-in, not the package's code).
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        public Material material { get; set; }
    }
}

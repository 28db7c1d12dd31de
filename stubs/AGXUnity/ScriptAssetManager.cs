// Stand-in for AGXUnity.ScriptAssetManager (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public class ScriptAssetManager : MonoBehaviour
    {
    }
}

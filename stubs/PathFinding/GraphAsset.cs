// Stand-in for the path-finding package's graph asset (serialized reference only).
using UnityEngine;

namespace PathFinding
{
    public class GraphAsset : ScriptableObject
    {
    }
}

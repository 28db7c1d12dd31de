// Stand-in for AGXUnity.CollisionGroupsManager (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public class CollisionGroupsManager : MonoBehaviour
    {
    }
}

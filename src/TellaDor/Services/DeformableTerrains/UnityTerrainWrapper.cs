using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Wraps a Unity terrain that a deformable terrain can stand in for; the native terrain draws
    /// only while it is shown.
    /// </summary>
    [RequireComponent(typeof(Terrain))]
    public class UnityTerrainWrapper : MonoBehaviour
    {
        public bool ShowNativeTerrain
        {
            get => GetComponent<Terrain>().drawHeightmap;
            set => GetComponent<Terrain>().drawHeightmap = value;
        }
    }
}

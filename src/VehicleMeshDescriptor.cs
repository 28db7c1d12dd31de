using UnityEngine;

/// <summary>
/// The 3D model piece of a vehicle and its skins.
/// </summary>
public class VehicleMeshDescriptor : MonoBehaviour
{
    public SkinnedMeshRenderer mainSkinnedMesh;

    public class Skin
    {
        public enum Id
        {
            Default
        }
    }
}

// Stand-in for Vegetation Studio's persistent vegetation storage package (serialized reference only).
using UnityEngine;

namespace AwesomeTechnologies.Vegetation.PersistentStorage
{
    public class PersistentVegetationStoragePackage : ScriptableObject
    {
    }
}

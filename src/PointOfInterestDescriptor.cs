using UnityEngine;

/// <summary>
/// A point of interest of the scenery, shown as an item on the instructor's minimap.
/// </summary>
public class PointOfInterestDescriptor : MonoBehaviour
{
    public bl_MMItemInfo ItemInfo;
}

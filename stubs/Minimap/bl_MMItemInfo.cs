// Stand-in for the minimap package's item info: the object that an item on the map follows.
using UnityEngine;

[System.Serializable]
public class bl_MMItemInfo
{
    public Transform Target;
}

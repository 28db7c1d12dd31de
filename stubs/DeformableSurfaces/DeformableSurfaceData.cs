// Stand-in for the deformable surfaces package's surface settings: the quality of its maps.
using UnityEngine;

public class DeformableSurfaceData
{
    public TextureFormat MapsQuality = TextureFormat.RFloat;
}

// Stand-in for the deformable surfaces package's surface settings.
using System;
using UnityEngine;

[Serializable]
public class DeformableSurfaceData
{
    public TextureFormat MapsQuality = TextureFormat.ARGB32;
    public float MaxOffsetValue = 1f;
}

using System;
using UnityEngine;

/// <summary>
/// Where a vehicle's textured parts go: each item a pivot, the object put on it and the row of
/// its texture.
/// </summary>
public class VehicleTextureDescriptor : BaseDescriptor
{
    [Serializable]
    public class MyList
    {
        public Transform TransformPivot;
        public int GoToInstantiate;
        public bool RandomPositionEnable;
        public int ObjectPositionY;
    }
}

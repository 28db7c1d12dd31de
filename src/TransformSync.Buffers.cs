using System.Collections.Generic;
using UnityEngine;

public partial class TransformSync
{
    protected partial class InterpolationPackage
    {
        public List<TransformPackage> packages;
    }

    /// <summary>
    /// The parts of the frame being received, by index, until its finish call arrives.
    /// </summary>
    protected List<TransformPackage> tempPackages;

    private Vector3 respawnPos;
    private Quaternion respawnRot;
}

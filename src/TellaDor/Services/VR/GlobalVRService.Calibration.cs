/*
 * Holds the service's calibrated positions and rotations, one Vector3 per calibrable piece.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.VR
{
    public partial class GlobalVRService
    {
        private Dictionary<CalibrableObject.CalibrablePiece, Vector3> _calibratedPositions;
        private Dictionary<CalibrableObject.CalibrablePiece, Vector3> _calibratedRotations;
    }
}

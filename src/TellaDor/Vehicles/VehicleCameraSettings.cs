using System.Collections.Generic;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// A vehicle's own logic camera settings and camera behaviours; non-empty lists replace the
    /// camera installer's defaults.
    /// </summary>
    [CreateAssetMenu(fileName = "VehicleCameraSettings.asset", menuName = "Vehicle Camera Settings")]
    public class VehicleCameraSettings : ScriptableObject
    {
        public List<LogicCameraSetting> CameraSettings = new List<LogicCameraSetting>();
        public List<AbstractCameraBehaviourData> BehaviourData = new List<AbstractCameraBehaviourData>();
    }
}

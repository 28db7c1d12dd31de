using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// A logic camera of a headset rig: it has the camera that renders the HUD.
    /// </summary>
    public interface IVRLogicCameraExtension
    {
        Camera VRHudCamera { get; }
    }
}

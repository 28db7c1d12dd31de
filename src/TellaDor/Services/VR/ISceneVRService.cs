using UnityEngine;

namespace TellaDor.Services.VR
{
    /// <summary>
    /// Readies VR for an exercise scene and exposes the Leap rig's fingertip.
    /// </summary>
    public interface ISceneVRService : ISceneService
    {
        GameObject FingerIndexRef { get; set; }
    }
}

/*
 * Always reports the driving camera type; its register and unregister hooks do nothing.
 */
using UnityEngine;
using TellaDor.Services;

public class ReplayCameraDescriptor : MonoBehaviour {

    public CAMERA_TYPES CameraType { get { return CAMERA_TYPES.DRIVING_CAMERA; } }

    protected void RegisterCamera()
    { }

    protected void UnregisterCamera()
    { }
}

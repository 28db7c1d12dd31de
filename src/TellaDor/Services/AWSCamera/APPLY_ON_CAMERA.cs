namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// The monitor a camera change applies to; PI and PO are also the slots of the pivot lists.
    /// </summary>
    public enum APPLY_ON_CAMERA
    {
        PI_CAMERA,
        PO_CAMERA,
        BOTH,
    }
}

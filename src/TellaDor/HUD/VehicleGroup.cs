using System;

namespace TellaDor.HUD
{
    /// <summary>
    /// The images of one vehicle type on the vehicle type panel. No component in the tree reads
    /// them yet.
    /// </summary>
    [Serializable]
    public class VehicleGroup
    {
    }
}

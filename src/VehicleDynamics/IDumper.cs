using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Describes a dumper's position and rotation, its floating, fixed and up/down flags, and its
    /// input setter.
    /// </summary>
    public interface IDumper
    {
        float DumpPosition { get; }
        Quaternion DumpLocalRotation { get; }
        bool FloatingDump { get; set; }
        bool FixedDump { get; set; }
        bool IsDumpGoingUp { get; set; }
        bool IsDumpGoingDown { get; set; }
        void SetDumpInput(float input);
    }
}

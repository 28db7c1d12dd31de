/*
 * Extends IExcavator with a sideshift: its position, local rotation, input and working check.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IExcavatorSideshiftBackhoe : IExcavator
    {
        float SideshiftPosition { get; }
        Quaternion SideshiftLocalRotation { get; }
        void SetSideshiftInput(float input);
        bool IsSideshiftWorking();
    }
}

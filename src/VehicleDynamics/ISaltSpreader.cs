/*
 * Declares a salt spreader switched on and off and driven by an input. It reports its spread rate
 * and total, with a status-change event.
 */
using System;

namespace VehicleDynamics
{
    public interface ISaltSpreader
    {
        event Action OnChangeSaltSpreaderStatus;
        float Input { get; }
        bool IsOn { get; }
        float SpreadRate { get; }
        float SpreadAccumulated { get; }
        void SetOn(bool isOn);
        void SetSaltSpreaderInput(float input);
    }
}

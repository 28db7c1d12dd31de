/*
 * Applies solver settings to the AGXUnity Simulation on the same GameObject during initialization.
 */
using AGXUnity;
using UnityEngine;

public class SimulationSettings : ScriptComponent
{
    public int NumRestingIterations = 30;
    public int NumDryFrictionIterations = 80;
    public bool UseWarmStarting = false;
    [HideInInspector]
    public AGXUnity.Simulation sim;

    protected override bool Initialize()
    {
        // When NumRestingIterations is zero or negative, none of the settings are applied,
        // including warm starting.
        if (NumRestingIterations > 0)
        {
            sim = GetComponent<AGXUnity.Simulation>();
            sim.Native.getDynamicsSystem().setEnableContactWarmstarting(UseWarmStarting);
            sim.Native.getSolver().setNumRestingIterations((ulong)NumRestingIterations);
            // The iteration counts are cast to ulong, so a negative NumDryFrictionIterations would
            // wrap to a very large value.
            sim.Native.getSolver().setNumDryFrictionIterations((ulong)NumDryFrictionIterations);
        }
        return base.Initialize();
    }
}

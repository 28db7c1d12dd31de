// Stand-in for UnityEngine.Rendering.ReflectionProbeMode, ReflectionProbeRefreshMode and ReflectionProbeTimeSlicingMode (engine stand-in, not the engine's code).
namespace UnityEngine.Rendering
{
    public enum ReflectionProbeMode { Baked, Realtime, Custom }
    public enum ReflectionProbeRefreshMode { OnAwake, EveryFrame, ViaScripting }
    public enum ReflectionProbeTimeSlicingMode { AllFacesAtOnce, IndividualFaces, NoTimeSlicing }
}

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the animation of a pedestrian walking a free route; the free routes (FreeRouteController and its characters) are not in the tree, so it finds nothing to record.
    /// </summary>
    public class ReplayFreeRoutePedestrianAnimationRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.FREE_ROUTE_ANIMATION;
    }
}

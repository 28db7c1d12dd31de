namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record a traffic cyclist's animation; the traffic of the tree has no cyclist, so it finds nothing to record.
    /// </summary>
    public class ReplayCyclistAnimationRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.CYCLIST_ANIMATION_RECORDER;
    }
}

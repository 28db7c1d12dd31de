namespace TellaDor.Services.Replay
{
    /// <summary>
    /// A recorder named by the resolver whose component the tree does not hold: it is never added
    /// to an object, so it records nothing.
    /// </summary>
    public abstract class ReplayNoComponentRecorder : ReplayBaseRecorder
    {
        public override bool ShouldAddRecorder()
        {
            return false;
        }

        protected override void Init()
        {
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            return false;
        }

        protected override void DoRecord()
        {
        }
    }
}

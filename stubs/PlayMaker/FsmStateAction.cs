// Stand-in for PlayMaker's FsmStateAction: the base of the actions a state runs (stand-in, not the vendor's code).
namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public FsmState State { get; internal set; }
        public bool Finished { get; internal set; }

        public virtual void Awake() { }
        public virtual void Reset() { }
        public virtual void OnPreprocess() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnLateUpdate() { }
        public virtual void OnExit() { }

        public void Finish() => Finished = true;
    }
}

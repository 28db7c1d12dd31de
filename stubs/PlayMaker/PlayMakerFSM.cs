// Stand-in for PlayMaker's FSM component: a state machine that keeps its variables, follows its transitions on events and runs its states' actions (stand-in, not the vendor's code).
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    [SerializeField] private Fsm fsm = new Fsm();

    public Fsm Fsm => fsm;
    public FsmVariables FsmVariables => fsm.Variables;
    public string ActiveStateName => fsm.ActiveStateName;

    public void SendEvent(string eventName) => fsm.Event(eventName);

    private void Awake() => fsm.Init(this);
    private void Start() => fsm.Start();
    private void Update() => fsm.Update();
    private void LateUpdate() => fsm.LateUpdate();
}

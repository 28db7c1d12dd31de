// Project PlayMaker actions run in the simulator FSM, injected by its FSM injector.
using System;
using HutongGames.PlayMaker;
using Rewired;
using TellaDor;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.Signals;
using TellaDor.ZMS;
using UnityEngine;
using VehicleDynamics;
using Xunit;

public class PlayMakerActionTests
{
    /// <summary>Adds a state to the simulator FSM prefab, reached from anywhere by the event of its name, as the prefab would hold it.</summary>
    private static FsmState AddState(string name, params FsmStateAction[] actions)
    {
        // Resources.Load gives the loaded prefab asset rather than a running copy, so a state
        // added here appears in the FSM only if this runs before SimulatorFsm instantiates it.
        var fsm = Resources.Load<PlayMakerFSM>(FsmFactory.SimulatorFsmResource).Fsm;
        var state = fsm.AddState(name);
        state.Actions.AddRange(actions);
        // The global transition lets SendEvent(name) enter this state from whichever state is
        // active, and lets an action's event of the same name move here too.
        fsm.GlobalTransitions.Add(new FsmTransition { EventName = name, ToState = name });
        return state;
    }

    /// <summary>
    /// Instantiates the simulator FSM through the container's FsmFactory, then runs one frame so
    /// the FSM has started before a test sends it events.
    /// </summary>
    private static PlayMakerFSM SimulatorFsm(Simulation sim)
    {
        var fsm = sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>();
        EngineHost.RunFrames(1);
        return fsm;
    }

    [Fact]
    public void UserVehicleActionsInTheOrchestratorFsmFollowTheVehicle()
    {
        // The hook runs while the simulation installs its bindings, before the orchestrator FSM is
        // instantiated from the prefab, so it must be set before Simulation.Start for the added
        // variable and states to be in the clone found below.
        Zenject.SceneContext.ExtraBindingsInstallMethod = container =>
        {
            var prefab = Resources.Load<PlayMakerFSM>("OrchestratorFsm").Fsm;
            prefab.Variables.Add<FsmFloat>("speed");
            // With everyFrame set, GetSpeed writes the vehicle's speed into the speed variable on
            // every frame instead of only on entering Drive.
            prefab.AddState("Drive").Actions.Add(new GetSpeed { everyFrame = true, speedInKmPerHour = new FsmFloat { Name = "speed" } });
            var watch = prefab.AddState("Watch");
            // OnRespawn sends Respawned when a spawn is requested, and Watch's own transition then
            // takes the FSM to the Respawned state.
            watch.Actions.Add(new OnRespawn { Transition = new FsmEvent("Respawned") });
            watch.Transitions.Add(new FsmTransition { EventName = "Respawned", ToState = prefab.AddState("Respawned").Name });
            prefab.GlobalTransitions.Add(new FsmTransition { EventName = "Watch", ToState = "Watch" });
        };
        var sim = Simulation.Start();
        // The instantiated orchestrator carries Unity's (Clone) suffix on its name.
        var fsm = GameObject.Find("OrchestratorFsm(Clone)").GetComponent<PlayMakerFSM>();

        sim.StartDriving();
        // Axis 26 is held at 1 for the next 20 frames, the same input RecordDrive uses to drive at
        // full throttle.
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(20);
        var speed = ((FsmFloat)fsm.Fsm.Variables.Find("speed")).Value;
        Assert.True(speed > 0f);
        // Checked to 3 decimal places against the main vehicle's rigidbody speed, the value
        // GetSpeed read on the last frame.
        Assert.Equal(sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour(), speed, 3);
        fsm.SendEvent("Watch");
        // No frame runs between Fire and the assert, so the move to Respawned happens during the
        // signal's dispatch.
        sim.Resolve<Zenject.SignalBus>().Fire(new SpawnRequestedSignalByVectorQuaternion(Vector3.zero, Quaternion.identity));
        Assert.Equal("Respawned", fsm.ActiveStateName);
    }

    [Fact]
    public void FlowActionsReadTheConfigurationAndBranchOnTheStudent()
    {
        var sim = Simulation.Start();
        // The product variable is added after the simulation started but before SimulatorFsm
        // instantiates the FSM, which is what carries it into the running copy.
        Resources.Load<PlayMakerFSM>(FsmFactory.SimulatorFsmResource).Fsm.Variables.Add<FsmString>("product");
        // Outside replay mode IsReplayAction sends Login, and the global transition made by
        // AddState turns that event into the Login state.
        var check = AddState("Check", new IsReplayAction { IsReplayEvent = new FsmEvent("Replay"), IsNotReplayEvent = new FsmEvent("Login") });
        // GetConfigurationValueAction copies the Product_Key value into product, then
        // CheckStudentIdAction picks one of its three events from the student's ID.
        AddState("Login", new GetConfigurationValueAction { configurationKey = "Product_Key", storeConfigurationValueIn = new FsmString { Name = "product" } },
            new CheckStudentIdAction { NewStudentEvent = new FsmEvent("New"), RegisteredStudentEvent = new FsmEvent("Registered"), GuestStudentEvent = new FsmEvent("Guest") });
        // ContextClear in the Guest state empties the student's ID, which the last assertion
        // checks.
        AddState("Guest", new ContextClear());
        AddState("Replay");
        var fsm = SimulatorFsm(sim);
        ((Student)sim.Resolve<IStudent>()).ID = "-4";

        // The asserts follow with no frames run, so the whole chain Check, Login, Guest completes
        // inside this one SendEvent.
        fsm.SendEvent("Check");

        // An ID of -4 leads to the guest branch.
        Assert.Equal("Guest", fsm.ActiveStateName);
        // Default is the Product_Key value of a simulation started without overrides.
        Assert.Equal("Default", ((FsmString)fsm.Fsm.Variables.Find("product")).Value);
        Assert.Equal(string.Empty, sim.Resolve<IStudent>().ID);
    }
}

public class PlayMakerActionRuleTests
{
    /// <summary>
    /// A message type private to these tests, so the hub has no other subscribers for it.
    /// </summary>
    private class Announcement : ScriptableObject { }

    /// <summary>
    /// Each tuple becomes an orchestrator prefab state with a global transition of its own name;
    /// the hook runs on the next Simulation.Start, so this must be called before it.
    /// </summary>
    private static void OrchestratorFsm(params (string state, FsmStateAction[] actions)[] states)
    {
        Zenject.SceneContext.ExtraBindingsInstallMethod = container =>
        {
            var prefab = Resources.Load<PlayMakerFSM>("OrchestratorFsm").Fsm;
            foreach (var (name, actions) in states)
            {
                prefab.AddState(name).Actions.AddRange(actions);
                prefab.GlobalTransitions.Add(new FsmTransition { EventName = name, ToState = name });
            }
        };
    }

    [Fact]
    public void GearChangeIsSentOnlyWhileTheEngineRuns()
    {
        // In Watch, OnGearChanged sends Shifted when the gear changes; Shifted holds no actions,
        // so the FSM stays there once it arrives.
        OrchestratorFsm(("Watch", new FsmStateAction[] { new OnGearChanged { Transition = new FsmEvent("Shifted") } }), ("Shifted", new FsmStateAction[0]));
        // A manual gearbox: the motorbike's (an automatic one's gear changes are never sent).
        var sim = Simulation.Start(("VEHICLE_TYPE", "Motorbike"));
        var fsm = GameObject.Find("OrchestratorFsm(Clone)").GetComponent<PlayMakerFSM>();

        // These inputs are held for five frames before the key is turned on: the data bus then
        // reads gear 1, yet the FSM stays in Watch because the engine is not running.
        ReInput.SetAxis(27, 1f);
        ReInput.SetButton(643, true);
        EngineHost.RunFrames(5);
        ReInput.SetButton(643, false);
        EngineHost.RunFrames(2);
        Assert.Equal(1, sim.Resolve<IDataBusService>().Read<int>(DataBusKey.Gear));
        Assert.Equal("Watch", fsm.ActiveStateName);

        // With the engine on, holding button 31 for three frames changes gear, and this time
        // OnGearChanged sends its event.
        sim.KeyOn();
        ReInput.SetButton(31, true);
        EngineHost.RunFrames(3);
        ReInput.SetButton(31, false);
        EngineHost.RunFrames(3);
        Assert.Equal("Shifted", fsm.ActiveStateName);
    }

    [Theory]
    [InlineData("0", "New")]
    [InlineData("12", "Registered")]
    public void StudentIdChoosesTheLoginBranch(string id, string expected)
    {
        var sim = Simulation.Start();
        var prefab = Resources.Load<PlayMakerFSM>(FsmFactory.SimulatorFsmResource).Fsm;
        // Unlike AddState in the other class, the branch transitions here are local to Login, and
        // only Login gets a global transition.
        var login = prefab.AddState("Login");
        login.Actions.Add(new CheckStudentIdAction { NewStudentEvent = new FsmEvent("New"), RegisteredStudentEvent = new FsmEvent("Registered"), GuestStudentEvent = new FsmEvent("Guest") });
        prefab.GlobalTransitions.Add(new FsmTransition { EventName = "Login", ToState = "Login" });
        foreach (var name in new[] { "New", "Registered", "Guest" }) login.Transitions.Add(new FsmTransition { EventName = name, ToState = prefab.AddState(name).Name });
        var fsm = sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>();
        EngineHost.RunFrames(1);
        var student = (Student)sim.Resolve<IStudent>();

        // An ID of 0 gives New and an ID of 12 gives Registered.
        student.ID = id;
        fsm.SendEvent("Login");
        Assert.Equal(expected, fsm.ActiveStateName);

        student.ID = string.Empty;
        // An empty ID makes CheckStudentIdAction throw FormatException, and SendEvent lets it
        // reach the caller.
        Assert.Throws<FormatException>(() => fsm.SendEvent("Login"));
    }

    [Fact]
    public void ReplayModeTakesTheReplayBranch()
    {
        var sim = Simulation.Start(("Configuration_SimulatorMode", "Replay"));
        var prefab = Resources.Load<PlayMakerFSM>(FsmFactory.SimulatorFsmResource).Fsm;
        // The action goes in the first state of the prefab's list, which the FSM runs on its first
        // frame; with Configuration_SimulatorMode set to Replay it sends Replay.
        prefab.States[0].Actions.Add(new IsReplayAction { IsReplayEvent = new FsmEvent("Replay"), IsNotReplayEvent = new FsmEvent("Live") });
        prefab.States[0].Transitions.Add(new FsmTransition { EventName = "Replay", ToState = prefab.AddState("Replay").Name });
        prefab.States[0].Transitions.Add(new FsmTransition { EventName = "Live", ToState = prefab.AddState("Live").Name });

        var fsm = sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>();
        EngineHost.RunFrames(1);

        Assert.Equal("Replay", fsm.ActiveStateName);
    }

    [Fact]
    public void PublishedMessageReachesTheSubscribersOfItsOwnType()
    {
        var sim = Simulation.Start();
        var message = ScriptableObject.CreateInstance<Announcement>();
        var prefab = Resources.Load<PlayMakerFSM>(FsmFactory.SimulatorFsmResource).Fsm;
        prefab.AddState("Announce").Actions.Add(new EventHUBAction { message = new FsmObject { Value = message } });
        prefab.GlobalTransitions.Add(new FsmTransition { EventName = "Announce", ToState = "Announce" });
        var fsm = sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>();
        EngineHost.RunFrames(1);
        var hub = sim.Resolve<IEventHUB>();
        var received = new System.Collections.Generic.List<object>();
        // Both subscriptions add to the same list, so the list shows exactly what each type's
        // subscribers received.
        hub.Subscribe<Announcement>(received.Add);
        // Subscribe returns a handle, which UnSubscribe takes to remove that one subscription.
        var popUps = hub.Subscribe<TellaDor.HUD.PopUpData>(received.Add);

        fsm.SendEvent("Announce");
        // The PopUpData published next then reaches no subscriber, and the FSM's Announcement went
        // only to its own type's subscriber, so the list holds just the message.
        hub.UnSubscribe(popUps);
        hub.Publish(ScriptableObject.CreateInstance<TellaDor.HUD.PopUpData>());

        Assert.Equal(new object[] { message }, received);
    }
}

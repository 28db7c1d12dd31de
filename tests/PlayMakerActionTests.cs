// notes/rest.md J16, J17: project PlayMaker actions run in the simulator FSM, injected by its FSM injector.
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
        var fsm = Resources.Load<PlayMakerFSM>(FsmFactory.SimulatorFsmResource).Fsm;
        var state = fsm.AddState(name);
        state.Actions.AddRange(actions);
        fsm.GlobalTransitions.Add(new FsmTransition { EventName = name, ToState = name });
        return state;
    }

    private static PlayMakerFSM SimulatorFsm(Simulation sim)
    {
        var fsm = sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>();
        EngineHost.RunFrames(1);
        return fsm;
    }

    [Fact]
    public void UserVehicleActionsInTheOrchestratorFsmFollowTheVehicle()
    {
        Zenject.SceneContext.ExtraBindingsInstallMethod = container =>
        {
            var prefab = Resources.Load<PlayMakerFSM>("OrchestratorFsm").Fsm;
            prefab.Variables.Add<FsmFloat>("speed");
            prefab.AddState("Drive").Actions.AddRange(new FsmStateAction[] { new GetSpeed { everyFrame = true, speedInKmPerHour = new FsmFloat { Name = "speed" } },
                new OnRespawn { Transition = new FsmEvent("Respawned") } });
            prefab.States[0].Transitions.Add(new FsmTransition { EventName = "Respawned", ToState = prefab.AddState("Respawned").Name });
        };
        var sim = Simulation.Start();
        var fsm = GameObject.Find("OrchestratorFsm(Clone)").GetComponent<PlayMakerFSM>();

        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(20);
        var speed = ((FsmFloat)fsm.Fsm.Variables.Find("speed")).Value;
        Assert.True(speed > 0f);
        Assert.Equal(sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour(), speed, 3);
        sim.Resolve<Zenject.SignalBus>().Fire(new SpawnRequestedSignalByVectorQuaternion(Vector3.zero, Quaternion.identity));
        Assert.Equal("Respawned", fsm.ActiveStateName);
    }

    [Fact]
    public void FlowActionsReadTheConfigurationAndBranchOnTheStudent()
    {
        var sim = Simulation.Start();
        Resources.Load<PlayMakerFSM>(FsmFactory.SimulatorFsmResource).Fsm.Variables.Add<FsmString>("product");
        var check = AddState("Check", new IsReplayAction { IsReplayEvent = new FsmEvent("Replay"), IsNotReplayEvent = new FsmEvent("Login") });
        AddState("Login", new GetConfigurationValueAction { configurationKey = "Product_Key", storeConfigurationValueIn = new FsmString { Name = "product" } },
            new CheckStudentIdAction { NewStudentEvent = new FsmEvent("New"), RegisteredStudentEvent = new FsmEvent("Registered"), GuestStudentEvent = new FsmEvent("Guest") });
        AddState("Guest", new ContextClear());
        AddState("Replay");
        var fsm = SimulatorFsm(sim);
        ((Student)sim.Resolve<IStudent>()).ID = "-4";

        fsm.SendEvent("Check");

        Assert.Equal("Guest", fsm.ActiveStateName);
        Assert.Equal("Default", ((FsmString)fsm.Fsm.Variables.Find("product")).Value);
        Assert.Equal(string.Empty, sim.Resolve<IStudent>().ID);
    }
}

// The windscreen wipers of the user vehicle: the fastest held wiper button sets the sweep, gated on the ignition key.
using Rewired;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using Xunit;

public class WiperTests
{
    [Fact]
    public void TheFastestHeldButtonPlaysTheWipersOnlyWithTheKeyOn()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var root = (BaseUserVehicle)sim.Resolve<IVehicleService>().MainVehicle;
        var descriptor = root.GetComponentInVehicle<WiperDescriptor>();
        var wipers = (VehicleWiperManager)sim.Resolve<IVehicleWiperManager>();
        Assert.NotNull(descriptor.wipers[0].wiper.transform.Find("WiperDummy(Clone)"));
        Animator played = null;
        // The handler keeps the last animator the manager reports playing, so the check below can
        // compare it by reference with the descriptor's animator.
        wipers.OnPlayWiper += animator => played = animator;
        var bus = sim.Resolve<IDataBusService>();

        // Both buttons are held while the key is still off, so the next checks show that holding
        // buttons alone leaves the status at 0 and Animate false.
        ReInput.SetButton(34, true);
        ReInput.SetButton(36, true);
        EngineHost.RunFrame();
        Assert.Equal(0, wipers.GetWiperStatus());
        Assert.False(descriptor.WiperAnimator.GetBool("Animate"));

        sim.KeyOn();
        EngineHost.RunFrame();
        // With both buttons held and the key on, the status is 3 and the speed is 1.5.
        Assert.Equal(3, wipers.GetWiperStatus());
        Assert.Same(descriptor.WiperAnimator, played);
        Assert.True(descriptor.WiperAnimator.GetBool("Animate"));
        Assert.Equal(1.5f, descriptor.WiperAnimator.speed);

        // Releasing 36 while 34 is still held drops the speed to 0.5, so the sweep follows the
        // remaining held button.
        ReInput.SetButton(36, false);
        EngineHost.RunFrame();
        Assert.Equal(0.5f, descriptor.WiperAnimator.speed);
        // Releasing the last button returns the status to 0 and clears Animate.
        ReInput.SetButton(34, false);
        EngineHost.RunFrame();
        Assert.Equal(0, wipers.GetWiperStatus());
        Assert.False(descriptor.WiperAnimator.GetBool("Animate"));
    }

    [Fact]
    public void TheAnimatedWipersSwitchedOffInTheirPauseWipeTheGlassBackToRest()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        // The component is built through the container, and Initialize runs before the key is
        // turned on and the main animator is read.
        var wipers = sim.Container.InstantiateComponent<VehicleWiperManagerAnimation>(new GameObject("WiperAnimation"));
        wipers.Initialize();
        sim.KeyOn();
        var animator = wipers.GetMainAnimator();
        var glass = sim.Resolve<IVehicleService>().MainVehicle.GetComponentInVehicle<VehicleMeshDescriptor>().mainSkinnedMesh;

        ReInput.SetButton(34, true);
        // The animator is forced into Wipe a quarter of the way through, then into WipersPause;
        // the button is released and Idle is played during the pause.
        animator.Play("Wipe", 0, 0.25f);
        EngineHost.RunFrames(3);
        animator.Play("WipersPause", 0, 0f);
        EngineHost.RunFrames(3);
        ReInput.SetButton(34, false);
        animator.Play("Idle", 0, 0f);
        EngineHost.RunFrames(60);
        var block = new MaterialPropertyBlock();
        glass.GetPropertyBlock(block);
        // After 60 frames, the glass mesh's _WiperPosition must be back near 0; the comparison
        // uses one decimal of precision.
        Assert.Equal(0f, block.GetFloat("_WiperPosition"), 1);
    }
}

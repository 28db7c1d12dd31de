// The brake assistant's alarm, the
// VR dashboard buttons and the instructor panels brought in later.
using System.Linq;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudDevicePanelTests
{
    [Fact]
    public void TheBrakeAssistantAlarmRemovesItselfFromACarWithoutABrakeAssistant()
    {
        var sim = Simulation.Start();
        // One frame runs before checking, so that the brake assistant's audio manager can remove
        // itself.
        EngineHost.RunFrames(1);
        Assert.Empty(Object.FindObjectsOfType<BrakeAssistantAudioManager>());
        // Only the brake assistant's manager goes. The parking sensor's manager stays, as a single
        // instance, and removing the other one must log no exception.
        Assert.Single(Object.FindObjectsOfType<ParkingSensorAudioManager>());
        Assert.DoesNotContain(sim.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void AVRSwitchClickedUnderTheHandFeedsItsOnOrOffActionThroughTheCustomController()
    {
        var sim = HudScreenTests.StartHud();
        var player = Rewired.ReInput.players.GetPlayer(sim.Container.ResolveId<string>("InputPlayerName"));
        const int On = (int)TellaDor.Input.Actions.Action.INSTRUCTORCOLLISIONON, Off = (int)TellaDor.Input.Actions.Action.INSTRUCTORCOLLISIONOFF;
        var descriptor = HudPanelTests.Dashboard<HDES_InteractableSwitch_VR>(sim, (d, panel) =>
        {
            (d.ActionOn, d.ActionOff) = (On, Off);
            d.imageStatus = HudPanelTests.Lamp(panel, "Status");
            d.imageHover = HudPanelTests.Lamp(panel, "Hover");
        });
        var vr = descriptor.GetComponent<HCOM_InteractableSwitch_VR>();

        // The first click sends ActionOff, so the switch starts on and each click sends the action
        // for the state it is not in. A frame must pass before Rewired's player reports the
        // button.
        vr.OnClick();
        EngineHost.RunFrames(1);
        Assert.True(player.GetButton(Off));
        vr.OnHover();
        Assert.True(descriptor.imageHover.gameObject.activeSelf);
        vr.OnClick();
        EngineHost.RunFrames(1);
        // After the second click On reads as held and Off as released, so only the most recent
        // action counts as pressed.
        Assert.Equal((true, false), (player.GetButton(On), player.GetButton(Off)));
        Assert.Equal(Status.CLICKED, vr.CurrentStatus());
        // The click also hides the hover lamp that OnHover turned on just before.
        Assert.False(descriptor.imageHover.gameObject.activeSelf);
    }
}

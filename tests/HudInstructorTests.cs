// notes/hud.md J11: instructor event buttons send their event to the simulator.
using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class HudInstructorTests
{
    [Fact]
    public void AnInstructorEventButtonSendsItsActionOnClickAndAHeldToggleSendsAgainAfterItsTime()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        sim.Resolve<INetworkService>().Connection = new NetworkConnection();
        NetworkServer.active = true;
        try
        {
            var sent = new List<int>();
            sim.Resolve<INetworkMessageService>().RegisterServerMessageHandler(NetMessageType.PI_EVENT, m => sent.Add(m.ReadMessage<PIEventNetMessage>().actionId));
            var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
            var fog = HudScreenTests.Child(prefab, "Fog");
            fog.AddComponent<Button>();
            fog.AddComponent<HDES_PI_Value>().actionId = 7;
            var horn = HudScreenTests.Child(prefab, "Horn");
            horn.AddComponent<Toggle>();
            var held = horn.AddComponent<HDES_PI_Value>();
            held.actionId = 9;
            held.pressedTime = 1f;
            var gui = sim.Resolve<IGUIService>();
            gui.ChangeScreen("Instructor");
            var values = gui.GetUIRoot().GetComponentsInChildren<HCOM_PI_Value>();
            Selectable clicked = null;
            values[0].OnClickPIButton += s => clicked = s;

            values[0].OnPointerClick(null);
            values[1].OnPointerClick(null);
            values[1].GetComponent<Toggle>().isOn = true;
            Assert.Equal(new[] { 7, 9 }, sent);
            EngineHost.RunFrames(55);

            Assert.Equal(new[] { 7, 9, 9 }, sent);
            Assert.Same(values[0].GetComponent<Button>(), clicked);
        }
        finally
        {
            NetworkServer.active = false;
        }
    }
}

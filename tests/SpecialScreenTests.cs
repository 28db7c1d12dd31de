// The special-screen service.
using System.Linq;
using Rewired;
using TellaDor.Services;
using UnityEngine;
using Xunit;

public class SpecialScreenTests
{
    [Fact]
    public void TheDebuggersShowPassengerCamShowsThePassengerTextureOnItsRectangleUntilTheExercisesEnd()
    {
        var sim = Simulation.Start();
        var service = (SpecialScreenService)sim.Resolve<ISpecialScreenService>();
        // Holding keypad asterisk for a single frame opens the debugger's menus, which are clicked
        // through next.
        ReInput.SetButton(TellaDorInputs.KeyPadAsterisk, true);
        EngineHost.RunFrame();
        ReInput.SetButton(TellaDorInputs.KeyPadAsterisk, false);

        GUIHost.Click("Services");
        GUIHost.Click("SpecialScreens");
        GUIHost.Click("Show PassengerCam");
        // Four frames are allowed for the screen prefab to appear under the service. Its camera's
        // pixel rect must match the rectangle in the log line. Its RawImage must show the
        // RenderTexture bound in the container under the id "passengerCamera".
        EngineHost.RunFrames(4);
        var shown = service.GetComponentInChildren<Camera>();

        Assert.Contains("Special screen PassengerCam shown: PassengerCamScreen(Clone) at (400, 400) 400x400 on display 0", sim.Log);
        Assert.Equal(new Rect(400, 400, 400, 400), shown.pixelRect);
        Assert.Same(sim.Container.ResolveId<RenderTexture>("passengerCamera"), shown.GetComponentInChildren<UnityEngine.UI.RawImage>().texture);
        // At the end of the exercise the shown screen is deactivated rather than destroyed.
        service.OnExerciseEndInScene();
        Assert.False(shown.gameObject.activeSelf);
    }
}

// notes/rest.md J20: the special-screen service.
using TellaDor.Services;
using UnityEngine;
using Xunit;

public class SpecialScreenTests
{
    [Fact]
    public void ThePassengerCameraScreenIsShownOnItsRectangleAndHiddenAtTheExercisesEnd()
    {
        var sim = Simulation.Start(() =>
        {
            var passengerView = new GameObject("PassengerView");
            passengerView.AddComponent<Camera>();
            var setting = ScriptableObject.CreateInstance<SpecialScreenConfigurableSetting>();
            setting.screens.Add(new SpecialScreenConfigurableSetting.Screen { id = SpecialScreenID.PassengerCam, prefab = passengerView });
            Resources.Register("Settings/SpecialScreens", setting);
            EngineHost.MakeAsset(passengerView);
        });
        var service = (SpecialScreenService)sim.Resolve<ISpecialScreenService>();

        service.ShowScreen(SpecialScreenID.PassengerCam, 1600, 180, 640, 360);
        var shown = service.GetComponentInChildren<Camera>();

        Assert.True(service.IsServiceReady);
        Assert.True(shown.gameObject.activeInHierarchy);
        Assert.Equal(new Rect(1600, 180, 640, 360), shown.pixelRect);
        service.OnExerciseEndInScene();
        Assert.False(shown.gameObject.activeSelf);
    }
}

// notes/rest.md J20: the special-screen service.
using TellaDor.Services;
using TellaDor.Services.Patterns;
using TellaDor.Services.ProductService;
using UnityEngine;
using Xunit;

public class SpecialScreenTests
{
    private class SingleDisplay : IGlobalCameraService
    {
        public string ServiceName => "cameras";
        public bool IsServiceReady => true;
        public event ServiceReady OnServiceReady { add { } remove { } }
        public event ServiceInitializationFailed OnServiceFailed { add { } remove { } }
        public void GlobalInitialization() { }
        public bool IsMultiDisplay => false;
        public int NumLogicScreens() => 3;
    }

    private class Product : IProductService { }

    [Fact]
    public void ThePassengerCameraScreenIsShownOnItsRectangleAndHiddenAtTheExercisesEnd()
    {
        var sim = Simulation.Start();
        var passengerView = new GameObject("PassengerView");
        passengerView.AddComponent<Camera>();
        var setting = ScriptableObject.CreateInstance<SpecialScreenConfigurableSetting>();
        setting.screens.Add(new SpecialScreenConfigurableSetting.Screen { id = SpecialScreenID.PassengerCam, prefab = passengerView });
        Resources.Register("Settings/SpecialScreens", setting);
        EngineHost.MakeAsset(passengerView);
        var prefab = new GameObject("SpecialScreenService");
        prefab.AddComponent<SpecialScreenManager>();
        prefab.AddComponent<SpecialScreenService>();
        EngineHost.MakeAsset(prefab);
        var container = sim.Container.CreateSubContainer();
        container.Bind<IGlobalCameraService>().To<SingleDisplay>().AsSingle();
        container.Bind<IProductService>().To<Product>().AsSingle();
        var service = container.InstantiatePrefab(prefab).GetComponent<SpecialScreenService>();
        bool ready = false;
        service.OnServiceReady += s => ready = true;

        service.InitializeInScene(null);
        service.ShowScreen(SpecialScreenID.PassengerCam, 1600, 180, 640, 360);
        var shown = service.GetComponentInChildren<Camera>();

        Assert.True(ready);
        Assert.True(shown.gameObject.activeInHierarchy);
        Assert.Equal(new Rect(1600, 180, 640, 360), shown.pixelRect);
        service.OnExerciseEndInScene();
        Assert.False(shown.gameObject.activeSelf);
    }
}

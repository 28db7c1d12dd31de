using TellaDor.Services.VR;

/// <summary>
/// Binds the scene's VR service (the headset's debug centre, the calibration of the exercise
/// vehicle and the Leap rig), which follows the camera service: a product without camera
/// bindings (TM) gets none.
/// </summary>
public class SceneVRInstaller : JALTALORMonoInstaller
{
    public override void InstallBindings()
    {
        if (Configuration.GetValue("Product_Key") == "TM") return;
        Container.BindInterfacesTo<SceneVRService>().AsSingle();
    }
}

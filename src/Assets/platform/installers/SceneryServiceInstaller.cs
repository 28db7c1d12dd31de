/*
 * Binds the scenery service and supplies it either the VR or the non-VR scene data, chosen by the
 * injected VR service at install time; the setting not chosen is never bound.
 */
using Assets.platform.installers;
using TellaDor.Services;
using TellaDor.Services.SceneryService;
using TellaDor.Services.VR;
using UnityEngine;
using Zenject;

namespace Assets.platform.installers
{
public class SceneryServiceInstaller : JALTALORMonoInstaller
{
    [Inject] private IGlobalVRService _globalVrService;
	public ScenesDataSetting ScenesData;
	public ScenesDataSetting ScenesDataVR;
    public override void InstallBindings()
    {
        Container.BindInterfacesTo<SceneryService>().AsSingle();
        if(_globalVrService.IsVR())
			Container.BindInstance(ScenesDataVR).WhenInjectedInto<ISceneryService>();
        else
			Container.BindInstance(ScenesData).WhenInjectedInto<ISceneryService>();
    }
}
}

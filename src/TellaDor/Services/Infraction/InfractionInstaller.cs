using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Installer of the scene's infractions: the infraction service from its prefab (which holds
    /// the scene's detectors) and the driver targets that keep the licence points.
    /// </summary>
    public class InfractionInstaller : JALTALORMonoInstaller
    {
        public GameObject infractionServicePrefab;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<InfractionService>().FromComponentInNewPrefab(infractionServicePrefab).AsSingle();
            Container.BindInterfacesAndSelfTo<DriverTargetService>().AsSingle();
        }
    }
}

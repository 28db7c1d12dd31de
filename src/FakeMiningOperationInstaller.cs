/*
 * Zenject installer that binds the deformable-terrain operations service interface to its fake
 * implementation, one shared instance per container.
 */
using UnityEngine;
using Zenject;

public class FakeMiningOperationInstaller : MonoInstaller {
    public override void InstallBindings() {
        Container.Bind<TellaDor.Services.IDeformableTerrainsOperationsService>().To<TellaDor.Services.FakeDeformableTerrainsOperationService>().AsSingle();
    }
}

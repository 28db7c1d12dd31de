/*
 * Binds a single NetworkPhysicsManager on a new game object and exposes that same instance as
 * IInitializable, so Zenject calls its Initialize at startup.
 */
using UnityEngine;
using Zenject;

public class DefaultProductInstaller : ProductInstaller
{
    public override void InstallBindings()
    {
        InstallNetPhysicsManager();
    }

    private void InstallNetPhysicsManager()
    {
        Container.Bind<NetworkPhysicsManager>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<IInitializable>().To<NetworkPhysicsManager>().FromResolve();
    }
}

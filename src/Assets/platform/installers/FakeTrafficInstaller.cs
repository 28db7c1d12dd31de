/*
 * Binds ITrafficService to a single FakeTrafficService built by the container, with no prefab.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace Assets.platform.installers
{
public class FakeTrafficInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container
            .Bind<ITrafficService>()
            .To<FakeTrafficService>()
            .AsSingle();
    }
}
}

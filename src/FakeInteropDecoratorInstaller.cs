/*
 * Exposes the inspector-set list of override parameters as a container instance, resolvable only
 * by objects whose type implements IInteropService.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using TellaDor.Configuration;
using TellaDor.Services;


/// <summary>
/// A fake implementantion for InteropService
/// </summary>
public class FakeInteropDecoratorInstaller : MonoInstaller
{
    [SerializeField] private List<Param> overrideParams;

    public override void InstallBindings()
    {
        Container.BindInstance(overrideParams).WhenInjectedInto<IInteropService>();
    }
}

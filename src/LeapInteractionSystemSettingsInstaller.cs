/*
 * Scriptable-object installer, creatable from the asset menu, that binds its inspector-set
 * CircuitLineSettings value as a single container instance.
 */
using UnityEngine;
using Zenject;

[CreateAssetMenu(fileName = "LeapInteractionSettingsInstaller", menuName = "ScriptableObjects/LeapInteractionSettingsInstaller", order = 1)]
public class LeapInteractionSystemSettingsInstaller : ScriptableObjectInstaller<LeapInteractionSystemSettingsInstaller>
{
    public CircuitLinesInstaller.CircuitLineSettings LeapInteractionSettingsInstaller;

    public override void InstallBindings()
    {
        Container.BindInstance(LeapInteractionSettingsInstaller).AsSingle();
    }
}

/*
 * Registers a factory that builds VRUILeapInteractionManager from the leapInteractManager prefab,
 * taking an array of IVRLeapInteractable. The factory is bound only when the LeapMotion
 * configuration value is a non-zero integer.
 */
using UnityEngine;
using Zenject;


/// <summary>
/// Only binds the interaction manager factory when the product uses LeapMotion.
/// </summary>
public class LeapInteractionSystemInstaller : JALTALORMonoInstaller
{
    public GameObject leapInteractManager;

    public override void InstallBindings()
    {
        bool isLeapMotion;
        try
        {
            isLeapMotion = Configuration.TryGetValue("Configuration_Uses_LeapMotion", out int value) && value != 0;
        }
        catch (System.Exception)
        {
            // Any exception while reading the setting counts as no LeapMotion, so no factory is
            // bound.
            isLeapMotion = false;
        }

        if(isLeapMotion)
        {
            Container.BindFactory<IVRLeapInteractable[], VRUILeapInteractionManager, VRUILeapInteractionManager.VRUILeapInteractionManagerFactory>().
                FromComponentInNewPrefab(leapInteractManager);
        }
    }
}

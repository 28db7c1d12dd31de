/*
 * Keeps a cargo container and a particle detector's measured mass in step in both directions. A
 * flag drops the one mass event that is expected to echo a ratio pushed from elsewhere.
 */
using TellaDor.Services.DeformableTerrains;
using UnityEngine;

public class PhysicCargoManager : MonoBehaviour
{
    private bool notifyNextVariation = true;

    public CCargoContainer cargoContainer;
    public ParticleDetector detector;
    protected float mass;

    // Use this for initialization
    protected virtual void Start()
    {
        detector.OnMassVariation += OnMassVariation;
        cargoContainer.OnSetRatioFromOthers += OnSetRatioFromOthers;
    }

    private void OnDestroy()
    {
        detector.OnMassVariation -= OnMassVariation;
    }

    private void OnMassVariation(float value)
    {
        if (notifyNextVariation)
        {
            // Mass is floored to whole units, so 37.8 becomes cargo 37.
            mass = Mathf.Floor(value);
            cargoContainer.SetCargo(mass);
        }
        else
            notifyNextVariation = true;
    }

    private void OnSetRatioFromOthers()
    {
        float currentCargo = cargoContainer.GetCargo();
        detector.SetMass(currentCargo);
        // Only the next mass variation is suppressed; the one after it is applied again.
        notifyNextVariation = false;
    }
}

/*
 * An army explosion variant that adds a smoke burst and swaps the intact vehicle for a damaged one
 * after a short delay. Later it starts smoke that lingers on the wreck. Init sets the
 * lingering-smoke delay to the smoke burst's duration. Restart also parks the wreck and both smoke
 * systems at unusedPosition.
 */
using Sirenix.OdinInspector;
using System.Collections;
using UnityEngine;

public class IEDVehicleExplosion : ArmyExplosionEvent
{
    [SerializeField, TitleGroup("Explosion")]
    protected ParticleSystem explosionSmokeParticles;

    [TitleGroup("Explosion"), ReadOnly]
    private float meshSwitchDelay = 0.5f;

    [SerializeField, TitleGroup("Explosion")]
    private GameObject damagedVehicle;

    [SerializeField, TitleGroup("Explosion")]
    private ParticleSystem vehicleSmokeParticles;

    [TitleGroup("Explosion"), ReadOnly]
    private float vehicleSmokeDelay = 3f;

    public override void Init()
    {
        base.Init();
        vehicleSmokeDelay = explosionSmokeParticles.main.duration;
    }

    public override void Restart()
    {
        base.Restart();
        damagedVehicle.transform.position = unusedPosition;
        // Clearing also removes smoke already in the air, so a reused object starts clean.
        vehicleSmokeParticles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        vehicleSmokeParticles.transform.position = unusedPosition;
        explosionSmokeParticles.Stop();
        explosionSmokeParticles.transform.position = unusedPosition;
    }

    protected override void Explosion()
    {
        explosionParticles.transform.localPosition = Vector3.zero;
        explosionParticles.Play();
        explosionAudio.Play();

        explosionSmokeParticles.transform.localPosition = Vector3.zero;
        explosionSmokeParticles.Play();
        explosionHappening = true;

        StartCoroutine(ShowBrokenVehicle());
    }

    /// <summary>
    /// The waits add up. With meshSwitchDelay 0.5, a 2 s explosion duration and a 4 s smoke burst,
    /// the wreck appears at 0.5 s, the impulses and fire particles stop at 2 s, and the lingering
    /// smoke starts at 4 s.
    /// </summary>
    IEnumerator ShowBrokenVehicle()
    {
        yield return new WaitForSeconds(meshSwitchDelay);
        damagedVehicle.transform.localPosition = Vector3.zero;
        goBeforeExplosion.transform.position = unusedPosition;

        yield return new WaitForSeconds(explosionForceTime - meshSwitchDelay);
        explosionHappening = false;

        explosionParticles.Stop();

        yield return new WaitForSeconds(vehicleSmokeDelay - explosionForceTime);
        vehicleSmokeParticles.transform.localPosition = Vector3.zero;
        vehicleSmokeParticles.Play();
    }
}

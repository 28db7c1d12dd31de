/*
 * Sets off a one-shot explosion when the user's vehicle enters this object's trigger. It plays
 * particles and sound, pushes that vehicle's rigidbody with random horizontal impulses for as long
 * as the particle effect lasts, and hides the pre-explosion object. At the end it reparents itself
 * under ArmyExplosionsContainer. Init must run before any trigger, because it caches the rigidbody
 * and the force duration. Restart undoes the visual state and cancels pending steps, but it leaves
 * Exploded unchanged.
 */
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

public partial class ArmyExplosionEvent : MonoBehaviour
{
    GameObject armyExplosionsContainer = null;
    public GameObject ArmyExplosionsContainer { get => armyExplosionsContainer; set => armyExplosionsContainer = value; }
    bool _exploded = false;
    public bool Exploded { get => _exploded; set => _exploded = value; }

    [Inject]
    private IVehicleService vehicleService;

    [SerializeField, TitleGroup("Explosion")]
    protected ParticleSystem explosionParticles;

    [SerializeField]
    protected GameObject goBeforeExplosion;

    [SerializeField, TitleGroup("Explosion")]
    private float explosionForce = 1000;

    [ShowInInspector]
    public TellaDor.Services.TArmyExplosionEvents Event;

    private TellaDor.Vehicles.IUserVehicle userVehicle;
    private Rigidbody rb;

    protected float explosionForceTime = 0f;
    protected bool explosionHappening = false;

    [TitleGroup("Explosion"), ReadOnly]
    private float delayAfterExplosion = 0.5f;

    [SerializeField, TitleGroup("Explosion"), ReadOnly]
    protected float despawnTime = 5f;

    [SerializeField, TitleGroup("Explosion"), Required]
    protected AudioSource explosionAudio;

    public virtual void Init()
    {
        userVehicle = vehicleService.MainVehicle;
        rb = userVehicle.GetComponentInVehicle<Rigidbody>();
        // The impulses last as long as the main particle system's duration. DestroySelf waits this
        // minus delayAfterExplosion, then despawnTime minus this, so the duration is expected to
        // fall between those two values.
        explosionForceTime = explosionParticles.main.duration;
        unusedPosition = new Vector3(5000, 5000, 5000);
    }

    public virtual void Restart()
    {
        goBeforeExplosion.transform.localPosition = Vector3.zero;
        explosionHappening = false;

        // Cancels a pending DestroySelf so that it cannot hide or reparent objects after the
        // reset.
        StopAllCoroutines();
        explosionParticles.Stop();
        explosionParticles.transform.position = unusedPosition;
    }

    void FixedUpdate()
    {
        if (explosionHappening)
        {
            // A new random direction in the XZ plane on every physics step makes the vehicle jolt
            // about rather than drift one way. Each axis gets up to explosionForce.
            Vector3 randVector = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
            rb.AddForce(randVector * explosionForce, ForceMode.Impulse);
        }
    }

    protected virtual void Explosion()
    {
        explosionParticles.transform.localPosition = Vector3.zero;
        explosionParticles.Play();
        explosionAudio.Play();
        explosionHappening = true;

        StartCoroutine(DestroySelf());
    }

    /// <summary>
    /// The waits add up. With delayAfterExplosion 0.5, a 2 s particle duration and despawnTime 5,
    /// the pre-explosion object is hidden at 0.5 s, the impulses stop at 2 s, and the object is
    /// reparented and reset at 5 s.
    /// </summary>
    IEnumerator DestroySelf()
    {
        yield return new WaitForSeconds(delayAfterExplosion);
        goBeforeExplosion.transform.position = unusedPosition;

        yield return new WaitForSeconds(explosionForceTime - delayAfterExplosion);
        explosionHappening = false;

        yield return new WaitForSeconds(despawnTime - explosionForceTime);
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(ArmyExplosionsContainer.transform, transform);
        goBeforeExplosion.transform.localPosition = Vector3.zero;
    }

    void OnTriggerEnter(Collider other)
    {
        // Only colliders on the P_UserVehicle layer set it off, and Exploded keeps it from firing
        // a second time.
        if (!Exploded && other.gameObject.layer == LayerMask.NameToLayer("P_UserVehicle"))
        {
            Explosion();
            Exploded = true;
        }
    }
}

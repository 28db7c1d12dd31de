/*
 * Moves a crossing entity forward at a speed given in km/h and keeps it on the ground with
 * downward raycasts every 0.1 s that set its height and tilt. Active takes it out of a pool: after
 * half a second it restarts the ground-following loop and schedules a return to the pool after
 * Autodestroy_time. When the user vehicle hits it, it stops, is handed to physics, and its return
 * is brought forward. Disabling it makes the rigidbody kinematic again and parks it at the
 * configured unused-assets position.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using System.Collections;
using UnityEngine;
using Zenject;

public class CrossingEntityMovement : MonoBehaviour, IInitializable
{
    public bool autoDestroy = true;
    public bool AutoDestroy
    {
        get { return autoDestroy; }
        set { autoDestroy = value; }
    }
    public Animator Animator { get; private set; }

    public float kmhSpeed = 0f;
    public TCrossingEntityType Type;

    [SerializeField, Range(0, 360)] private float _angleTolerance = 40f;

    private bool _stop = false;

    private const float COLLISION_DESTROY_TIME = 3f;

    [Inject] private ISimulatorModes _simMode;
    [Inject] private IGameObjectCreationService _gameObjectCreationService;
    [Inject] private IConfiguration _configuration;

    private GameObject entitiesPool;

    /// <summary>
    /// Static, so changing Autodestroy_time affects every later DestroyByTime call on every entity.
    /// </summary>
    private static float autodestroy_time = 15f;
    public static float Autodestroy_time { get => autodestroy_time; set => autodestroy_time = value; }

    public bool Stop
    {
        get
        {
            return _stop;
        }
        set
        {
            _stop = value;
        }
    }

    public void StopAnimation()
    {
        if (Animator != null)
        {
            Animator.StopPlayback();
        }
    }

    protected void Awake()
    {
        Animator = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Outside simulation mode the component disables itself, which also stops Update from moving
    /// it.
    /// </summary>
    public void Initialize()
    {
        if(IsProductWithTraffic())
            StartCoroutine(UpdateYPosition());
        else
            enabled = false;
    }

    public void Active(GameObject parent) {
        entitiesPool = parent;
        // Called by name after 0.5 s. Calling Active twice within that time schedules
        // InitCoroutine twice.
        Invoke("InitCoroutine", 0.5f);
    }

    public void InitCoroutine() {
        // Stops any loop started by Initialize or by an earlier activation, so only one
        // ground-following loop runs.
        StopAllCoroutines();
        StartCoroutine(UpdateYPosition());
        DestroyByTime();
    }

    public void DestroyByTime() {
        autoDestroy = true;
        // Cancelling first means at most one return to the pool is pending.
        CancelInvoke("DestroyEntity");
        Invoke("DestroyEntity", autodestroy_time);
    }

    private bool IsProductWithTraffic()
    {
        return _simMode.IsSimulationMode();
    }

    protected virtual void Update()
    {
        if (!_stop)
        {
            // Converts km/h to m/s: 36 km/h gives 10 m/s, which at 60 fps moves the entity about
            // 0.17 m per frame.
            float speed = kmhSpeed / 3.6f;
            speed *= GetCorrectiveSpeedValue();
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
        }
    }

    
    IEnumerator UpdateYPosition()
    {
        // Rays start 5 m above the entity and are 20 m long, so they find ground up to 15 m below
        // it. The front and rear rays sit 0.7 m ahead of and behind it along its forward axis.
        float stepLayerUpdate = 0.1f;
        float raycastHeightModifier = 0.3f;
        float vehicleHeightOffsetSize = 5f;
        float raycastOffset = 20f;
        float frontBackVehicleOffset = 0.7f;

        // The rays only hit the P_Ground and P_GroundTerrain layers.
        var groundLayerMask = (1 << LayerMask.NameToLayer("P_Ground"));
        groundLayerMask = groundLayerMask | (1 << LayerMask.NameToLayer("P_GroundTerrain"));

        WaitForSeconds step = new WaitForSeconds(stepLayerUpdate);

        RaycastHit hitInfoCenter;
        RaycastHit hitInfoFront;
        RaycastHit hitInfoRear;

        bool raycastResultIsValid = false;

        // Repeats every 0.1 s while the component is enabled. OnDisable also stops it through
        // StopAllCoroutines.
        while (enabled)
        {
            if (Physics.Raycast(transform.position + Vector3.up * vehicleHeightOffsetSize,
                                                    Vector3.up * -1,
                                                    out hitInfoCenter,
                                                    raycastOffset,
                                                    groundLayerMask))
            {
                // Raycast central primitivo.
                raycastResultIsValid = true;

                // If either end ray misses, the centre hit alone stays accepted.
                if (Physics.Raycast(transform.position + Vector3.up * vehicleHeightOffsetSize + transform.forward * frontBackVehicleOffset,
                                                        Vector3.up * -1,
                                                        out hitInfoFront,
                                                        raycastOffset,
                                                        groundLayerMask)
                    && Physics.Raycast(transform.position + Vector3.up * vehicleHeightOffsetSize - transform.forward * frontBackVehicleOffset,
                                                        Vector3.up * -1,
                                                        out hitInfoRear,
                                                        raycastOffset,
                                                        groundLayerMask)
                    )
                {
                    // The centre hit is kept if either half of the ground differs by less than 0.3
                    // m, or if both halves slope the same way. Rear 1.0, centre 0.5 and front 0.0
                    // give 0.5 and 0.5, the same sign, so it is valid. Rear 0.0, centre 0.5 and
                    // front 0.0 give -0.5 and 0.5, and that bump is rejected.
                    float normalHeightDiff = hitInfoRear.point.y - hitInfoCenter.point.y;
                    float lookAtHeightDiff = hitInfoCenter.point.y - hitInfoFront.point.y;

                    // Condiciones para aceptar el raycast.
                    raycastResultIsValid = (Mathf.Abs(normalHeightDiff) < raycastHeightModifier) || (Mathf.Abs(lookAtHeightDiff) < raycastHeightModifier) || (lookAtHeightDiff * normalHeightDiff > 0);
                }

                if (raycastResultIsValid)
                {
                    // Mira la normal de la carretera. "Siempre" es la que mejor encaja.
                    if (Vector3.Angle(transform.up, hitInfoCenter.normal) <= _angleTolerance) //Angle for car tilt.
                    {
                        // Turns the entity's up axis onto the ground normal while keeping its
                        // heading. When the slope exceeds _angleTolerance, it levels the entity to
                        // world up instead.
                        transform.rotation = Quaternion.FromToRotation(transform.up, hitInfoCenter.normal) * transform.rotation;
                    }
                    else
                    {
                        transform.rotation = Quaternion.FromToRotation(transform.up, Vector3.up) * transform.rotation;
                    }

                    // Places the entity 2 cm above the centre hit point.
                    transform.position = new Vector3(transform.position.x, hitInfoCenter.point.y + 0.02f, transform.position.z);
                }
            }

            yield return step;
        }
    }

    /// <summary>
    /// Returns the entity to the pool object given to Active instead of destroying it, so Active
    /// must have run first.
    /// </summary>
    public void DestroyEntity() {
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(entitiesPool.transform,transform);
    }

    protected virtual float GetCorrectiveSpeedValue()
    {
        return 1f;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Once _stop is set, later contacts are ignored.
        if (!_stop && collision.collider.gameObject.layer == LayerMask.NameToLayer("P_UserVehicle"))
        {
            _stop = true;
            // Making the body non-kinematic with gravity lets it fall and react to the impact
            // instead of being translated.
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().useGravity = true;
            StopAnimation();
            StopAllCoroutines();

            // Only when autoDestroy is set is the return to the pool brought forward to 3 s,
            // replacing the longer timer.
            if (autoDestroy) {
                CancelInvoke("DestroyEntity");
                Invoke("DestroyEntity", COLLISION_DESTROY_TIME);
            }

        }
    }

    public void OnDisable()
    {
        _stop = false;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().useGravity = false;

        // When nothing was injected, the position is left as it is.
        if (_configuration != null)
            transform.position = _configuration.GetSetting<TellaDor.Services.SceneryService.BasicScenerySetting>().unusedAssetsPosition;

        CancelInvoke("DestroyEntity");
        StopAllCoroutines();
    }

    public void OnDestroy()
    {
        StopAllCoroutines();
    }
}

/*
 * Drives the main vehicle's wiper animator from three wiper buttons and the ignition key.
 * Initialize subscribes to press and release of each button, builds the status-to-speed map and
 * waits for the vehicle service. OnReady then finds the wiper descriptor, attaches the dummies and
 * subscribes to spawn and ignition events. Each input, ignition or completed-spawn event funnels
 * into CheckInputAndChangeWiperStatus, which picks a status, looks up its speed, and plays or
 * stops the animator while raising OnPlayWiper or OnStopWiper. Dispose removes the subscriptions.
 */
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Zenject;

public class VehicleWiperManager : MonoBehaviour, IVehicleWiperManager, IInitializable, System.IDisposable
{
    /// <summary>
    /// Input action ids passed to the input service for the slow, mid and fast buttons.
    /// </summary>
    private const int WiperSlowActionId = 34;
    private const int WiperMidActionId = 35;
    private const int WiperFastActionId = 36;
    private const string AnimationBoolName = "Animate";

    public float slowVelocity = 0.5f;
    public float midVelocity = 1f;
    public float fastVelocity = 1.5f;
    /// <summary>
    /// Last status from 0 to 3, as set by CheckInputAndChangeWiperStatus after the ignition
    /// override.
    /// </summary>
    private int wiperStatus = 0;

    [Inject] private IInputService inputService;
    [Inject] private IVehicleService vehicleService;
    [Inject] private IDataBusService dataBusService;

    private Animator animator;
    private WiperDescriptor _descriptor;

    public event System.Action<Animator> OnPlayWiper;
    public event System.Action OnStopWiper;


    /// <summary>
    /// Maps status 0 to 3 to an animator speed. InitDictionary fills it once with the velocity
    /// fields' values at that time, so later changes to those fields are not seen.
    /// </summary>
    private Dictionary<int, float> wiperStatusToVelocity = new Dictionary<int, float>();
    private bool initialized = false;
    /// <summary>
    /// Latest ignition value from the data bus; any negative value forces status 0.
    /// </summary>
    private int _keyState = IgnitionStateType.Off;

    public void Initialize()
    {
        initialized = false;
        SubscribeToInput();
        // Dictionary.Add throws on a duplicate key, so Initialize must run only once per instance.
        InitDictionary();
        if (vehicleService.IsServiceReady)
            OnReady(null);
        else vehicleService.OnServiceReady += OnReady;
    }


    private void SubscribeToInput()
    {
        inputService.SubscribeButtonReleased(OnWiperInputChanged, WiperSlowActionId);
        inputService.SubscribeButtonReleased(OnWiperInputChanged, WiperMidActionId);
        inputService.SubscribeButtonReleased(OnWiperInputChanged, WiperFastActionId);
        inputService.SubscribeButtonPressed(OnWiperInputChanged, WiperSlowActionId);
        inputService.SubscribeButtonPressed(OnWiperInputChanged, WiperMidActionId);
        inputService.SubscribeButtonPressed(OnWiperInputChanged, WiperFastActionId);
    }

    private void OnReady(IService service)
    {
        // Skips a second run after the ready event, and an event raised while the service is still
        // not ready.
        if (initialized || !vehicleService.IsServiceReady) return;
        _descriptor = vehicleService.MainVehicle.GetComponentInVehicle<WiperDescriptor>();


        // Without a descriptor there are no wipers, so input is dropped and the object is still
        // marked initialized, which makes later ready events return early.
        if (_descriptor == null)
        {
            UnSubscribeInput();
            initialized = true;
        }
        else
        {
            var wipers = _descriptor.wipers;
            foreach (var wiper in wipers)
            {
                if (ObjectUtil.IsNull(wiper.wiperDummy))
                {
                    Debug.LogWarning("Falta el wiperDummy!!!!! correspondiente a " + wiper.wiper.name);
                }
                else
                {
                    // The dummy is placed at the descriptor's origin and then moved under the
                    // wiper. SetParent keeps world pose by default, so the dummy stays at that
                    // spot while following the wiper from then on.
                    var go = Object.Instantiate(wiper.wiperDummy, _descriptor.transform);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.SetParent(wiper.wiper.transform);
                }
            }

            animator = _descriptor.WiperAnimator;
            
            // Puts the animator in idle before the first status check decides whether to play.
            if(animator)
                animator.SetBool(AnimationBoolName,false);
            else
            {
                Debug.LogWarning("Animator is null in " + vehicleService.MainVehicle.Id);
            }

            CheckInputAndChangeWiperStatus();
            vehicleService.OnCompletedSpawn += OnCompletedSpawn;
            // A new spawn only returns the animator to idle, without raising OnStopWiper; the
            // completed spawn then re-reads the buttons.
            vehicleService.OnStartSpawn += GoToIdleAnimation;

            if (ObjectUtil.IsNotNull(dataBusService))
            {
                dataBusService.SubscribeOnChangeValue(DataBusKey.IgnitionKey, OnIgnitionKey);
            }

            initialized = true;
        }
    }
    
    private void OnIgnitionKey(DataBusObject dataBusObject)
    {
        _keyState = (int) dataBusObject.Value;
        CheckInputAndChangeWiperStatus();
    }
    private void OnCompletedSpawn()
    {
        CheckInputAndChangeWiperStatus();
    }

    private void InitDictionary()
    {
        wiperStatusToVelocity.Add(0, 0);
        wiperStatusToVelocity.Add(1, slowVelocity);
        wiperStatusToVelocity.Add(2, midVelocity);
        wiperStatusToVelocity.Add(3, fastVelocity);
    }

    private void OnWiperInputChanged(InputEventData inputEventData)
    {
        CheckInputAndChangeWiperStatus();
    }

    /// <summary>
    /// Example: mid and slow both held gives status 2 and speed midVelocity, 1 by default; with a
    /// negative key state the status becomes 0 and the animator stops.
    /// </summary>
    private void CheckInputAndChangeWiperStatus()
    {
        wiperStatus = GetWiperStatusByInput();
        
        if (_keyState < 0)
        {
            wiperStatus = 0;
        }
        float velocity = wiperStatusToVelocity[wiperStatus];
        AnimateWiperWithVelocity(velocity);
    }

    private int GetWiperStatusByInput()
    {
        // When several buttons are held, fast wins over mid and mid wins over slow.
        if (inputService.GetButton(WiperFastActionId)) return 3;
        else if (inputService.GetButton(WiperMidActionId)) return 2;
        else if (inputService.GetButton(WiperSlowActionId)) return 1;
        else
            return 0;
    }

    private void AnimateWiperWithVelocity(float velocity)
    {
        // A speed of zero, including a velocity field set to zero, stops the wipers instead of
        // playing them.
        if (velocity > 0)
        {
            PlayAnimation(velocity);
        }
        else
        {
            StopAnimation();
        }
    }

    public int GetWiperStatus()
    {
        return wiperStatus;
    }

    public void Dispose()
    {
        UnSubscribeInput();
        if (ObjectUtil.IsNotNull(dataBusService))
        {
            dataBusService.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, OnIgnitionKey);
        }
        wiperStatusToVelocity.Clear();
        // The map is gone after this, so no status check may run once the object is disposed.
        wiperStatusToVelocity = null;
    }

    private void UnSubscribeInput()
    {
        inputService.UnsubscribeButtonReleased(OnWiperInputChanged, WiperSlowActionId);
        inputService.UnsubscribeButtonReleased(OnWiperInputChanged, WiperMidActionId);
        inputService.UnsubscribeButtonReleased(OnWiperInputChanged, WiperFastActionId);

        inputService.UnsubscribeButtonPressed(OnWiperInputChanged, WiperSlowActionId);
        inputService.UnsubscribeButtonPressed(OnWiperInputChanged, WiperMidActionId);
        inputService.UnsubscribeButtonPressed(OnWiperInputChanged, WiperFastActionId);
        if (ObjectUtil.IsNotNull(vehicleService))
        {
            vehicleService.OnCompletedSpawn -= OnCompletedSpawn;
            vehicleService.OnStartSpawn -= GoToIdleAnimation;
        }
    }

    public Animator GetMainAnimator()
    {
        return animator;
    }

    private void PlayAnimation(float velocity)
    {
        if (!animator) return;
        animator.SetBool(AnimationBoolName, true);
        // Animator speed scales playback, so each status sets the sweep rate directly.
        animator.speed = velocity;
        if(animator)
           OnPlayWiper?.Invoke(animator);
    }

    private void StopAnimation()
    {
        GoToIdleAnimation();
        if (ObjectUtil.IsNotNull(OnStopWiper))
        {
            OnStopWiper.Invoke();
        }
    }

    private void GoToIdleAnimation()
    {
        if(animator)
          animator.SetBool(AnimationBoolName, false);
    }
}

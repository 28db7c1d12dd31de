/*
 * Plays the wiper animation on every Animator of the main vehicle and mirrors the first animator's
 * state into material properties on the vehicle's main skinned mesh. Button, ignition and spawn
 * events pick a status from 0 to 3 and its speed, set the animators and set play. Update reads the
 * first animator's Wipers layer each frame and starts the UpdateWipers coroutine while play is
 * set. That loop turns normalized time into a wiper position and two intensities, holds still
 * during the pause state, and SetStop fades all three to zero once the animator returns to Idle.
 * OnReady must run before any of this, since it creates the property block the coroutines write
 * through.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using Zenject;

public class VehicleWiperManagerAnimation : MonoBehaviour, IVehicleWiperManager, IInitializable, System.IDisposable
{
    private const int WiperSlowActionId = 34;
    private const int WiperMidActionId = 35;
    private const int WiperFastActionId = 36;
    private const string AnimationBoolName = "Animate";
    private readonly string logTag = "VehicleWiperManagerAnimation";
    
    public float slowVelocity = 0.5f;
    public float midVelocity = 1f;
    public float fastVelocity = 1.5f;
    private int wiperStatus = 0;

    [Inject] private IInputService inputService;
    [Inject] private IVehicleService vehicleService;
    [Inject] private IDataBusService dataBusService;

    /// <summary>
    /// All animators in the vehicle; the first one drives the shader values and is the one
    /// GetMainAnimator returns.
    /// </summary>
    private Animator[] animators;
    private VehicleMeshDescriptor _vehicleMeshDescriptor;

    public event System.Action<Animator> OnPlayWiper;
    public event System.Action OnStopWiper;


    private Dictionary<int, float> wiperStatusToVelocity = new Dictionary<int, float>();
    private bool initialized = false;
    private int _keyState = IgnitionStateType.Off;

    public void Initialize()
    {
        initialized = false;
        InitDictionary();
        SubscribeToInput();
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
        if (initialized || !vehicleService.IsServiceReady) return;
        // The mesh descriptor supplies the skinned mesh that SetProperties writes to.
        _vehicleMeshDescriptor = vehicleService.MainVehicle.GetComponentInVehicle<VehicleMeshDescriptor>();
        animators = vehicleService.MainVehicle.GetComponentsInVehicle<Animator>();
        
        // Every animator starts idle, so none runs before the first status check.
        if(ObjectUtil.IsNotNull(animators))
            foreach (Animator animator in animators)
                animator.SetBool(AnimationBoolName, false);
        else
        {
            Debug.LogWarning(string.Format("{0} Animator is null in {1}", logTag, vehicleService.MainVehicle.Id));
        }

        CheckInputAndChangeWiperStatus();
        vehicleService.OnCompletedSpawn += OnCompletedSpawn;
        vehicleService.OnStartSpawn += GoToIdleAnimation;

        if (ObjectUtil.IsNotNull(dataBusService))
        {
            dataBusService.SubscribeOnChangeValue(DataBusKey.IgnitionKey, OnIgnitionKey);
        }

        WindshieldManager.GetGlassMaterial(_vehicleMeshDescriptor.mainSkinnedMesh);
        // SetProperties depends on this block, and Update only starts the coroutines once
        // animators exist, which is also set up in this method.
        _block = new MaterialPropertyBlock();
        initialized = true;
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
        if (inputService.GetButton(WiperFastActionId)) return 3;
        else if (inputService.GetButton(WiperMidActionId)) return 2;
        else if (inputService.GetButton(WiperSlowActionId)) return 1;
        else
            return 0;
    }

    private void AnimateWiperWithVelocity(float velocity)
    {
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
        wiperStatusToVelocity = null;
        StopAllCoroutines();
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
        // Returns the first animator, or null when none were found.
        if (ObjectUtil.IsNotNull(animators) && animators.Length > 0)
            return animators[0];
        else return null;
    }

    private void PlayAnimation(float velocity)
    {
        if (ObjectUtil.IsNotNull(animators))
        {
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].SetBool(AnimationBoolName, true);
                animators[i].speed = velocity;
            }
        }

        // Setting play lets Update start the shader loop. Clearing it does not end a running loop;
        // the loop ends only when the animator reaches Idle.
        play = true;
        if(ObjectUtil.IsNotNull(animators) && animators.Length > 0)
            OnPlayWiper?.Invoke(animators[0]);
    }

    private void StopAnimation()
    {
        GoToIdleAnimation();
        play = false;
        OnStopWiper?.Invoke();
    }

    private void GoToIdleAnimation()
    {
        if(ObjectUtil.IsNotNull(animators))
            for (int i = 0; i < animators.Length; i++) 
                animators[i].SetBool(AnimationBoolName, false);
    }
    
    #region TrueAnimationCode
    
    public enum WiperState
    {
        STOP,
        FORWARD,
        REVERSE
    }

    /// <summary>
    /// State shared between Update and the coroutines; _time holds the first animator's normalized
    /// time on the Wipers layer.
    /// </summary>
    public bool play;
    public float _speed = 1;
    public WiperState _wiperState;
    public float _time;
    public float timeSleep = 1;
    /// <summary>
    /// Length in seconds of the fade to zero after the wiper stops.
    /// </summary>
    public float timeSleepStop = 1;
    /// <summary>
    /// Intensity range for the trailing side; with 1 and 0.95 the dimmed side loses at most 5
    /// percent.
    /// </summary>
    public float _wiperMaxIntensity = 1;
    public float _wiperMinIntensity = 0.95f;
    private float _wiperIntensityForward = 1;
    private float _wiperIntensityReverse = 1;

    private MaterialPropertyBlock _block;
    /// <summary>
    /// True while stopped or stopping. It keeps SetStop from starting the fade twice and is cleared
    /// as soon as the wiper moves.
    /// </summary>
    private bool _stopSleep = true;
    private bool _idle;
    private float _wiperPosition;
    private bool _update;
    private bool _isSleep;
    private bool _isInsideSleep;
    /// <summary>
    /// Set at the start of each loop and cleared on the first reverse half, so the first forward
    /// sweep leaves the reverse intensity alone.
    /// </summary>
    private bool _isFirstTime;

    
    private void Update() {
        if (animators == null || animators.Length == 0)
            return;

        if (ObjectUtil.IsNull(animators[0]))
            return;
        
        // The Idle and WipersPause state names below are checked on this layer of the first
        // animator.
        AnimatorStateInfo stateInfo =  animators[0].GetCurrentAnimatorStateInfo(animators[0].GetLayerIndex("Wipers"));

        _idle = stateInfo.IsName("Idle");
        // The STOP check starts the fade once per return to Idle; the enum default is STOP, so
        // being idle at startup does not fade.
        if (_idle && _wiperState != WiperState.STOP)
        {
            _wiperState = WiperState.STOP;
            SetStop();
        }

        _time = stateInfo.normalizedTime;
        _isSleep = stateInfo.IsName("WipersPause");
        
        if (!play)
            return;
        // _update stays true while a loop runs, so only one UpdateWipers runs at a time.
        if (!_update)
        {
            StartCoroutine("UpdateWipers");
        }
    }

    private IEnumerator UpdateWipers()
    {
        _isFirstTime = true;
        _update = true;
        while (_update)
        {
            // During the pause state the position eases back toward 0 in Sleep, started once per
            // pause, and this loop waits until the pause ends.
            if (_isSleep)
            {
                if (!_isInsideSleep)
                {
                    _isInsideSleep = true;
                    StartCoroutine("Sleep", _wiperPosition);
                }

                while (_isSleep)
                    yield return new WaitForFixedUpdate();
            }

            // Clearing this ends Sleep on its next step, so it stops writing the position.
            _isInsideSleep = false;
            SetWiperState(_time);
            SetIntensity();
            SetProperties("_WiperPosition", _wiperPosition);

            yield return new WaitForFixedUpdate();
        }
    }

    private void SetWiperState(float normalizedTime)
    {
        if (!_idle)
        {
            _stopSleep = false;
            // The first half of the clip is the forward sweep: normalized time 0.3 gives position
            // 0.6. The second half reverses: 0.8 gives 1 - 0.3 / 0.5 = 0.4.
            if (normalizedTime >= 0 && normalizedTime <= 0.5f)
            {
                _wiperState = WiperState.FORWARD;
                SetForward(_time);
            }
            else if (normalizedTime > 0.5f)
            {
                _wiperState = WiperState.REVERSE;
                SetReverse(_time);
                if(_isFirstTime)
                    _isFirstTime = false;
            }
        }
    }

    private void SetStop()
    {
        // Runs once per stop. Setting _update false lets UpdateWipers exit after its current step,
        // so it no longer overwrites the fade.
        if (_stopSleep) return;
        _stopSleep = true;
        _update = false;
        StartCoroutine("SetStopSleep");
    }

    private IEnumerator SetStopSleep()
    {
        bool stopFinish = false;
        while (!stopFinish)
        {
            // SleepStop loops forever, so it is stopped by name after timeSleepStop seconds.
            StartCoroutine("SleepStop", _wiperPosition);
            yield return new WaitForSeconds(timeSleepStop);
            StopCoroutine("SleepStop");
            stopFinish = true;
        }
    }

    private IEnumerator SleepStop(float wiperPositionStartedLerping)
    {
        float timeStartedLerping = Time.time;
            while (true)
            {
                float timeSinceStarted = Time.time - timeStartedLerping;
                // Mathf.Lerp clamps its factor, so values rest at 0 once the fade time has passed.
                // Example: with timeSleepStop 1, after 0.25 seconds a position of 0.8 has dropped
                // to 0.6.
                float percentageComplete = timeSinceStarted / timeSleepStop;

                _wiperPosition = Mathf.Lerp(wiperPositionStartedLerping, 0, percentageComplete);
                SetProperties("_WiperPosition", _wiperPosition);

                float wiperIntensityForward =
                    Mathf.Lerp(_wiperIntensityForward, 0, percentageComplete);
                SetProperties("_WiperIntensityForward", wiperIntensityForward);
                float wiperIntensityReverse =
                    Mathf.Lerp(_wiperIntensityReverse, 0, percentageComplete);
                SetProperties("_WiperIntensityReverse", wiperIntensityReverse);
                
                yield return new WaitForFixedUpdate();
            }
    }

    private void SetForward(float normalizedTime)
    {
        _wiperPosition = normalizedTime / 0.5f;
    }

    private void SetReverse(float normalizedTime)
    {
        normalizedTime -= 0.5f;
        _wiperPosition = 1f - normalizedTime / 0.5f;
    }

    private void SetIntensity()
    {
        switch (_wiperState)
        {
            case WiperState.FORWARD:
                _wiperIntensityForward = _wiperMaxIntensity;
                SetProperties("_WiperIntensityForward", _wiperIntensityForward);
                // The reverse side dims as the forward sweep advances: with the defaults, position
                // 0.6 gives 1 + (0.95 - 1) * 0.6 = 0.97.
                if (!_isFirstTime)
                {
                    _wiperIntensityReverse =
                        Mathf.Lerp(_wiperMaxIntensity, _wiperMinIntensity, _wiperPosition);
                    SetProperties("_WiperIntensityReverse", _wiperIntensityReverse);
                }

                break;
            case WiperState.REVERSE:
                _wiperIntensityReverse = _wiperMaxIntensity;
                SetProperties("_WiperIntensityReverse", _wiperIntensityReverse);
                // Position falls from 1 to 0 in reverse, so the forward side dims from max to min:
                // position 0.4 gives 0.95 + 0.05 * 0.4 = 0.97.
                _wiperIntensityForward =
                    Mathf.Lerp(_wiperMinIntensity, _wiperMaxIntensity, _wiperPosition);
                SetProperties("_WiperIntensityForward", _wiperIntensityForward);
                break;
            case WiperState.STOP:
                break;
        }
    }

    private IEnumerator Sleep(float wiperPositionStartedLerping)
    {
        while (_isInsideSleep)
        {
            // The factor is the pause state's normalized time, so the position reaches 0 when the
            // pause clip has played once.
            _wiperPosition = Mathf.Lerp(wiperPositionStartedLerping, 0, _time);
            SetProperties("_WiperPosition", _wiperPosition);
            yield return new WaitForFixedUpdate();
        }
    }

    private void SetProperties(string propertyName, float value) {
        // Reading the block first keeps the other wiper properties already set on the mesh.
        _vehicleMeshDescriptor.mainSkinnedMesh.GetPropertyBlock(_block);
        _block.SetFloat(propertyName, value);
        _vehicleMeshDescriptor.mainSkinnedMesh.SetPropertyBlock(_block);
    }

    #endregion
}

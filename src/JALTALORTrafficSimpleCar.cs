/*
 * Adds lighting, blinkers and a deferred start-up to a TSSimpleCar traffic vehicle. Zenject first
 * injects the environment and coroutine services and then calls the post-inject method, which
 * creates the shared MaterialPropertyBlock, subscribes to environment changes and starts the
 * brake-light polling coroutine. The base Update, FixedUpdate and OnEnable logic does nothing
 * until Initialize is called explicitly. Initialize gathers components, hooks the AI turn and
 * speed events and the navigator's ceiling event, sets centers of mass and applies the current
 * environment. Lights are shown by toggling GameObjects and by writing 0 or 8 into shader float
 * properties on the chassis renderer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Perception;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;

public class JALTALORTrafficSimpleCar : TSSimpleCar
{
    /// <summary>
    /// One light group: a shader float property written on the chassis renderer, plus Light
    /// components and GameObjects. In EnableDipLights the On list, the Light components' objects
    /// and LightGameObject follow the enabled state, and the Off list gets the opposite. Brake and
    /// blinker code shown here uses only ShaderPropertyName.
    /// </summary>
    [Serializable]
    public class TrafficAILightsInfo
    {
        [SerializeField] private string _shaderPropertyName;
        [SerializeField] private List<Light> _lightsComponents = new List<Light>();
        [SerializeField] private List<GameObject> _lightGameObject = new List<GameObject>();
        [SerializeField] private List<GameObject> _lightGameObjectsOn = new List<GameObject>();
        [SerializeField] private List<GameObject> _lightGameObjectsOff = new List<GameObject>();

        public List<Light> LightsComponents
        {
            get { return _lightsComponents; }
            set { _lightsComponents = value; }
        }

        public List<GameObject> LightGameObject
        {
            get { return _lightGameObject; }
            set { _lightGameObject = value; }
        }

        public List<GameObject> LightGameObjectsOn
        {
            get { return _lightGameObjectsOn; }
            set { _lightGameObjectsOn = value; }
        }

        public List<GameObject> LightGameObjectsOff
        {
            get { return _lightGameObjectsOff; }
            set { _lightGameObjectsOff = value; }
        }

        public string ShaderPropertyName
        {
            get { return _shaderPropertyName; }
            set { _shaderPropertyName = value; }
        }
    }

    [SerializeField]
    private TrafficAILightsInfo _beamLights = new TrafficAILightsInfo();

    public TrafficAILightsInfo BeamLights
    {
        get { return _beamLights; }
        set { _beamLights = value; }
    }

    [SerializeField]
    private TrafficAILightsInfo _dipLights = new TrafficAILightsInfo();

    public TrafficAILightsInfo DipLights
    {
        get { return _dipLights; }
        set { _dipLights = value; }
    }

    [SerializeField]
    private TrafficAILightsInfo _brakeLights = new TrafficAILightsInfo();

    public TrafficAILightsInfo BrakeLights
    {
        get { return _brakeLights; }
        set { _brakeLights = value; }
    }

    [SerializeField]
    private TrafficAILightsInfo _antifogLights = new TrafficAILightsInfo();

    public TrafficAILightsInfo AntifogLights
    {
        get { return _antifogLights; }
        set { _antifogLights = value; }
    }

    [SerializeField]
    private TrafficAILightsInfo _leftBlinkerLights = new TrafficAILightsInfo();

    public TrafficAILightsInfo LeftBlinkerLights
    {
        get { return _leftBlinkerLights; }
        set { _leftBlinkerLights = value; }
    }

    [SerializeField]
    private TrafficAILightsInfo _rightBlinkerLights = new TrafficAILightsInfo();

    public TrafficAILightsInfo RightBlinkerLights
    {
        get { return _rightBlinkerLights; }
        set { _rightBlinkerLights = value; }
    }

    [SerializeField]
    private JALTALORTrafficVehicleGraphicsDescriptor _graphicsDescriptor;

    [SerializeField]
    private JALTALORTrafficVehiclePhysicsDescriptor _physicsDescriptor;

    public JALTALORTrafficVehicleGraphicsDescriptor GraphicsDescriptor
    {
        get { return _graphicsDescriptor; }
        set { _graphicsDescriptor = value; }
    }

    public JALTALORTrafficVehiclePhysicsDescriptor PhysicsDescriptor
    {
        get { return _physicsDescriptor; }
        set { _physicsDescriptor = value; }
    }

    /// <summary>
    /// Filled by Zenject before the [Inject] method InitializePostInject runs. That method uses it
    /// without a null check.
    /// </summary>
    [Inject]
    private IEnvironmentService _environmentService;

    [Inject]
    private ICoroutineService _coroutineService;

    [SerializeField]
    private bool _initializeOnStart = false;

    public bool InitializeOnStart
    {
        get { return _initializeOnStart; }
        set { _initializeOnStart = value; }
    }

    public float OffsetVehicleToBack { get; set; }

    /// <summary>
    /// Set only at the end of Initialize. Until then Update, FixedUpdate and OnEnable skip the base
    /// behaviour.
    /// </summary>
    private bool _initialized = false;

    /// <summary>
    /// Shared by the brake coroutine, the blinkers, the dip lights and the reset. Each writer first
    /// reads the renderer's current block, so properties set by the other routines are kept when it
    /// writes its own.
    /// </summary>
    private MaterialPropertyBlock _block;
    /// <summary>
    /// Daytime weather values that still turn dip lights on. OnEnvConfiguration checks them after
    /// the daytime and fog checks.
    /// </summary>
    private List<EnvironmentParams.TWeather> _modifiersWithLights = new List<EnvironmentParams.TWeather>() { EnvironmentParams.TWeather.HAIL, EnvironmentParams.TWeather.RAINY, EnvironmentParams.TWeather.SNOW };
    /// <summary>
    /// Dip lights are on when either this flag (under a ceiling, set by the navigator event) or
    /// _mustEnabledLights (required by the environment) is true.
    /// </summary>
    private bool _isCeiling = false;
    private bool _mustEnabledLights = false;


    /// <summary>
    /// Last value passed to BrakeLight. Co_BrakeLight reads it every 0.1 s.
    /// </summary>
    private float acceleration = 0f;
    private LayerMask _layerMask;


    /// <summary>
    /// Left empty and not calling base, so no setup happens at Awake or Start; setup runs in
    /// Initialize instead.
    /// </summary>
    public override void Awake() { }

    public override void Start() { }

    protected override void Update() {
        if (!_initialized) return;
        base.Update();
    }

    protected override void FixedUpdate() {
        if (!_initialized) return;
        base.FixedUpdate();
    }

    /// <summary>
    /// Unsubscribes, then stops coroutines both on this MonoBehaviour and in the coroutine service.
    /// Doing this before the light groups are nulled keeps Co_BrakeLight and ActiveBlinker from
    /// reading _brakeLights or the blinker groups after they are gone.
    /// </summary>
    public void OnDestroy() {

        if (_environmentService != null) {
            _environmentService.OnEnvConfiguration -= OnEnvConfiguration;
        }

        StopAllCoroutines();
        _coroutineService.StopAllCoroutines(this);

        // Each of the six light groups has its four lists cleared, set to null, and then the group
        // itself is set to null.
        frontWheels = null;
        rearWheels = null;
        bodies = null;
        _beamLights.LightGameObject.Clear();
        _beamLights.LightGameObject = null;
        _beamLights.LightGameObjectsOff.Clear();
        _beamLights.LightGameObjectsOff = null;
        _beamLights.LightGameObjectsOn.Clear();
        _beamLights.LightGameObjectsOn = null;
        _beamLights.LightsComponents.Clear();
        _beamLights.LightsComponents = null;
        _beamLights = null;

        _dipLights.LightGameObject.Clear();
        _dipLights.LightGameObject = null;
        _dipLights.LightGameObjectsOff.Clear();
        _dipLights.LightGameObjectsOff = null;
        _dipLights.LightGameObjectsOn.Clear();
        _dipLights.LightGameObjectsOn = null;
        _dipLights.LightsComponents.Clear();
        _dipLights.LightsComponents = null;
        _dipLights = null;

        _brakeLights.LightGameObject.Clear();
        _brakeLights.LightGameObject = null;
        _brakeLights.LightGameObjectsOff.Clear();
        _brakeLights.LightGameObjectsOff = null;
        _brakeLights.LightGameObjectsOn.Clear();
        _brakeLights.LightGameObjectsOn = null;
        _brakeLights.LightsComponents.Clear();
        _brakeLights.LightsComponents = null;
        _brakeLights = null;


        _antifogLights.LightGameObject.Clear();
        _antifogLights.LightGameObject = null;
        _antifogLights.LightGameObjectsOff.Clear();
        _antifogLights.LightGameObjectsOff = null;
        _antifogLights.LightGameObjectsOn.Clear();
        _antifogLights.LightGameObjectsOn = null;
        _antifogLights.LightsComponents.Clear();
        _antifogLights.LightsComponents = null;
        _antifogLights = null;


        _leftBlinkerLights.LightGameObject.Clear();
        _leftBlinkerLights.LightGameObject = null;
        _leftBlinkerLights.LightGameObjectsOff.Clear();
        _leftBlinkerLights.LightGameObjectsOff = null;
        _leftBlinkerLights.LightGameObjectsOn.Clear();
        _leftBlinkerLights.LightGameObjectsOn = null;
        _leftBlinkerLights.LightsComponents.Clear();
        _leftBlinkerLights.LightsComponents = null;
        _leftBlinkerLights = null;


        _rightBlinkerLights.LightGameObject.Clear();
        _rightBlinkerLights.LightGameObject = null;
        _rightBlinkerLights.LightGameObjectsOff.Clear();
        _rightBlinkerLights.LightGameObjectsOff = null;
        _rightBlinkerLights.LightGameObjectsOn.Clear();
        _rightBlinkerLights.LightGameObjectsOn = null;
        _rightBlinkerLights.LightsComponents.Clear();
        _rightBlinkerLights.LightsComponents = null;
        _rightBlinkerLights = null;

        if (_trafficNavigator != null) _trafficNavigator.UnderCeiling -= PerceptionOnOnCeilingChanged;
    }

    /// <summary>
    /// Only detaches the environment handler. The ceiling event can still switch the dip lights
    /// afterwards.
    /// </summary>
    public void NoEnviromentEvent() {
        if (_environmentService != null) {
            _environmentService.OnEnvConfiguration -= OnEnvConfiguration;
        }
    }

    /// <summary>
    /// Only records the value. Co_BrakeLight decides whether the brake lights are on.
    /// </summary>
    public override void BrakeLight(float myAccel) {
        acceleration = myAccel;
    }

    /// <summary>
    /// Polls every 0.1 s and never exits on its own; it ends only when stopped in OnDestroy. Each
    /// tick writes the brake property as 8 or 0 on the chassis renderer.
    /// </summary>
    IEnumerator<float> Co_BrakeLight() {

        float time = 0;

        while (true) {

            yield return CoroutineUtils.WaitForSeconds(0.1f);

            // Low readings accumulate time, and any reading above 3 resets it. For example,
            // acceleration 2 on about eight ticks in a row reaches 0.8 s and the lights turn on; a
            // single reading of 5 sets time to 0, and the next write is 0.
            if (acceleration <= 3.0f) time += 0.1f;
            else time = 0;


            if (time >= 0.8f) {

                // _block is created in InitializePostInject, so this check skips rendering if that
                // has not run yet.
                if (_block != null) {
                    GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
                    _block.SetFloat(_brakeLights.ShaderPropertyName, 8);
                    GraphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
                }

            }
            else {

                if (_block != null) {
                    GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
                    _block.SetFloat(_brakeLights.ShaderPropertyName, 0);
                    GraphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
                }

            }
        }
    }

    private TrafficPerceptionController perception;
    JALTALORTrafficNavigator _trafficNavigator = null;

    /// <summary>
    /// Must be called explicitly. Until it finishes, the base update loops and OnEnable do nothing,
    /// although the brake coroutine is already running from InitializePostInject.
    /// </summary>
    public void Initialize() {

        // A mask with only the bit of the layer named P_Obstacle set.
        _layerMask = 1 << LayerMask.NameToLayer("P_Obstacle");

        myTransform = this.transform;
        body = this.GetComponent<Rigidbody>();

        bodies = this.GetComponentsInChildren<Rigidbody>();
        trafficAI = this.GetComponent<TSTrafficAI>();
        _trafficNavigator = this.GetComponent<JALTALORTrafficNavigator>();

        audioSource = this.GetComponent<AudioSource>();
        // With no AudioSource on this object, engine audio is turned off.
        if (audioSource == null) engineAudioEnabled = false;


        // These handlers drive the blinkers, the animator turning value and the speed updates.
        if (trafficAI != null) {

            trafficAI.OnUpdateAI += OnAIUpdate;
            trafficAI.UpdateCarSpeed += UpdateCarSpeed;
            trafficAI.OnTurnLeft += OnTurnLeft;
            trafficAI.OnTurnRight += OnTurnRight;

        }

        if (turnLeftLight != null) turnLeftLight.SetActive(false);
        if (turnRightLight != null) turnRightLight.SetActive(false);


        // Shader used for brake lights when none is assigned.
        if (brakeLightsShader == null) brakeLightsShader = Shader.Find("Car/LightsEmmissive");



        // In simple-physics mode the wheel transforms are cached and the wheel components are
        // disabled. Each body's center-of-mass height is set to -2, and the first body takes the x
        // and z of CoM when CoM is set.
        if (superSimplePhysics) {

            frontWheels = new Transform[FrontWheels.Length];
            rearWheels = new Transform[BackWheels.Length];

            for (int i = 0; i < FrontWheels.Length; i++) {

                frontWheels[i] = FrontWheels[i].transform;
                FrontWheels[i].enabled = false;

            }

            for (int i = 0; i < BackWheels.Length; i++) {

                rearWheels[i] = BackWheels[i].transform;
                BackWheels[i].enabled = false;

            }

            for (int i = 0; i < bodies.Length; i++) {

                if (CoM != null && i == 0)
                    bodies[i].centerOfMass = new Vector3(CoM.localPosition.x, -2f, CoM.localPosition.z);
                else
                    bodies[i].centerOfMass = new Vector3(bodies[i].centerOfMass.x, -2f, bodies[i].centerOfMass.z);

            }

        } else {

            // CoM's local position is scaled axis by axis by this object's localScale. For
            // example, (0.5, 1, 2) with scale (2, 2, 2) gives (1, 2, 4) for the first body and for
            // body.
            if (CoM != null) {

                for (int i = 0; i < bodies.Length; i++)
                    if (i == 0)
                        bodies[i].centerOfMass = new Vector3(CoM.localPosition.x * transform.localScale.x, CoM.localPosition.y * transform.localScale.y, CoM.localPosition.z * transform.localScale.z);

                body.centerOfMass = new Vector3(CoM.localPosition.x * transform.localScale.x, CoM.localPosition.y * transform.localScale.y, CoM.localPosition.z * transform.localScale.z);

            }

        }

        // Runs after either branch whenever CoM exists. It sets the first body to the scaled CoM
        // and every other body to (2, 2, 0), replacing values set above, including the -2 height
        // of simple mode.
        if (CoM != null) {

            for (int i = 0; i < bodies.Length; i++)
                if (i == 0)
                    bodies[i].centerOfMass = new Vector3(CoM.localPosition.x * transform.localScale.x, CoM.localPosition.y * transform.localScale.y, CoM.localPosition.z * transform.localScale.z);
                else
                    bodies[i].centerOfMass = new Vector3(2f, 2f, 0f);

        }


        // When the service is not ready yet, the OnEnvConfiguration event subscribed in
        // InitializePostInject applies the lighting later.
        if (ObjectUtil.IsNotNull(_environmentService) && _environmentService.IsServiceReady) OnEnvConfiguration(_environmentService.EnvironmentConfig);
        if (ObjectUtil.IsNotNull(_trafficNavigator)) {
            _trafficNavigator.UnderCeiling += PerceptionOnOnCeilingChanged;
        }

        // Set last so the update gates open only after all setup above is done.
        _initialized = true;
    }

    /// <summary>
    /// The environment flag is combined here, so leaving a ceiling does not switch off lights that
    /// the weather or the time of day requires.
    /// </summary>
    private void PerceptionOnOnCeilingChanged(bool value) {
        _isCeiling = value;
        EnableDipLights(_isCeiling || _mustEnabledLights);
    }

    /// <summary>
    /// While the shared blinking flag stays true, toggles the chosen blinker property between 0 and
    /// 8 every blinkingTiming seconds; with 0.5 it is on 0.5 s and off 0.5 s. A stop request is
    /// seen only at the next wake-up, up to blinkingTiming later, and the property is then written
    /// as 0.
    /// </summary>
    IEnumerator<float> ActiveBlinker(bool leftblinker, float blinkingTiming) {

        GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
        blinking = true;

        string shaderpropertyname = leftblinker ? _leftBlinkerLights.ShaderPropertyName : _rightBlinkerLights.ShaderPropertyName;

        while (blinking) {

            GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
            // A value of 8 becomes 0; any other value, including a property never set, becomes 8.
            _block.SetFloat(shaderpropertyname, Mathf.Approximately(_block.GetFloat(shaderpropertyname), 8.0f) ? 0.0f : 8.0f);
            if (GraphicsDescriptor.ChasisRenderer != null) {
                GraphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
            }
            
            yield return CoroutineUtils.WaitForSeconds(blinkingTiming);

        }

        GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
        _block.SetFloat(shaderpropertyname, 0.0f);

        if (GraphicsDescriptor.ChasisRenderer != null) {
            GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
            _block.SetFloat(shaderpropertyname, 0.0f);
            GraphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
        }
    }


    /// <summary>
    /// Checks in order: not daytime turns lights on; a fog modifier turns them on; a listed weather
    /// turns them on. Otherwise the environment flag is cleared and lights go off only when not
    /// under a ceiling. _mustEnabledLights stays true in every case but the last one. The fog
    /// modifiers are read from the service's current config, not from the parameter.
    /// </summary>
    private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration) {

        _mustEnabledLights = true;
        if (environmentConfiguration.CurrentDaytime != EnvironmentParams.TDaytime.DAY) {
            EnableDipLights(true);
            return;
        }

        for (int i = 0; i < _environmentService.EnvironmentConfig.ModifiersApplied.Count; i++) {
            if (_environmentService.EnvironmentConfig.ModifiersApplied[i].ModifierType == EnvironmentParams.TModifiers.FOG) {
                EnableDipLights(true);
                return;
            }
        }

        if (_modifiersWithLights.Contains(environmentConfiguration.CurrentWeather)) {
            EnableDipLights(true);
        }
        else {
            _mustEnabledLights = false;
            if (!_isCeiling) EnableDipLights(false);
        }

    }

    /// <summary>
    /// Toggles all dip-light objects and then writes the shader property as 8 when on and 0 when
    /// off.
    /// </summary>
    private void EnableDipLights(bool enabled) {

        for (int i = 0; i < _dipLights.LightGameObjectsOn.Count; i++) {
            _dipLights.LightGameObjectsOn[i].SetActive(enabled);
        }

        for (int i = 0; i < _dipLights.LightGameObjectsOff.Count; i++) {
            _dipLights.LightGameObjectsOff[i].SetActive(!enabled);
        }

        for (int i = 0; i < _dipLights.LightsComponents.Count; i++) {
            _dipLights.LightsComponents[i].gameObject.SetActive(enabled);
        }

        for (int i = 0; i < _dipLights.LightGameObject.Count; i++) {
            _dipLights.LightGameObject[i].SetActive(enabled);
        }

        if (_block != null) {
            GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
            _block.SetFloat(_dipLights.ShaderPropertyName, enabled ? 8.0f : 0.0f);
            GraphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
        }
    }


    /// <summary>
    /// Zenject calls this after field injection, before Initialize. The brake coroutine therefore
    /// starts even if Initialize is never called.
    /// </summary>
    [Inject]
    private void InitializePostInject() {
        _block = new MaterialPropertyBlock();
        _environmentService.OnEnvConfiguration += OnEnvConfiguration;
        _coroutineService.StartCoroutine(this, Co_BrakeLight());
    }

    /// <summary>
    /// Starts the right blinker at 0.5 s intervals and sets TurningCoef to 1. When the turn ends,
    /// it clears the shared blinking flag, which ends the blinker loop, and resets TurningCoef to
    /// 0.
    /// </summary>
    protected override void OnTurnRight(bool isTurning) {

        Animator animator = this.GraphicsDescriptor.VehicleAnimator;

        if (isTurning) {
            _coroutineService.StartCoroutine(this, ActiveBlinker(false, 0.5f));
            if (animator != null) {
                animator.SetFloat("TurningCoef", 1.0f);
            }
        }
        else {
            blinking = false;
            if (animator != null) {
                animator.SetFloat("TurningCoef", 0.0f);
            }

        }
    }

    /// <summary>
    /// Mirror of OnTurnRight: uses the left blinker and a TurningCoef of -1.
    /// </summary>
    protected override void OnTurnLeft(bool isTurning) {

        Animator animator = this.GraphicsDescriptor.VehicleAnimator;

        if (isTurning) {
            if (_coroutineService != null) {
                _coroutineService.StartCoroutine(this, ActiveBlinker(true, 0.5f));
            }
            if (animator != null) {
                animator.SetFloat("TurningCoef", -1.0f);
            }
        }
        else {
            blinking = false;
            if (animator != null) {
                animator.SetFloat("TurningCoef", 0.0f);
            }
        }
    }

    /// <summary>
    /// Runs only after Initialize. Blinker values are reset before the perception controller and
    /// the base class are re-enabled.
    /// </summary>
    protected override void OnEnable() {
        if (_initialized) {
            ResetBlinkersAndLights();
            if (perception != null) perception.OnEnable();
            base.OnEnable();
        }
    }

    /// <summary>
    /// Creates the block if it is missing and sets both blinker properties to 0 in the block only.
    /// The renderer is not updated here.
    /// </summary>
    private void ResetBlinkersAndLights() {
        if (ObjectUtil.IsNull(_block)) _block = new MaterialPropertyBlock();

        //BLINKERS RESTART
        _block.SetFloat(_leftBlinkerLights.ShaderPropertyName, 0f);
        _block.SetFloat(_rightBlinkerLights.ShaderPropertyName, 0f);
    }

}

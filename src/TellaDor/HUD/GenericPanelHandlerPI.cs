using System;
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the instructor's mirror of the instrument panels: each frame an initialised panel
    /// polls the student's ignition key and engine status from telemetry and reacts to changes
    /// as the live panels do to the data bus (lamp test on key-on, dark on key-off); a lamp is
    /// on when its telemetry reads exactly 1.
    /// </summary>
    public abstract class GenericPanelHandlerPI : AbstractHComponent
    {
        public const float InitialAnimationSeconds = 2f;

        [Inject]
        protected ITelemetryService _telemetryService;
        [Inject]
        protected ICoroutineService coroutineService;

        protected bool Initialized;
        protected Dictionary<TelemetryId, List<Image>> sprites = new Dictionary<TelemetryId, List<Image>>();
        private bool panelInitialized;
        private float? lastKey, lastMotorStatus;
        private Coroutine initialAnimation;

        protected virtual bool IsEngineRunning { get; set; }
        protected virtual int KeyState { get; set; } = -1;
        protected virtual bool IsInitialAnimation { get; set; }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            InitDict();
            panelInitialized = true;
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
            if (panelInitialized) SetInitialValues();
        }

        protected virtual void Update()
        {
            if (!Initialized) return;
            if (_telemetryService.TryGetValue(TelemetryId.IgnitionKey, out float key) && key != lastKey)
            {
                lastKey = key;
                OnIgnitionKey((int)key);
            }
            if (_telemetryService.TryGetValue(TelemetryId.MotorStatus, out float motorStatus) && motorStatus != lastMotorStatus)
            {
                lastMotorStatus = motorStatus;
                OnEngineRunning(motorStatus == (float)TelemetryEntry.EMotorStatus.MotorStarted);
            }
        }

        protected virtual void InitDict()
        {
        }

        protected void AddSprite(TelemetryId id, Image image)
        {
            if (!sprites.TryGetValue(id, out List<Image> images)) sprites[id] = images = new List<Image>();
            images.Add(image);
        }

        /// <summary>
        /// With the key off every lamp is dark, otherwise each shows its telemetry.
        /// </summary>
        protected virtual void SetInitialValues()
        {
            KeyState = GetValue<int>(TelemetryId.IgnitionKey, -1);
            if (KeyState < 0) ForceDisplayIndicators(false);
            else DisplayIndicators(false);
        }

        protected virtual void OnIgnitionKey(int keyState)
        {
            int previous = KeyState;
            KeyState = keyState;
            if (KeyState < 0 && previous >= 0)
            {
                if (initialAnimation != null) StopCoroutine(initialAnimation);
                IsInitialAnimation = false;
                ForceDisplayIndicators(false);
            }
            else if (KeyState >= 0 && previous < 0)
            {
                initialAnimation = StartCoroutine(InitialAnimation());
            }
        }

        protected virtual void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
        }

        private IEnumerator InitialAnimation()
        {
            IsInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(InitialAnimationSeconds);
            DisplayIndicators(false);
            IsInitialAnimation = false;
        }

        /// <summary>
        /// Each lamp shows its telemetry, or the given state when none was received.
        /// </summary>
        protected virtual void DisplayIndicators(bool state)
        {
            foreach (var sprite in sprites)
                foreach (var image in sprite.Value) SetActive(image, _telemetryService.TryGetValue(sprite.Key, out float value) ? value == 1f : state);
        }

        protected virtual void ForceDisplayIndicators(bool state)
        {
            foreach (var sprite in sprites)
                foreach (var image in sprite.Value) SetActive(image, state);
        }

        protected void ApplyOnPanel(TelemetryId id)
        {
            if (_telemetryService.TryGetValue(id, out float value)) ApplyOnPanel(id, value);
        }

        /// <summary>
        /// The lamps of the id follow it while the key is on and the lamp test is over.
        /// </summary>
        protected virtual void ApplyOnPanel(TelemetryId id, float value)
        {
            if (IsInitialAnimation || KeyState < 0 || !sprites.ContainsKey(id)) return;
            foreach (var image in sprites[id]) SetActive(image, value == 1f);
        }

        protected T GetValue<T>(TelemetryId id)
        {
            return GetValue(id, default(T));
        }

        protected T GetValue<T>(TelemetryId id, T defaultValue)
        {
            return _telemetryService.TryGetValue(id, out float value) ? (T)ParseDataToT(value, typeof(T)) : defaultValue;
        }

        /// <summary>
        /// Whether the id reads exactly 1.
        /// </summary>
        protected bool TryRead(TelemetryId id)
        {
            return _telemetryService.TryGetValue(id, out float value) && value == 1f;
        }

        protected float NeedleValueFor(TelemetryId id)
        {
            return GetValue<float>(id, 0f);
        }

        /// <summary>
        /// A telemetry number as the type asked for: bool is a value of exactly 1.
        /// </summary>
        protected object ParseDataToT(float value, Type type)
        {
            if (type == typeof(bool)) return value == 1f;
            return Convert.ChangeType(value, type);
        }

        protected void SetActive(Image image, bool state)
        {
            if (image != null) image.enabled = state;
        }

        protected void SetActive(GameObject gameObject, bool state)
        {
            if (gameObject != null) gameObject.SetActive(state);
        }
    }
}

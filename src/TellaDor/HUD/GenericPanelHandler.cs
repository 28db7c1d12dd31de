using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the instrument panels driven by the vehicle data bus. Each lamp image is bound to
    /// a bus key (InitDict); the panel follows the ignition key (-1 off, 0 on, 1 start) and the
    /// engine state, runs a lamp test when the key is turned on, and lights every lamp whose key
    /// reads true while the key is on.
    /// </summary>
    public abstract class GenericPanelHandler : AbstractHComponent
    {
        /// <summary>
        /// How long every lamp stays lit after the key is turned on.
        /// </summary>
        public const float InitialAnimationSeconds = 2f;

        [Inject]
        protected IDataBusService databus;
        [Inject]
        protected ICoroutineService coroutineService;
        [InjectOptional]
        protected IVehicleService iac;
        [InjectOptional]
        protected IVehicleDatabaseService vehicledb;

        protected bool Initialized;
        protected Dictionary<DataBusKey, List<Image>> sprites = new Dictionary<DataBusKey, List<Image>>();
        private bool panelInitialized;
        private bool subscribed;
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

        /// <summary>
        /// A panel whose base initialisation ran subscribes to the bus and takes the bus's
        /// current values (one that skipped it, waiting for its vehicle, stays dark).
        /// </summary>
        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
            if (!panelInitialized || subscribed) return;
            subscribed = true;
            SubscribeToBus();
            SetInitialValues();
        }

        public override void HideComponent()
        {
            Close();
            base.HideComponent();
        }

        protected virtual void OnDestroy()
        {
            Close();
        }

        protected virtual void Close()
        {
            if (!subscribed) return;
            subscribed = false;
            UnsubscribeToBus();
        }

        protected virtual void Update()
        {
        }

        protected virtual void InitDict()
        {
        }

        protected void AddSprite(DataBusKey key, Image image)
        {
            if (!sprites.TryGetValue(key, out List<Image> images)) sprites[key] = images = new List<Image>();
            images.Add(image);
        }

        protected virtual void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, OnIgnitionKey);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, OnEngineRunning);
        }

        protected virtual void UnsubscribeToBus()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, OnIgnitionKey);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, OnEngineRunning);
        }

        /// <summary>
        /// Takes the key and engine state from the bus: with the key off every lamp is dark,
        /// otherwise each shows its key's value.
        /// </summary>
        protected virtual void SetInitialValues()
        {
            KeyState = GetValue<int>(DataBusKey.IgnitionKey, -1);
            IsEngineRunning = GetValue<bool>(DataBusKey.EngineRunning, false);
            if (KeyState < 0) ForceDisplayIndicators(false);
            else DisplayIndicators(false);
        }

        /// <summary>
        /// Turning the key on from off runs the lamp test; turning it off darkens every lamp and
        /// cancels a running test.
        /// </summary>
        protected virtual void OnIgnitionKey(DataBusObject dataBusObject)
        {
            int previous = KeyState;
            KeyState = Convert.ToInt32(dataBusObject.Value);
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

        protected virtual void OnEngineRunning(DataBusObject dataBusObject)
        {
            IsEngineRunning = (bool)dataBusObject.Value;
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
        /// Each bound lamp shows its key's value, or the given state when the bus has none.
        /// </summary>
        protected virtual void DisplayIndicators(bool state)
        {
            foreach (var sprite in sprites)
                foreach (var image in sprite.Value) SetActive(image, databus.TryRead(sprite.Key, out DataBusObject value) ? IsTrue(value.Value) : state);
        }

        /// <summary>
        /// Every bound lamp lit (or dark) whatever its key says: the lamp test.
        /// </summary>
        protected virtual void ForceDisplayIndicators(bool state)
        {
            foreach (var sprite in sprites)
                foreach (var image in sprite.Value) SetActive(image, state);
        }

        /// <summary>
        /// The lamps bound to a key follow it while the key is on and the lamp test is over.
        /// </summary>
        protected virtual void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (IsInitialAnimation || KeyState < 0) return;
            if (!sprites.ContainsKey(dataBusObject.Id)) return;
            foreach (var image in sprites[dataBusObject.Id]) SetActive(image, IsTrue(dataBusObject.Value));
        }

        protected T GetValue<T>(DataBusKey key, T defaultValue = default)
        {
            if (databus.TryRead(key, out DataBusObject value) && value.Value != null)
                return value.Value is T typed ? typed : (T)Convert.ChangeType(value.Value, typeof(T));
            return defaultValue;
        }

        /// <summary>
        /// Whether the key's value is on: true, or a number other than zero.
        /// </summary>
        protected bool TryRead(DataBusKey key)
        {
            return databus.TryRead(key, out DataBusObject value) && IsTrue(value.Value);
        }

        protected float NeedleValueFor(DataBusKey key)
        {
            return GetValue<float>(key, 0f);
        }

        private static bool IsTrue(object value)
        {
            if (value is bool b) return b;
            return value is IConvertible && Convert.ToDouble(value) != 0;
        }

        protected void SetActive(Graphic graphic, bool state)
        {
            if (graphic != null) graphic.enabled = state;
        }

        protected void SetActive(GameObject gameObject, bool state)
        {
            if (gameObject != null) gameObject.SetActive(state);
        }
    }
}

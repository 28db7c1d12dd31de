using System;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the instrument panels driven by the vehicle data bus: the lamps, the ignition key
    /// and the engine state of InstrumentPanelHandler read off the bus, pushed to the panel as
    /// the bus values change; a lamp is on when its key reads true or a number other than zero.
    /// </summary>
    public abstract class GenericPanelHandler : InstrumentPanelHandler<DataBusKey>
    {
        [Inject]
        protected IDataBusService databus;
        [InjectOptional]
        protected IVehicleService iac;
        [InjectOptional]
        protected IVehicleDatabaseService vehicledb;

        private bool subscribed;

        /// <summary>
        /// A panel whose base initialisation ran subscribes to the bus and takes the bus's
        /// current values (one that skipped it, waiting for its vehicle, stays dark until it is
        /// shown again).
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

        protected virtual void OnIgnitionKey(DataBusObject dataBusObject)
        {
            OnIgnitionKey(Convert.ToInt32(dataBusObject.Value));
        }

        protected virtual void OnEngineRunning(DataBusObject dataBusObject)
        {
            OnEngineRunning((bool)dataBusObject.Value);
        }

        protected override bool TryReadLamp(DataBusKey key, out bool on)
        {
            on = false;
            if (!databus.TryRead(key, out DataBusObject value)) return false;
            on = IsTrue(value.Value);
            return true;
        }

        /// <summary>
        /// The lamps bound to the key follow its value.
        /// </summary>
        protected virtual void ApplyOnPanel(DataBusObject dataBusObject)
        {
            ApplyLamps(dataBusObject.Id, IsTrue(dataBusObject.Value));
        }

        /// <summary>
        /// Lights the bar's segments up to the value's share of its scale.
        /// </summary>
        protected void DrawBar(DataBusObject dataBusObject, Bar bar)
        {
            int lit = Mathf.CeilToInt(Mathf.InverseLerp(bar.MinValue, bar.MaxValue, Convert.ToSingle(dataBusObject.Value)) * bar.BarComponents.Length);
            for (int i = 0; i < bar.BarComponents.Length; i++) SetActive(bar.BarComponents[i], i < lit);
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
    }
}

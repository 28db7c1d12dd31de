/*
 * Drives the lights panel from data bus values: each light sprite the descriptor supplies is
 * paired with a bus key, subscribed to change notifications and redrawn through the base panel's
 * ApplyOnPanel. Left, right and warning blinker state also goes to a LightsHandler, which gets
 * engine, key and initial-animation state through the overridden setters. InitializeComponent must
 * run first, since every other member reads _descriptor or _lightsHandler. Null sprites are
 * skipped throughout, so a light with no sprite has no dictionary entry and no subscription.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_LightsHandler : GenericPanelHandler
    {
        private HDES_TP_Lights _descriptor;
        private LightsHandler _lightsHandler;

        protected override bool IsEngineRunning
        {
            set
            {
                // The base setter runs first, then the value is copied into _lightsHandler so both
                // keep the same state; KeyState and IsInitialAnimation repeat this pattern.
                base.IsEngineRunning = value;
                _lightsHandler.IsEngineRunning = value;
            }
        }

        protected override int KeyState
        {
            set
            {
                base.KeyState = value;
                _lightsHandler.KeyState = value;
            }
        }

        protected override bool IsInitialAnimation
        {
            set
            {
                base.IsInitialAnimation = value;
                _lightsHandler.IsInitialAnimation = value;
            }
        }

        /// <summary>
        /// _descriptor is cast first because InitDict and both subscribe methods read it, and
        /// _lightsHandler is built before the base call so the overridden setters, which
        /// dereference it, find it set. A descriptor of another type makes the cast throw.
        /// Initialized becomes true only after base initialization returns.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_TP_Lights)descriptor;
            _lightsHandler = new LightsHandler(_descriptor, coroutineService);
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// The rear work lights sprite is keyed by BackWorkLights; blinker and warning sprites are
        /// registered here even though their changes arrive through the blinker callbacks.
        /// </summary>
        protected override void InitDict()
        {
            if (_descriptor.BeamLights != null)
                AddSprite(DataBusKey.BeamLights, _descriptor.BeamLights);
            if (_descriptor.FullBeamLights != null)
                AddSprite(DataBusKey.FullBeamLights, _descriptor.FullBeamLights);
            if (_descriptor.PositionLights != null)
                AddSprite(DataBusKey.PositionLights, _descriptor.PositionLights);
            if (_descriptor.LeftBlinker != null)
                AddSprite(DataBusKey.LeftBlinkerLights, _descriptor.LeftBlinker);
            if (_descriptor.RightBlinker != null)
                AddSprite(DataBusKey.RightBlinkerLights, _descriptor.RightBlinker);
            if (_descriptor.FrontFogLights != null)
                AddSprite(DataBusKey.FrontFogLights, _descriptor.FrontFogLights);
            if (_descriptor.RearFogLights != null)
                AddSprite(DataBusKey.RearFogLights, _descriptor.RearFogLights);
            if (_descriptor.Warning != null)
                AddSprite(DataBusKey.WarningLights, _descriptor.Warning);
            if (_descriptor.FrontWorkLights != null)
                AddSprite(DataBusKey.FrontWorkLights, _descriptor.FrontWorkLights);
            if (_descriptor.RearWorkLights != null)
                AddSprite(DataBusKey.BackWorkLights, _descriptor.RearWorkLights);
            if (_descriptor.RotaryLight != null)
                AddSprite(DataBusKey.RotaryLight, _descriptor.RotaryLight);
        }

        /// <summary>
        /// Must add exactly the key and method-group pairs that UnsubscribeToBus removes, so a new
        /// light needs matching entries in InitDict, SubscribeToBus and UnsubscribeToBus. Both
        /// blinker keys share OnBlinkerLights and the warning key uses OnWarningLights; the others
        /// go straight to ApplyOnPanel.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            if (_descriptor.BeamLights != null)
                databus.SubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            if (_descriptor.FullBeamLights != null)
                databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            if (_descriptor.PositionLights != null)
                databus.SubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
            if (_descriptor.LeftBlinker != null)
                databus.SubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, OnBlinkerLights);
            if (_descriptor.RightBlinker != null)
                databus.SubscribeOnChangeValue(DataBusKey.RightBlinkerLights, OnBlinkerLights);
            if (_descriptor.FrontFogLights != null)
                databus.SubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            if (_descriptor.RearFogLights != null)
                databus.SubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            if (_descriptor.Warning != null)
                databus.SubscribeOnChangeValue(DataBusKey.WarningLights, OnWarningLights);
            if (_descriptor.FrontWorkLights != null)
                databus.SubscribeOnChangeValue(DataBusKey.FrontWorkLights, ApplyOnPanel);
            if (_descriptor.RearWorkLights != null)
                databus.SubscribeOnChangeValue(DataBusKey.BackWorkLights, ApplyOnPanel);
            if (_descriptor.RotaryLight != null)
                databus.SubscribeOnChangeValue(DataBusKey.RotaryLight, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            if (_descriptor.BeamLights != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            if (_descriptor.FullBeamLights != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            if (_descriptor.PositionLights != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
            if (_descriptor.LeftBlinker != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, OnBlinkerLights);
            if (_descriptor.RightBlinker != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.RightBlinkerLights, OnBlinkerLights);
            if (_descriptor.FrontFogLights != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            if (_descriptor.RearFogLights != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            if (_descriptor.Warning != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, OnWarningLights);
            if (_descriptor.FrontWorkLights != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.FrontWorkLights, ApplyOnPanel);
            if (_descriptor.RearWorkLights != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.BackWorkLights, ApplyOnPanel);
            if (_descriptor.RotaryLight != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.RotaryLight, ApplyOnPanel);
        }

        /// <summary>
        /// Ignores which key fired and rereads all three flags, so a change to either blinker gives
        /// CheckBlinkers the full left, right and warning combination. The argument is never read,
        /// which is why DisplayIndicators can pass null.
        /// </summary>
        private void OnBlinkerLights(DataBusObject dataBusObject)
        {
            bool left = TryRead(DataBusKey.LeftBlinkerLights);
            bool right = TryRead(DataBusKey.RightBlinkerLights);
            bool warning = TryRead(DataBusKey.WarningLights);
            _lightsHandler.CheckBlinkers(left, right, warning);
        }

        /// <summary>
        /// Does the same reread as OnBlinkerLights, then also redraws the warning sprite through
        /// ApplyOnPanel, because this key drives both the blinkers and its own indicator.
        /// </summary>
        private void OnWarningLights(DataBusObject dataBusObject)
        {
            bool left = TryRead(DataBusKey.LeftBlinkerLights);
            bool right = TryRead(DataBusKey.RightBlinkerLights);
            bool warning = TryRead(DataBusKey.WarningLights);
            _lightsHandler.CheckBlinkers(left, right, warning);
            ApplyOnPanel(dataBusObject);
        }

        protected override void DisplayIndicators(bool state)
        {
            base.DisplayIndicators(state);
            // Pushes the current blinker flags again so the lights handler matches the bus once
            // indicators are shown or hidden.
            OnBlinkerLights(null);
        }

        private void OnDestroy()
        {
            // Unity calls OnDestroy when the component is destroyed; this relies on
            // InitializeComponent having created _lightsHandler.
            _lightsHandler.OnDestroy();
        }
    }
}

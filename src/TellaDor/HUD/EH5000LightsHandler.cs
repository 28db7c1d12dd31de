/*
 * Maps bus light keys to dashboard images and shows or hides them when the keys change. InitDict
 * registers the images per key, SubscribeToBus listens to the same keys, and ApplyOnPanel looks up
 * the changed key in sprites and sets each of its images to the bool value. Rear work lights and
 * warning lights are optional and are skipped wherever their image is null. Blinkers are checked
 * every frame through CheckBlinkers rather than on key changes.
 */
using UnityEngine.UI;
using UnityEngine;

namespace TellaDor.HUD
{
    ///<sumary>
    /// handle indicator lights info and animations
    ///</sumary>
    public class EH5000LightsHandler : MSPLightsHandler
    {
        #region PRIVATE FIELDS

        private HDES_EH5000_Lights _descLights;

        #endregion

        #region PUBLIC METHODS

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLights = GetComponent<HDES_EH5000_Lights>();
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        #endregion
        protected override void InitDict()
        {
            base.InitDict();

            // The full-beam key drives the BeamLights image, and the beam key drives the
            // FrontLights image.
            AddSprite(DataBusKey.FullBeamLights, _descLights.BeamLights);
            AddSprite(DataBusKey.BeamLights, _descLights.FrontLights);
            if (_descLights.RearLights != null) AddSprite(DataBusKey.BackWorkLights, _descLights.RearLights);
            if (_descLights.Warning != null) AddSprite(DataBusKey.WarningLights, _descLights.Warning);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            // These null checks match the ones in InitDict, so each subscribed key has an entry in
            // sprites for ApplyOnPanel to look up.
            if (_descLights.RearLights != null) databus.SubscribeOnChangeValue(DataBusKey.BackWorkLights, ApplyOnPanel);
            if (_descLights.Warning != null) databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            if (_descLights.RearLights != null) databus.UnsubscribeOnChangeValue(DataBusKey.BackWorkLights, ApplyOnPanel);
            if (_descLights.Warning != null) databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
        }

        protected override void DisplayIndicators(bool state)
        {
            // state is passed as the default to GetValue, so stored bus values take precedence
            // where they exist.
            SetActive(_descLights.BeamLights, GetValue(DataBusKey.FullBeamLights, state));
            SetActive(_descLights.FrontLights, GetValue(DataBusKey.BeamLights, state));
            SetActive(_descLights.LeftBlinker, GetValue(DataBusKey.LeftBlinkerLights, state));
            SetActive(_descLights.RightBlinker, GetValue(DataBusKey.RightBlinkerLights, state));
            if (_descLights.Warning != null)
            {
                SetActive(_descLights.Warning, GetValue(DataBusKey.WarningLights, state));
            }
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, state);
            SetActive(_descLights.FrontLights, state);
            SetActive(_descLights.LeftBlinker, state);
            SetActive(_descLights.RightBlinker, state);
            // Rear work lights are not forced here, so they keep their current state when the
            // other lights are forced on or off.
            if (_descLights.Warning != null) SetActive(_descLights.Warning, state);
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // Changes that arrive while the key state is -1 or during the startup animation are
            // not drawn.
            if (_keyState != -1 && !_isInitialAnimation)
            {
                foreach (var image in sprites[dataBusObject.Id])
                {
                    SetActive(image, (bool)dataBusObject.Value);
                }
            }
        }

        private void Update()
        {
            CheckBlinkers(_descLights.LeftBlinker, _descLights.RightBlinker);
        }
    }
}

/*
 * Drives a panel that shows a picture of the current vehicle and four lamps for side shift,
 * forward shift, lift and tilt. Each bus change calls a setter that lights its image only when the
 * value is true, the engine is running and the ignition-key flag is clear. A key value of 0 with
 * the engine off runs a timed animation that sets the flag, which darkens every image here, and
 * then redraws from the bus. A key value of -1 clears the flag and redraws.
 */
namespace TellaDor.HUD
{
    using System.Collections.Generic;
    using UnityEngine.UI;
    using TellaDor.Services;

    public class HCOM_LP_ForkController : GenericPanelHandler
    {
        private bool _isEngineRunning;
        private string _currentVehicle;
        private bool _isIgnitionKey;
        private int _keyState;
        /// <summary>
        /// Vehicle pictures by menu key. Only images assigned in the descriptor are added, so a
        /// vehicle without an entry shows no picture.
        /// </summary>
        private Dictionary<string, Image> userVehicles;
        /// <summary>
        /// The vehicle with id 0 from the database, used as the fallback when the bus has no
        /// VehicleStaticInfo value.
        /// </summary>
        private VehicleDatabase.UserVehicleHelper userVehicleStaticInfo;
        protected HDES_LP_ForkController _descForkController;

        protected override void InitDict()
        {
            base.InitDict();
            userVehicles = new Dictionary<string, Image>();
            // To show a vehicle's picture, it needs a descriptor image and an entry here whose key
            // equals that vehicle's MenuKey.
            if (ObjectUtil.IsNotNull(_descForkController.Selrozo8FGVehicle))
                userVehicles.Add("SELROZO_8FG", _descForkController.Selrozo8FGVehicle);
            if (ObjectUtil.IsNotNull(_descForkController.StillFMX20Vehicle))
                userVehicles.Add("STILL_FMX_20", _descForkController.StillFMX20Vehicle);
        }

        /// <summary>
        /// _descForkController is assigned first because InitDict and the other overrides read it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descForkController = GetComponent<HDES_LP_ForkController>();
            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleGraphic);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);

            databus.SubscribeOnChangeValue(DataBusKey.SideShift, SetSideShift);
            databus.SubscribeOnChangeValue(DataBusKey.ForwardShift, SetForwardShift);
            databus.SubscribeOnChangeValue(DataBusKey.Lift, SetLift);
            databus.SubscribeOnChangeValue(DataBusKey.Tilt, SetTilt);
        }

        /// <summary>
        /// The bus value is unboxed as a bool. The !_isIgnitionKey term keeps all four lamps dark
        /// during the start-up animation.
        /// </summary>
        private void SetTilt(DataBusObject dataBusObject)
        {
            SetActive(_descForkController.TiltInput, (bool) dataBusObject.Value && _isEngineRunning && !_isIgnitionKey);
        }

        private void SetLift(DataBusObject dataBusObject)
        {
            SetActive(_descForkController.LiftInput, (bool) dataBusObject.Value && _isEngineRunning && !_isIgnitionKey);
        }

        private void SetSideShift(DataBusObject dataBusObject)
        {
            SetActive(_descForkController.SideShifter,
                (bool) dataBusObject.Value && _isEngineRunning && !_isIgnitionKey);
        }

        private void SetForwardShift(DataBusObject dataBusObject)
        {
            SetActive(_descForkController.ForwardShifter,
                (bool) dataBusObject.Value && _isEngineRunning && !_isIgnitionKey);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleGraphic);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            
            databus.UnsubscribeOnChangeValue(DataBusKey.SideShift, SetSideShift);
            databus.UnsubscribeOnChangeValue(DataBusKey.ForwardShift, SetForwardShift);
            databus.UnsubscribeOnChangeValue(DataBusKey.Lift, SetLift);
            databus.UnsubscribeOnChangeValue(DataBusKey.Tilt, SetTilt);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Loaded before IsEngineRunning below, whose redraw passes it to GetValue as the
            // fallback.
            userVehicleStaticInfo = vehicledb.GetById(0);
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            // Unboxed as an int. A value of 0 with the engine off starts the animation, -1 clears
            // the flag and redraws, and any other value is only stored.
            _keyState = (int) dataBusObject.Value;
            if (_keyState == 0 && !_isEngineRunning)
            {
                coroutineService.StartCoroutine(this, InitialAnimation(InitialAnimationSeconds));
            }
            else if(_keyState == -1)
            {
                ForceDisplayIndicators(false);
            }
        }

        private IEnumerator<float> InitialAnimation(float seconds)
        {
            // The set flag keeps the picture and all lamps off for the wait; DisplayIndicators
            // then clears it and redraws from the bus.
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            DisplayIndicators(false);
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool) dataBusObject.Value;
            // With false as the argument, both paths clear the flag and fall back to false, so
            // they redraw the same way.
            if (_keyState == -1 && !_isEngineRunning)
                ForceDisplayIndicators(false);
            else
                DisplayIndicators(false);
        }

        private void DisplayIndicators(bool state)
        {
            _isIgnitionKey = false;
            SetVehicleGraphic(new DataBusObject(DataBusKey.VehicleStaticInfo,
                GetValue(DataBusKey.VehicleStaticInfo, userVehicleStaticInfo)));
            // Each lamp falls back to false when the bus holds no value for its key.
            SetSideShift(new DataBusObject(DataBusKey.SideShift, GetValue(DataBusKey.SideShift, false)));
            SetForwardShift(new DataBusObject(DataBusKey.ForwardShift, GetValue(DataBusKey.ForwardShift, false)));
            SetTilt(new DataBusObject(DataBusKey.Tilt, GetValue(DataBusKey.Tilt, false)));
            SetLift(new DataBusObject(DataBusKey.Lift, GetValue(DataBusKey.Lift, false)));
        }

        private void ForceDisplayIndicators(bool state)
        {
            _isIgnitionKey = state;
            SetVehicleGraphic(new DataBusObject(DataBusKey.VehicleStaticInfo,
                GetValue(DataBusKey.VehicleStaticInfo, userVehicleStaticInfo)));
            // state is only the lookup fallback. With state true, the set flag still keeps every
            // lamp off.
            SetSideShift(new DataBusObject(DataBusKey.SideShift, GetValue(DataBusKey.SideShift, state)));
            SetForwardShift(new DataBusObject(DataBusKey.ForwardShift, GetValue(DataBusKey.ForwardShift, state)));
            SetTilt(new DataBusObject(DataBusKey.Tilt, GetValue(DataBusKey.Tilt, state)));
            SetLift(new DataBusObject(DataBusKey.Lift, GetValue(DataBusKey.Lift, state)));
        }

        private void SetVehicleGraphic(DataBusObject dataBusObject)
        {
            // A value that is not a UserVehicleHelper, including null, leaves the pictures
            // unchanged.
            if (dataBusObject.Value is VehicleDatabase.UserVehicleHelper)
            {
                var newVehicle = dataBusObject.Value as VehicleDatabase.UserVehicleHelper;
                _currentVehicle = newVehicle.MenuKey;
                // Walks every registered key so that at most the current vehicle's picture is lit.
                // A MenuKey with no entry leaves every picture hidden.
                foreach (var newKey in userVehicles.Keys)
                {
                    if (_currentVehicle == newKey)
                    {
                        if (_isEngineRunning && !_isIgnitionKey)
                        {
                            SetActive(userVehicles[_currentVehicle], true);
                        }
                        else
                            SetActive(userVehicles[_currentVehicle], false);
                    }
                    else
                        SetActive(userVehicles[newKey], false);
                }
            }
        }
    }
}

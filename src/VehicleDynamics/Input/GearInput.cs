/*
 * Gearbox input module that reads shifting controls and drives the vehicle's IGearbox and
 * IGearPreselector. Each Update branches on whether the gearbox is manual. Manual gearboxes get
 * preselector and sequential shifts; automatic ones get stick mode, mode and sequential shifts,
 * plus optional handbrake-parking and auto/manual buttons. The manual gear stick is event-driven
 * rather than polled: stick presses, spawn completion and clutch repair re-evaluate it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Serialization;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class GearInput : BaseInputModule
    {
        /// <summary>
        /// Each entry names a gear value and the actions that must all be held to select it.
        /// SetManualGear takes the first fully held entry in list order.
        /// </summary>
        public List<SeveralInputToValue> gearStick;

        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int secuencialGearNeutral = 47;

        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int secuencialGearEnabled = 379;

        /// <summary>
        /// Hold time on secuencialGearNeutral above which the preselector goes to neutral instead
        /// of being reset.
        /// </summary>
        private readonly float secuencialGearNeutralLongPressedTime = 0.5f;

        public bool hasHandbrakeParking = false;
        /// <summary>
        /// Local record of what was last sent to the gearbox. The values actually sent come from
        /// GearboxHandbrakeParkingState.
        /// </summary>
        private enum HandbrakeParkingState
        {
            NONE,
            PARKING,
            NEUTRAL = 3
        }
        /// <summary>
        /// Starting at NONE means releasing the stick sends nothing until it has first been pulled
        /// into parking.
        /// </summary>
        private HandbrakeParkingState _handbrakeParkingState = HandbrakeParkingState.NONE;
        public InputToDefaultValue HandbrakeStick = new InputToDefaultValue("HandbrakeParking", 468);

        public bool hasAutoManualButton = false;
        public InputToDefaultValue AutoManualButton = new InputToDefaultValue("AutoManual", 470);

        public bool hasAutomaticGearShift = true;
        public InputToValue[] gearShift;

        [FormerlySerializedAs("hasManualGearShift")]
        public bool hasManualPreselectorShift = true;

        [FormerlySerializedAs("gearShiftUnit")]
        public List<InputToValue> preselectorShiftUnit;


        public List<InputToValue> automaticStick;
        public List<InputToValue> automaticShiftUnit;

        public bool hasSecuencialGearShiftAutomaticMode;
        public List<InputToValue> secuencialGearShiftAutomaticMode;

        private HashSet<int> gearStickActionsId;

        private IGearbox gearbox;
        private IGearPreselector preselector;

        /// <summary>
        /// Filled by the container.Inject call in BaseInput.Init, which runs before SetUserVehicle
        /// calls this module's Init.
        /// </summary>
        [Zenject.Inject]
        private IVehicleService vehicleService;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            // base.Init runs first because GetAccessors reads the vehicle field rather than v. The
            // final call applies a stick position already held at startup.
            base.Init(v, inputService);
            GetAccessors();
            SubscribeToEvents();
            SubscribeToActions();
            UpdateManualGearByGearStick();
        }

        private void SubscribeToEvents()
        {
            vehicleService.OnCompletedSpawn += UpdateManualGearByGearStick;
            vehicleService.MainVehicle.BreakdownController.OnRepaired += OnCluthRepair;
        }

        void OnCluthRepair(VehicleDynamics.Breakdown.Breakdown breakdown)
        {
            // Only a repaired ClutchBroken breakdown re-applies the held stick gear; other repairs
            // are ignored.
            if (breakdown.Id == VehicleDynamics.Breakdown.Id.ClutchBroken)
                UpdateManualGearByGearStick();
        }

        private void GetAccessors()
        {
            gearbox = vehicle.GetInteriorComponent<IGearbox>();
            preselector = vehicle.GetInteriorComponent<IGearPreselector>();
        }


        public override void Update()
        {
            if (!enabled)
                return;

            SetGearbox();
        }

        private void SetGearbox()
        {
            // The manual stick gear is not set here; it only changes through the events subscribed
            // in Init.
            if (IsManual())
            {
                SetPreselectorShift();
                SetGearShift();
            }
            else
            {
                SetAutomaticGear();
                SetAutomaticModeShift();
                SetSecuencialGearShift();
            }
        }

        /// <summary>
        /// Example: with entries {A,B → 3} then {A → 1}, holding A and B selects 3 and returns,
        /// while holding only A skips the first entry and selects 1. An entry with no actions
        /// counts as held and always matches. The search stops at the first match even when the
        /// gearbox does not switch, and the preselection is reset only when it does.
        /// </summary>
        protected void SetManualGear()
        {
            foreach (SeveralInputToValue gear in gearStick)
            {
                bool isActive = true;
                foreach (int actionId in gear.actionsId)
                {
                    if (!IsButton(actionId))
                    {
                        isActive = false;
                        break;
                    }
                }
                if (isActive)
                {
                    bool haveSwitched = gearbox.SetManualGear(gear.value);
                    if (haveSwitched)
                        preselector.ResetPreseletedGear();
                    return;
                }
            }
        }

        protected void SetPreselectorShift()
        {
            if (!hasManualPreselectorShift)
                return;
            // Press time picks one of three paths. Under 0.01 the button counts as not pressed and
            // normal preselection runs. Below 0.5 the preselection is reset, and above 0.5 neutral
            // is selected. For example, 0.3 resets and 0.8 selects neutral, while exactly 0.5
            // matches no branch.
            float timePressed = Convert.ToSingle(inputService.GetButtonTimePressed(secuencialGearNeutral));
            if (timePressed < 0.01f)
            {
                preselector.SetPreselectedGearEnabled(IsButton(secuencialGearEnabled));
                SetListValue(preselectorShiftUnit, preselector.PreselectGear);
            }
            else if (timePressed < secuencialGearNeutralLongPressedTime)
            {
                preselector.ResetPreseletedGear();
            }
            else if (timePressed > secuencialGearNeutralLongPressedTime)
            {
                preselector.PreselectNeutral();
            }
        }

        private void SetGearShift()
        {
            // There is no break here, so every shift button pressed in the same frame applies its
            // shift, in list order.
            foreach (InputToValue shiftValue in gearShift)
            {
                if (IsButtonDown(shiftValue.actionId))
                    gearbox.ShiftManualGear(shiftValue.value);
            }
        }

        private void SetAutomaticGear()
        {
            foreach (InputToValue input in automaticStick)
            {
                if (IsButton(input.actionId))
                {
                    gearbox.SetAutomaticMode(input.value);
                    break;
                }
            }

            if(hasHandbrakeParking) SetHandBrakeParking();
            if(hasAutoManualButton) SetAutoManual();
        }

        /// <summary>
        /// Holding the handbrake stick sends PARKING every frame. Releasing it after parking sends
        /// NEUTRAL once, because the state then moves off PARKING.
        /// </summary>
        private void SetHandBrakeParking() 
        {
            if (IsButton(HandbrakeStick.actionId))
            {
                gearbox.SetHandBrakeParking((int)GearboxHandbrakeParkingState.PARKING);
                _handbrakeParkingState = HandbrakeParkingState.PARKING;
            }
            else
            {
                if (_handbrakeParkingState == HandbrakeParkingState.PARKING) 
                {
                    gearbox.SetHandBrakeParking((int)GearboxHandbrakeParkingState.NEUTRAL);
                    _handbrakeParkingState = HandbrakeParkingState.NEUTRAL;
                }
            }
        }
        private void SetAutoManual() 
        {
            // Ignored while parked. SetHandBrakeParking runs earlier in the same frame, so the
            // state is current.
            if (_handbrakeParkingState == HandbrakeParkingState.PARKING) return;

            if (IsButtonDown(AutoManualButton.actionId)) 
            {
                gearbox.SetAutoManualButton();
            }
        }

        private void SetAutomaticModeShift()
        {
            if (!hasAutomaticGearShift)
                return;
            // Only the first button pressed this frame, in list order, is used; the sequential
            // shift below works the same way.
            foreach (InputToValue input in automaticShiftUnit)
            {
                if (IsButtonDown(input.actionId))
                {
                    gearbox.ShiftAutomaticMode(input.value);
                    break;
                }
            }
        }

        private void SetSecuencialGearShift()
        {
            if (!hasSecuencialGearShiftAutomaticMode)
                return;
            foreach (InputToValue input in secuencialGearShiftAutomaticMode)
            {
                if (IsButtonDown(input.actionId))
                {
                    gearbox.ShiftSecuencialGear(input.value);
                    break;
                }
            }
        }

        private bool IsManual()
        {
            return gearbox.IsManual();
        }

        #region FixGearListened
        void SubscribeToActions()
        {
            gearStickActionsId = new HashSet<int>();
            foreach (SeveralInputToValue gear in gearStick)
            {
                foreach (int actionId in gear.actionsId)
                {
                    gearStickActionsId.Add(actionId);
                }
            }
            foreach (int actionId in gearStickActionsId)
            {
                inputService.SubscribeButtonPressed(OnGearStickModified, actionId);
            }
        }

        public override void Dispose()
        {
            // Returns early when there is no input service. Otherwise it removes the same stick,
            // spawn and repair handlers that Init added.
            if (inputService == null)
                return;
            foreach (int actionId in gearStickActionsId)
            {
                inputService.UnsubscribeButtonPressed(OnGearStickModified, actionId);
            }
            if (vehicleService != null)
            {
                vehicleService.OnCompletedSpawn -= UpdateManualGearByGearStick;
                vehicleService.MainVehicle.BreakdownController.OnRepaired -= OnCluthRepair;
            }
        }

        void UpdateManualGearByGearStick()
        {
            // Gated on enabled and a manual gearbox, so spawn or repair events do nothing for
            // automatic gearboxes.
            if (enabled && IsManual())
                SetManualGear();
        }

        private void OnGearStickModified(TellaDor.Services.InputEventData inputEventData)
        {
            // The event data is ignored; any stick action press re-evaluates the whole stick.
            UpdateManualGearByGearStick();
        }
        #endregion
    }
}

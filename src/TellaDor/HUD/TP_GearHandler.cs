/*
 * Renders the gear indicator on two displays, BigGears and LittleGears, plus a mode letter. The
 * caller sets the public properties and then calls SetGear, which picks the automatic, manual or
 * off layout. A preselected manual gear makes LittleGears flicker through a coroutine. Temporal
 * mode makes the automatic gear text on BigGears flicker. Displayed gear numbers come from Gear
 * divided by HudData.multiplier, and short and long arrows tell apart the two raw gears that share
 * one number.
 */
using TellaDor.Services;
using System;
using System.Collections.Generic;
using VehicleDatabase;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class TP_GearHandler
    {
        private readonly HDES_TP_Gear _descriptor;
        private UserVehicleHelper _userVehicleHelper;
        private readonly ICoroutineService _coroutineService;

        private IEnumerator<float> flickerCoroutine;
        private IEnumerator<float> gearModeCoroutine;
        /// <summary>
        /// Set inside Flicker and cleared wherever SetGear stops that coroutine.
        /// </summary>
        private bool _isFlickering = false;

        public TP_GearHandler(HDES_TP_Gear descriptor, UserVehicleHelper userVehicleHelper, ICoroutineService coroutineService)
        {
            _descriptor = descriptor;
            _userVehicleHelper = userVehicleHelper;
            _coroutineService = coroutineService;
        }

        /// <summary>
        /// Can be replaced after construction; SetGear reads HudData from whichever helper is
        /// current.
        /// </summary>
        public UserVehicleHelper UserVehicleHelper { get => _userVehicleHelper; set => _userVehicleHelper = value; }

        public bool IsAutomatic { get; set; }
        public bool IsManual { get; set; }
        public bool IsPreselectedGear { get; set; }
        public bool IsGearboxShifting { get; set; }

        public int Gear { get; set; }
        public int GearInSecuencial { get; set; }
        public int AutomaticGear { get; set; }
        public bool IsTemporalMode { get; set; }
        public bool IsStartPositionKey { get; set; }
        public bool IsEngineRunning { get; set; }

        public void SetGear()
        {
            // Nothing shows unless the engine runs or the key is in start position; otherwise
            // flicker stops and every display is blanked.
            if(IsEngineRunning || IsStartPositionKey)
            {
                if(IsAutomatic)
                {
                    // Switching to automatic stops any manual preselect flicker first.
                    if(_isFlickering)
                    {
                        _coroutineService.StopCoroutine(this, flickerCoroutine);
                        _isFlickering = false;
                    }

                    if(ObjectUtil.IsNotNull(_descriptor.Mode)) _descriptor.Mode.text = "A";

                    // While shifting, the gear texts keep their previous values.
                    if (!IsGearboxShifting) 
                    {
                        // Automatic: BigGears shows the automatic gear name and LittleGears shows
                        // the numeric gear.
                        SetAutomaticGear(_descriptor.BigGears);
                        SetGear(_descriptor.LittleGears);
                    }
                }
                else if(IsManual)
                {
                    if(IsPreselectedGear)
                    {
                        // Starts the flicker only once; later calls leave it running.
                        if (!_isFlickering)
                            flickerCoroutine = _coroutineService.StartCoroutine(this, Flicker(0.5f));
                    }
                    else
                    {
                        if(_isFlickering)
                        {
                            _coroutineService.StopCoroutine(this, flickerCoroutine);
                            _isFlickering = false;
                        }

                        // Without a preselected gear, LittleGears is blanked.
                        ShutOffGear(_descriptor.LittleGears);
                    }

                    // Manual: BigGears shows the numeric gear and the mode letter is "M".
                    if (!IsGearboxShifting) 
                    {
                        SetGear(_descriptor.BigGears);
                    }

                    if (ObjectUtil.IsNotNull(_descriptor.Mode)) _descriptor.Mode.text = "M";
                }
                else
                {
                    // Neither automatic nor manual, so every display is blanked.
                    if(_isFlickering)
                    {
                        _coroutineService.StopCoroutine(this, flickerCoroutine);
                        _isFlickering = false;
                    }

                    ShutOffGear(_descriptor.BigGears);
                    ShutOffGear(_descriptor.LittleGears);
                    if (ObjectUtil.IsNotNull(_descriptor.Mode)) _descriptor.Mode.text = "";
                }
            }
            else
            {
                if(_isFlickering)
                {
                    _coroutineService.StopCoroutine(this, flickerCoroutine);
                    _isFlickering = false;
                }

                // Stops the mode flicker only if temporal mode is still set; otherwise
                // GearModeFlicker leaves its loop by itself.
                if (IsTemporalMode)
                    if (ObjectUtil.IsNotNull(gearModeCoroutine)) _coroutineService.StopCoroutine(this, gearModeCoroutine);

                ShutOffGear(_descriptor.BigGears);
                ShutOffGear(_descriptor.LittleGears);
                if (ObjectUtil.IsNotNull(_descriptor.Mode)) _descriptor.Mode.text = "";
            }

        }

        /// <summary>
        /// Hides the arrows on the given display, but the gear text is always written to BigGears.
        /// </summary>
        public void SetAutomaticGear(AbstractHComponentDescriptor.LedGearText ledGear)
        {
                if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow))
                    SetActive(ledGear.ShortGearArrow, false);

                if (ObjectUtil.IsNotNull(ledGear.LongGearArrow))
                    SetActive(ledGear.LongGearArrow, false);

                if (ObjectUtil.IsNotNull(_descriptor.BigGears.Gear))
                {
                    if (IsTemporalMode)
                    {
                        if (ObjectUtil.IsNotNull(gearModeCoroutine)) _coroutineService.StopCoroutine(this, gearModeCoroutine);
                        // Restarts the flicker on every call, so only one runs and its timing
                        // begins again.
                        gearModeCoroutine = _coroutineService.StartCoroutine(this, GearModeFlicker(0.5f));
                    }
                    else _descriptor.BigGears.Gear.text = ((GearboxAutomaticGear)AutomaticGear).ToString();
                }
        }

        public void SetGear(AbstractHComponentDescriptor.LedGearText ledGear)
        {
            if (ObjectUtil.IsNull(ledGear.Gear)) return;

            // A multiplier of 0 throws on the modulo below; with 1, |Gear| % 1 is never 1, so no
            // gear counts as odd.
            int multiplier = _userVehicleHelper.HudData.multiplier;
            bool isOddGear = Math.Abs(Gear) % multiplier == 1;

            // Arrows are handled only if the display has both of them.
            if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow) && ObjectUtil.IsNotNull(ledGear.LongGearArrow))
            {
                if (multiplier == 1)
                {
                    SetActive(ledGear.ShortGearArrow, false);
                    SetActive(ledGear.LongGearArrow, false);
                }
                else
                {
                    // With multiplier 2, Gear 3 is odd and lights the short arrow, while Gear 4 is
                    // even and lights the long one; reverse and neutral light neither.
                    SetActive(ledGear.ShortGearArrow, isOddGear && Gear != 0 && !(Gear < 0));
                    SetActive(ledGear.LongGearArrow, !isOddGear && Gear != 0 && !(Gear < 0));
                }
            }

            // With multiplier 2, Gear 3 gives (3+1)/2 = 2 and Gear 4 gives 4/2 = 2, so both show 2
            // and differ only by arrow.
            int gear = (isOddGear ? Gear + 1 : Gear) / multiplier;

            // Text is blanked only for a negative gear in automatic.
            if (!IsAutomatic || !(Gear < 0))
            {
                if (_userVehicleHelper.HudData.logear)
                {
                    if (Gear == 0) ledGear.Gear.text = "0";
                    else if (Gear < 0) ledGear.Gear.text = "R";
                    else ledGear.Gear.text = (Gear == 1 || Gear == 2) ? "L" : (gear - 1).ToString();
                }
                else
                {
                    // A negative gear shows "R" even though gear would compute to 0 or less.
                    ledGear.Gear.text = Gear < 0 ? "R" : gear.ToString();
                }
            }
            else
                ledGear.Gear.text = "";
        }

        /// <summary>
        /// Blanks the gear text and hides both arrows, skipping any that are absent.
        /// </summary>
        private void ShutOffGear(AbstractHComponentDescriptor.LedGearText ledGear)
        {
            if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow))
                SetActive(ledGear.ShortGearArrow, false);

            if (ObjectUtil.IsNotNull(ledGear.LongGearArrow))
                SetActive(ledGear.LongGearArrow, false);

            if (ObjectUtil.IsNotNull(ledGear.Gear)) ledGear.Gear.text = "";
        }

        /// <summary>
        /// Runs until SetGear stops it. Each cycle redraws LittleGears only if a gear is still
        /// preselected, then blanks it after 0.5 s.
        /// </summary>
        private IEnumerator<float> Flicker(float seconds)
        {
            _isFlickering = true;

            while (true)
            {
                if (IsPreselectedGear)
                {
                    SetGear(_descriptor.LittleGears);
                }

                yield return CoroutineUtils.WaitForSeconds(seconds);
                ShutOffGear(_descriptor.LittleGears);

                yield return CoroutineUtils.WaitForSeconds(seconds);
            }
        }

        /// <summary>
        /// Blanks and then redraws the gear name every 0.5 s; once IsTemporalMode clears, the loop
        /// ends on the shown state unless the coroutine is stopped first.
        /// </summary>
        private IEnumerator<float> GearModeFlicker(float seconds)
        {
            while (IsTemporalMode)
            {
                _descriptor.BigGears.Gear.text = "";
                yield return CoroutineUtils.WaitForSeconds(seconds);

                _descriptor.BigGears.Gear.text = ((GearboxAutomaticGear)AutomaticGear).ToString();
                yield return CoroutineUtils.WaitForSeconds(seconds);
            }
        }

        /// <summary>
        /// Changes only alpha; the image stays enabled.
        /// </summary>
        public void SetActive(UnityEngine.UI.Image sprite, bool set)
        {
            UnityEngine.Color color = sprite.color;
            color.a = set ? 1 : 0;
            sprite.color = color;
        }
    }
}

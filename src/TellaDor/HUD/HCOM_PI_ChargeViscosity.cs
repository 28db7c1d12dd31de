/*
 * Shows three mutually exclusive viscosity selectables (low, mid, high) on the instructor panel
 * and highlights at most one of them. InitializeComponent picks the first highlight from the
 * "CHARGE_VISCOSITY" exercise parameter. After that, clicks relayed by each selectable's
 * HCOM_PI_Value component move the highlight. The click handler is attached in ShowComponent and
 * detached in OnDisable, both only while Available is true, and CheckCategoryAvailability sets
 * that flag from the vehicle's static info.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_ChargeViscosity : InstructorHComponent
    {
        /// <summary>
        /// Set only in InitializeComponent, which must run before ShowComponent, OnDisable or a
        /// click, since all three dereference it.
        /// </summary>
        private HDES_PI_ChargeViscosity _chargeViscosityDescriptor;

        #region Services

        [Inject]
        private Services.IContextService _contextService;

        [Inject] 
        private VehicleDynamics.IVehicleService vehicleService;

        #endregion
        
        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            // OnDisable makes the same check, so handlers are added and removed under the same
            // flag.
            if (!Available)
                return;
            
            _chargeViscosityDescriptor.LowViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            _chargeViscosityDescriptor.MidViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            _chargeViscosityDescriptor.HighViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
        }

        /// <summary>
        /// An unknown descriptor type throws on the cast. String.Equals here is ordinal and
        /// case-sensitive, so a missing key or a value other than "HIGH", "MEDIUM" or "LOW" (for
        /// example "high") leaves all three selectables untouched.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            
            _chargeViscosityDescriptor = (HDES_PI_ChargeViscosity) descriptor;
            
            var viscosityScenarioValue = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("CHARGE_VISCOSITY", out viscosityScenarioValue))
            {
                if (viscosityScenarioValue.Equals("HIGH"))
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, true);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, false);
                }
                else if (viscosityScenarioValue.Equals("MEDIUM"))
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, true);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, false);
                }
                else if (viscosityScenarioValue.Equals("LOW"))
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, true);
                }
            }
        }

        /// <summary>
        /// When AllowableLoadViscosity returns false, neither ShowComponent nor OnDisable touches
        /// the click handlers.
        /// </summary>
        protected override void CheckCategoryAvailability()
        {
            Available = vehicleService.RemoteStaticInfo.AllowableLoadViscosity(); 
        }

        private void OnDisable()
        {
            if (!Available)
                return;
            
            _chargeViscosityDescriptor.LowViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            _chargeViscosityDescriptor.MidViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            _chargeViscosityDescriptor.HighViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
        }

        /// <summary>
        /// Matches by reference against the descriptor's three selectables; null or any other
        /// selectable changes nothing, while clicking the mid one turns mid on and high and low
        /// off.
        /// </summary>
        private void OnClickPIButton(Selectable selectable)
        {
            if (selectable != null)
            {
                if (selectable == _chargeViscosityDescriptor.HighViscositySelectable)
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, true);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, false);
                }
                else if (selectable == _chargeViscosityDescriptor.MidViscositySelectable)
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, true);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, false);
                }
                else if (selectable == _chargeViscosityDescriptor.LowViscositySelectable)
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, true);
                }
            }
        }
    }
}

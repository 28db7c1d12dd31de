/*
 * Drives an RPM bar on the HUD by setting the fill amount of a mask image, and ties the panel's
 * visibility to the ignition key. The first time the key reaches Drive, InitialAnimation shows the
 * icon and km/h images with the mask hidden, waits, then shows the mask. Turning the key Off stops
 * that routine and hides the panel again. RPM values from the data bus update the mask on every
 * change unless the key is Off.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// EH5000/EC5000(Pseudo-anal贸gico)/EH5000 - GENESIS - Needles Handler
    /// </summary>
    public class EH5000RpmHandler : GenericPanelHandler
    {
        // -----
        // Variables
            private HDES_EH5000_RPM _descriptor;

            private bool     _isEngineRunning;
            private IgnitionState _keyState;
            private bool _isInitialAnimation = false;
            private IEngine engine;
        // -----

        //--------------------------------------
        #region Read from RM Config
    
            /// <summary>
            /// Initialize UI components for needles pool
            /// </summary>
            /// <param name="screen"></param>
            /// <param name="descriptor"></param>
            public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
            {
                _descriptor = GetComponent<HDES_EH5000_RPM>();
                engine = iac.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();

                // init base not before needles init:
                base.InitializeComponent(screen, descriptor);
                
                _isInitialAnimation = false;

                Initialized = true;
            }

            /// <summary>
            /// Subscribe to a bybus to initialize component
            /// </summary>
            protected override void SubscribeToBus()
            {
                base.SubscribeToBus();

                databus.SubscribeOnChangeValue(DataBusKey.RPM,  ChangeRPMBar);
            }

            /// <summary>
            /// Unsubscribe to a bybus
            /// </summary>
            protected override void UnsubscribeToBus()
            {
                base.UnsubscribeToBus();

                databus.UnsubscribeOnChangeValue(DataBusKey.RPM, ChangeRPMBar);
            }
            
            /// <summary>
            /// Initialize UI components
            /// </summary>
            protected override void SetInitialValues()
            {
                base.SetInitialValues();
                
                // The panel starts hidden: EnableRPMPanel(false) leaves the mask active at full
                // fill.
                EnableRPMPanel(false);
            }

            IEnumerator InitialAnimation(float seconds)
            {
                _isInitialAnimation = true;
                
                EnableRPMPanel(true);

                // The mask stays hidden during the wait. It then reappears with whatever fill the
                // RPM updates have set in the meantime.
                yield return new WaitForSeconds(seconds);
                
                SetActive(_descriptor.RPMMask, true);
            }

            void EnableRPMPanel(bool state)
            {
                SetActive(_descriptor.RPMIcon, state);

                // The mask is reset to full fill whichever way the panel is toggled, so after
                // enabling it stays at 1 until the next RPM value arrives.
                _descriptor.RPMMask.fillAmount = 1;
                SetActive(_descriptor.RPMMask, !state);

                foreach (var kmPerHourText in _descriptor.kmPerHourImages) 
                    SetActive(kmPerHourText, state);
            }

            /// <summary>
            /// ON_ENGINE_RUNNING
            /// </summary>
            /// <param name="dataBusObject"></param>
            protected override void OnEngineRunning(DataBusObject dataBusObject)
            {
                _isEngineRunning = (bool)dataBusObject.Value;
            }

            /// <summary>
            /// ON_IGNITION_KEY
            /// </summary>
            /// <param name="dataBusObject"></param>
            protected override void OnIgnitionKey(DataBusObject dataBusObject)
            {
                int value = (int) dataBusObject.Value;
                _keyState = (IgnitionState) value;

                if ((_keyState == IgnitionState.Drive) &
                    (!_isInitialAnimation) )
                {
                    // The coroutine is started by method name so the string overload of
                    // StopCoroutine below can stop it. The flag keeps repeated Drive events from
                    // replaying the animation until the key goes Off.
                    StartCoroutine("InitialAnimation", InitialAnimationSeconds);        
                    _isInitialAnimation = true;
                }
                else if (_keyState == IgnitionState.Off)
                {
                    StopCoroutine("InitialAnimation");      
                    EnableRPMPanel(false);  
                    // Clearing the flag lets the next Drive play the animation again.
                    _isInitialAnimation = false;
                }
            }

            /// <summary>
            /// Original method to calculate RPM bar 
            /// </summary>
            /// <param name="dataBusObject"></param>
            void ChangeRPMBar(DataBusObject dataBusObject)
            {               
                if (_keyState == IgnitionState.Off)
                    return;

                var value = (float)dataBusObject.Value;
                
                // Example: with maxRPMValue 6000 and 1500 rpm, normValue is 0.25 and the mask fill
                // becomes 0.75, so higher RPM gives a smaller mask fill.
                var normValue = value / _descriptor.maxRPMValue;

                _descriptor.RPMMask.fillAmount = 1-(normValue);
            }

        #endregion
        //--------------------------------------
    }
}

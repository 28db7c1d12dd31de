/*
 * Shows the vehicle speed as three zero-padded digits with a KM/H unit every frame, and blanks
 * both texts while the engine is not running. At initialization the component destroys its own
 * GameObject in three cases: the configuration turns the speed display off, the configuration
 * reports a dashboard screen, or the simulation-mode check fails.
 */
using System;
using DataBusKey = TellaDor.Services.DataBusKey;
using Configuration = TellaDor.Configuration;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Description: Displays speed digits
    /// Composition: Speed Digits
    /// </summary>
    public class HCOM_GP_SpeedDisplay : GenericPanelHandler
    {
        [Inject]
        protected Configuration.IConfiguration _configuration;
        
        HDES_GP_SpeedDisplay speedDisplayDescriptor;
        /// <summary>
        /// Set only when the component is kept, so Update does nothing for a destroyed or
        /// uninitialized instance.
        /// </summary>
        bool _initialized;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            speedDisplayDescriptor = descriptor as HDES_GP_SpeedDisplay;

            if ((_configuration.TryGetValue("Configuration_SpeedDisplay", out float speedDisplay) && speedDisplay == 0)
                || (_configuration.TryGetValue("Configuration_HasDashboardScreen", out float hasDashboardScreen) && hasDashboardScreen == 1)
                || !Mojo.SimuladorSimulationMode.IsSimulationMode())
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
            else
            {
                _initialized = true;
            }
        }

        void Update()
        {
            if (_initialized) SetSpeed();
        }

        void SetSpeed()
        {
            if (IsEngineRunning)
            {
                // The speed is truncated toward zero and made positive, so -12.7 shows as "012".
                // The mspace tag gives every digit the same width.
                speedDisplayDescriptor.velocity.ValueText.text = string.Format("<mspace=0.47em>{0:000}</mspace>", Math.Abs((int)databus.Read<float>(DataBusKey.Velocity)));
                speedDisplayDescriptor.velocity.UnitsText.text = "KM/H";
            }
            else
            {
                speedDisplayDescriptor.velocity.ValueText.text = string.Empty;
                speedDisplayDescriptor.velocity.UnitsText.text = string.Empty;
            }
        }
    }
}

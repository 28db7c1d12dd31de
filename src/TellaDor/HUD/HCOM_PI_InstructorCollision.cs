/*
 * Drives a pair of enable and disable collision toggles for the instructor. The component records
 * the last clicked button, and when the network reports a physics error it turns the opposite
 * toggle back on to undo the choice. Click and error handlers are attached on each ShowComponent
 * and detached in OnDisable. Every show resets the pair to Disable. Whether the category is
 * available comes from a configuration key.
 */
using System;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_InstructorCollision : InstructorHComponent
    {
        [Inject] private INetworkMessageService networkMessageService;
        [Inject] private IConfiguration _configuration;
        
        private HDES_PI_InstructorCollision instCollisionDescriptor;
        /// <summary>
        /// Holds the last clicked selectable. It stays null until the first click, so errors before
        /// any click are ignored.
        /// </summary>
        private Selectable currentSelectable;
        
        public override void ShowComponent(System.Object screenData)
        {
            base.ShowComponent(screenData);
            
            // These handlers are paired with the removals in OnDisable, so each show and disable
            // cycle must add and remove them together.
            instCollisionDescriptor.EnableButton.GetComponent<HCOM_PI_PhysicsButton>().OnClickPISelectable += OnClickPISelectable;
            instCollisionDescriptor.DisableButton.GetComponent<HCOM_PI_PhysicsButton>().OnClickPISelectable += OnClickPISelectable;
            networkMessageService.onNetError += OnNetError;

            // Disable is forced on as the starting state every time the component is shown.
            instCollisionDescriptor.DisableButton.GetComponent<Toggle>().isOn = true;
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            instCollisionDescriptor = (HDES_PI_InstructorCollision) descriptor;
        }

        private void OnDisable()
        {
            instCollisionDescriptor.EnableButton.GetComponent<HCOM_PI_PhysicsButton>().OnClickPISelectable -= OnClickPISelectable;
            instCollisionDescriptor.DisableButton.GetComponent<HCOM_PI_PhysicsButton>().OnClickPISelectable -= OnClickPISelectable;
            // Only the network service is null-checked here; the descriptor buttons are
            // dereferenced directly.
            if(ObjectUtil.IsNotNull(networkMessageService))
                networkMessageService.onNetError -= OnNetError;
        }

        private void OnNetError(NetError error)
        {
            // Other error kinds are ignored.
            if (error == NetError.NETPHYSICS && ObjectUtil.IsNotNull(currentSelectable))
            {
                RestorePreviousState();
            }
        }

        private void RestorePreviousState()
        {
            // Clicking Enable and then getting an error turns Disable back on. Any other recorded
            // selectable is treated as Disable, so Enable gets turned on.
            if (currentSelectable == instCollisionDescriptor.EnableButton)
            {
                instCollisionDescriptor.DisableButton.GetComponent<Toggle>().isOn = true;
            }
            else
            {
                instCollisionDescriptor.EnableButton.GetComponent<Toggle>().isOn = true;
            }
        }

        private void OnClickPISelectable(Selectable selectable)
        {
            if(selectable != null)
            {
                currentSelectable = selectable;
                // A selectable without a Toggle is still recorded for rollback but is not switched
                // on.
                if (selectable.GetComponent<Toggle>())
                    selectable.GetComponent<Toggle>().isOn = true;
            }
        }

        protected override void CheckCategoryAvailability()
        {
            // Writes the inherited Available field from the configuration key.
            _configuration.TryGetValue("Product_Instructor_Collisions_Available", out Available);
        }
    }
}

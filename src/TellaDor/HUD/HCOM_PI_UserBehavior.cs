/*
 * Preselects the breathalyzer and tiredness level toggles from the exercise parameters. The
 * category is shown only when the product enables both features.
 */
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// User behavior category component for instructor HUD screen
    /// </summary>
    public class HCOM_PI_UserBehavior : InstructorHComponent
    {
        /// <summary>
        /// User behavior category descriptor
        /// </summary>
        private HDES_PI_UserBehavior userBehaviorDescriptor;

        /// <summary>
        /// Context service reference
        /// </summary>
        [Inject]
        private IContextService _contextService;

        /// <summary>
        /// Configuration properties
        /// </summary>
        [Inject]
        private IConfiguration _configuration;


        /// <summary>
        /// An unknown level string leaves its toggles unchanged. Tiredness has no LOW case, so a
        /// "LOW" tiredness value selects nothing. The same level variable is reused for the second
        /// lookup.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            userBehaviorDescriptor = (HDES_PI_UserBehavior)descriptor;

            if (Available == false) return;

            // Check exercise parameters
            var level = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue(ExerciseParameters.BREATHALYZER_LEVEL,
                out level))
            {
                switch (level)
                {
                    case "NONE":
                        ((Toggle)userBehaviorDescriptor.NoneBreathalyzerSelectable).isOn = true;
                        break;
                    case "LOW":
                        ((Toggle)userBehaviorDescriptor.LowBreathalyzerSelectable).isOn = true;
                        break;
                    case "MEDIUM":
                        ((Toggle)userBehaviorDescriptor.MediumBreathalyzerSelectable).isOn = true;
                        break;
                    case "HIGH":
                        ((Toggle)userBehaviorDescriptor.HighBreathalyzerSelectable).isOn = true;
                        break;
                }
            }
            if (_contextService.OriginalExerciseParameteres.TryGetValue(ExerciseParameters.TIREDNESS_LEVEL,
                out level))
            {
                switch (level)
                {
                    case "NONE":
                        ((Toggle)userBehaviorDescriptor.NoneTirednessSelectable).isOn = true;
                        break;
                    case "MEDIUM":
                        ((Toggle)userBehaviorDescriptor.MediumTirednessSelectable).isOn = true;
                        break;
                    case "HIGH":
                        ((Toggle)userBehaviorDescriptor.HighTirednessSelectable).isOn = true;
                        break;
                }
            }
        }

        protected override void CheckCategoryAvailability()
        {
            _configuration.TryGetValue(ConfigurationConstants.Product_Has_BreathalyzerLevel, out bool hasBreathalyzerAvailable);
            _configuration.TryGetValue(ConfigurationConstants.Product_Has_TirednessLevel, out bool hasTireAvailable);

            // Both flags must be on, so enabling only one of the two features still hides the
            // whole category.
            Available = hasBreathalyzerAvailable && hasTireAvailable;
        }
    }
}

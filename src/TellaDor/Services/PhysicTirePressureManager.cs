/*
 * Shifts ground physics for a tire-pressure mode. Each named setting holds a pressure ratio and
 * the ground categories it affects. Switching modes first applies the negative of the current
 * ratio to the current categories, then applies the new setting, so successive changes don't
 * stack. The "Default" setting is the one recorded at construction.
 */
using System.Collections.Generic;
using VehicleDynamics;

namespace TellaDor.Services
{
    class PhysicTirePressureManager
    {
        private GroundSetting _currentGroundSetting;

        private ExtendedGroundMaterialManager _extendedGroundMaterialManager;

        /// <summary>
        /// Immutable pair of a ratio and categories; as a struct it is copied on assignment, while
        /// the category array itself is shared.
        /// </summary>
        private struct GroundSetting
        {
            public GroundSetting(float pressureRatio, ExtendedGroundMaterial.GroundCategory[] groundCategory)
            {
                PressureRatio = pressureRatio;
                GroundCategories = groundCategory;
            }
           
            public float PressureRatio { get; }
            public ExtendedGroundMaterial.GroundCategory[] GroundCategories { get; }
        }

        /// <summary>
        /// "Default" and "Road" carry ratio 0 and so change nothing. "Trail" and "Sand" touch one
        /// category each, and "Critic" applies 0.6 across all six.
        /// </summary>
        private Dictionary<string, GroundSetting> _groundSettings = new Dictionary<string, GroundSetting>
        {
            { "Default", new GroundSetting(0, new []{ExtendedGroundMaterial.GroundCategory.Road , ExtendedGroundMaterial.GroundCategory.Trail, ExtendedGroundMaterial.GroundCategory.Sand, ExtendedGroundMaterial.GroundCategory.Wadding, ExtendedGroundMaterial.GroundCategory.Grass, ExtendedGroundMaterial.GroundCategory.Ice})},
            { "Road", new GroundSetting(0, new []{ExtendedGroundMaterial.GroundCategory.Road , ExtendedGroundMaterial.GroundCategory.Trail, ExtendedGroundMaterial.GroundCategory.Sand, ExtendedGroundMaterial.GroundCategory.Wadding, ExtendedGroundMaterial.GroundCategory.Grass, ExtendedGroundMaterial.GroundCategory.Ice}) },
            { "Trail", new GroundSetting(0.2f, new []{ExtendedGroundMaterial.GroundCategory.Trail}) },
            { "Sand", new GroundSetting(0.4f, new []{ExtendedGroundMaterial.GroundCategory.Sand}) },
            { "Critic", new GroundSetting(0.6f, new []{ExtendedGroundMaterial.GroundCategory.Road , ExtendedGroundMaterial.GroundCategory.Trail, ExtendedGroundMaterial.GroundCategory.Sand, ExtendedGroundMaterial.GroundCategory.Wadding, ExtendedGroundMaterial.GroundCategory.Grass, ExtendedGroundMaterial.GroundCategory.Ice}) },
        };


        public PhysicTirePressureManager(ExtendedGroundMaterialManager extendedGroundMaterialManager)
        {
            _extendedGroundMaterialManager = extendedGroundMaterialManager;
            _currentGroundSetting = _groundSettings["Default"];
        }

        /// <summary>
        /// Example: going from "Trail" to "Sand" applies -0.2 to Trail, then 0.4 to Sand. A type
        /// missing from the table throws KeyNotFoundException after the revert has already run,
        /// leaving the old setting recorded but undone.
        /// </summary>
        public void UpdatePhysicMaterialWithPressureTire(string type)
        {
            RevertMaterials();
            _currentGroundSetting = _groundSettings[type];
            UpdateMaterials();
        }

        private void UpdateMaterials()
        {
            _extendedGroundMaterialManager.UpdateTirePressure(_currentGroundSetting.PressureRatio, _currentGroundSetting.GroundCategories);
        }

        private void RevertMaterials()
        {
            _extendedGroundMaterialManager.UpdateTirePressure(-_currentGroundSetting.PressureRatio, _currentGroundSetting.GroundCategories);
        }

    }



}

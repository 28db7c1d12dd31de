/*
 * Shows or hides the scene objects tagged "IcyLateral" and sets icy covering shader globals from a
 * single IcyAdherentModifier preset. The constructor finds the tagged objects and hides them;
 * Apply shows them and pushes the preset values, and Revert hides them and zeroes the globals. The
 * override argument to Apply is ignored, so there are no intensity levels.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class IcyAdherenceManager : ModifiersManager
    {
        static Camera[] camerasWithEffects;
        private GameObject[] _icyLateralGO;
        IcyAdherentModifier _modifierEnvironmentDefault;

        public IcyAdherenceManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.ICY_ADHERENCE;
            // FindGameObjectsWithTag returns only active objects, so the lookup has to happen
            // before SetGo(false) deactivates them; a later lookup would not find them.
            LoadGo();
            SetGo(false);
        }

        private void LoadGo()
        {
            _icyLateralGO = GameObject.FindGameObjectsWithTag("IcyLateral");
        }

        private void SetGo(bool value)
        {
            foreach (GameObject go in _icyLateralGO)
            {
                go.SetActive(value);
            }
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _modifierEnvironmentDefault = modifier as IcyAdherentModifier;
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            // Reloads only when the array is null; after construction it holds the objects found
            // then, even if that list is empty.
            if (ObjectUtil.IsNull(_icyLateralGO)) LoadGo();
            if (ObjectUtil.IsNotNull(_icyLateralGO)) SetGo(true);

            // Both intensity globals take the same preset value, and SetPresetDefault must have
            // run with an IcyAdherentModifier first.
            Shader.SetGlobalFloat("_IcyLateralIntensity", _modifierEnvironmentDefault.IcyAdherenceIntensity);
            Shader.SetGlobalFloat("LateralIcyAssetIntensity", _modifierEnvironmentDefault.IcyAdherenceIntensity);
            Shader.SetGlobalFloat("_Covering", _modifierEnvironmentDefault.Covering);
            Shader.SetGlobalFloat("_CoveringDensity", _modifierEnvironmentDefault.CoveringDensity);
            Shader.SetGlobalColor("_CoveringColor", _modifierEnvironmentDefault.CoveringColor);
            Shader.SetGlobalFloat("_SpecularCoveringIntensity", _modifierEnvironmentDefault.SpecularCoveringIntensity);
            Shader.SetGlobalFloat("_GlossCoveringIntensity", _modifierEnvironmentDefault.GlossCoveringIntensity);
        }

        public override void Revert()
        {
            if (ObjectUtil.IsNull(_icyLateralGO)) LoadGo();
            if (ObjectUtil.IsNotNull(_icyLateralGO)) SetGo(false);

            Shader.SetGlobalFloat("LateralIcyAssetIntensity", 0);
            Shader.SetGlobalFloat("_IcyLateralIntensity", 0);
            Shader.SetGlobalFloat("_Covering", 0);
            Shader.SetGlobalFloat("_CoveringDensity", 0);
            // Covering colour resets to black rather than to a value taken from the preset.
            Shader.SetGlobalColor("_CoveringColor", Color.black);
            Shader.SetGlobalFloat("_SpecularCoveringIntensity", 0);
            Shader.SetGlobalFloat("_GlossCoveringIntensity", 0);
        }

        public void DeactivateModifier()
        {

        }
    }
}

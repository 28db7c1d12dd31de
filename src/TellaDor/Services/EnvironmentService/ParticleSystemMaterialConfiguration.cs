/*
 * Chooses a particle system's material from the current daytime and weather. Each
 * ParticleSystemMaterialConfiguration pairs a material with an optional daytime and an optional
 * weather. ParticleSystemEnvironmentConfiguration scores its entries against an incoming
 * environment configuration and puts the best material on the renderer. When no entry matches, it
 * falls back to the material the renderer had at Awake.
 */
namespace TellaDor.Services.EnvironmentService
{
    #region Includes

    using System;
    using UnityEngine;

    #endregion

    /// <summary>
    /// Daytime and weather each count only when their set flag is checked; otherwise the properties
    /// return null, which never equals a current value during scoring.
    /// </summary>
    [Serializable]
    public class ParticleSystemMaterialConfiguration
    {
        #region Fields

        [SerializeField]
        [Tooltip("Almost one of the daytimes or weathers must be checked, otherwise the material will not be applied")]
        private EnvironmentParams.TDaytime daytime;

        [SerializeField] 
        private bool setDaytime = false;

        [SerializeField]
        [Tooltip("Almost one of the daytimes or weathers must be checked, otherwise the material will not be applied")]
        private EnvironmentParams.TWeather weather;

        [SerializeField] 
        private bool setWeather = false;

        [SerializeField] 
        public Material material;

        #endregion

        #region Properties

        public EnvironmentParams.TDaytime? Daytime
        {
            get
            {
                EnvironmentParams.TDaytime? result = null;

                if (this.setDaytime)
                {
                    result = this.daytime;
                }

                return result;
            }
        }

        public EnvironmentParams.TWeather? Weather
        {
            get
            {
                EnvironmentParams.TWeather? result = null;

                if (this.setWeather)
                {
                    result = this.weather;
                }

                return result;
            }
        }
        #endregion
    }
    
    [Serializable]
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleSystemEnvironmentConfiguration : MonoBehaviour
    {
        #region Fields

        [SerializeField] 
        public ParticleSystemMaterialConfiguration[] particleSystemMaterialConfigurations;
        
        [SerializeField] 
        public Material defaultMaterial;

        /// <summary>
        /// Last daytime applied, starting at NIGHT; OnEnvConfiguration compares each new daytime
        /// against it.
        /// </summary>
        EnvironmentParams.TDaytime currentDaytime = EnvironmentParams.TDaytime.NIGHT;
        
        ParticleSystem particles = null;

        #endregion

        #region Unity

        /// <summary>
        /// Replaces any serialized defaultMaterial with the renderer's shared material at startup.
        /// </summary>
        public void Awake()
        {
            this.particles = base.gameObject.GetComponent<ParticleSystem>();

            this.defaultMaterial = this.particles.GetComponent<Renderer>().sharedMaterial;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reapplies only when the daytime differs from the stored one, so a weather change under
        /// the same daytime applies nothing.
        /// </summary>
        public void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            if (!this.currentDaytime.Equals(environmentConfiguration.CurrentDaytime))
            {
                this.currentDaytime = environmentConfiguration.CurrentDaytime;
                this.ApplyEnvironmentConfiguration(environmentConfiguration.CurrentDaytime, environmentConfiguration.CurrentWeather);
            }
        }

        private void ApplyEnvironmentConfiguration(EnvironmentParams.TDaytime daytime, EnvironmentParams.TWeather weather)
        {
            if (this.particles == null) return;
            Material chosenMaterial = this.GetSMaterial(daytime, weather);
            // A null choice, from an entry or default with no material, leaves the renderer's
            // material unchanged.
            if (chosenMaterial != null)
            {
                Renderer particleRenderer = this.particles.GetComponent<Renderer>();
                particleRenderer.sharedMaterial = chosenMaterial;
            }
        }

        /// <summary>
        /// A daytime match scores 100 and a weather match adds 10, so daytime alone (100) beats
        /// weather alone (10) and both (110) beat either. Only a strictly higher score replaces the
        /// choice, so ties keep the earlier entry, and with no match the default is returned.
        /// </summary>
        private Material GetSMaterial(EnvironmentParams.TDaytime daytime, EnvironmentParams.TWeather weather)
        {
            Material result = this.defaultMaterial;
            if (this.particles == null) return result;
            
            int currentPriority = 0;
            
            for (int i=0; i<this.particleSystemMaterialConfigurations.Length; i++)
            {
                ParticleSystemMaterialConfiguration candidate = this.particleSystemMaterialConfigurations[i];
                int priority = 0;
                
                // Daytime overview profile
                if (daytime.Equals(candidate.Daytime))
                {
                    priority = 100;
                }
                
                // Weather current profile
                if (weather.Equals(candidate.Weather))
                {
                    priority += 10;
                }

                // Set higher priority configurations
                if (priority > currentPriority)
                {
                    result = candidate.material;
                    currentPriority = priority;
                }
            }

            return result;
        }

        #endregion
    }
}

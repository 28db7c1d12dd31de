using System;
using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The snow on the ground under the physic environment: the deformable snow surfaces of the
    /// environment components, when there are any.
    /// </summary>
    [Serializable]
    public class PhysicSnowManager
    {
        private IEnvironmentComponents envComponents;

        public void Init(IEnvironmentComponents envComponents)
        {
            this.envComponents = envComponents;
        }

        public void Init()
        {
        }

        /// <summary>
        /// The snow depth at a position: none without deformable snow surfaces.
        /// </summary>
        public float GetSnowHeight(Vector3 position)
        {
            if (envComponents?.DeformableSurfaceEnvironment is DeformableSurfaceEnvironment snow && snow.EnableDeformation)
                return DeformableSurfaceEnvironment._factorThickness * (int) snow.ThicknessSnowDefault;
            return 0f;
        }
    }
}

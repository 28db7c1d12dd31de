/*
 * Holds the basic parameters of a scenery as a Unity asset: allowed grounds, scene radius and
 * centre, height limits, an infraction filter and a lake flag. The constructor sets the inherited
 * unusedAssetsPosition for each new instance.
 */
using TellaDor.Services.Infraction;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "BasicScenerySetting.asset", menuName = "ScenerySetting/Basic ScenerySetting", order = 2000)]
    public class BasicScenerySetting : ScenerySetting
    {
        [System.Serializable]
        public class SceneryHeight
        {
            public float min = -55f;
            public float max = 55f;
        }

        public AsphaltGroundType asphaltGround;

        public PhysicMaterial[] allowedGrounds;

        [Tooltip("Half of the upper side of the scene.")]
        public float SceneryRadius;
        public Vector3 SceneryCentre;
        public InfractionFilter InfractionFilter;
        public SceneryHeight Height;
        /// <summary>
        /// DynamicWaterManager reads this flag to decide whether to move water objects into the
        /// simulation scene.
        /// </summary>
        public bool SceneryHasLake;

        public BasicScenerySetting()
        {
            unusedAssetsPosition = new Vector3(5000, 5000, 5000);
        }
    }
}

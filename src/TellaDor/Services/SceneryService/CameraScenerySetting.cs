/*
 * Stores a scenery's camera parameters as a Unity asset: layer cull distances for normal and low
 * visibility, near and far clip values, and a list of culling distances to use.
 */
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services;
using Assets.tellador.CommonTools.Utils;
using System.Linq.Expressions;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "CameraScenerySetting.asset", menuName = "ScenerySetting/Camera Setting", order = 2000)]
    public class CameraScenerySetting : ScenerySetting
    {
        public LogicCameraLayerCullDistanceScriptable CullDistances;
        public LogicCameraLayerCullDistanceScriptable LowVisibilityCullDistances;

        /// <summary>
        /// The Range attributes bound these values only in the Inspector; code can still assign
        /// anything.
        /// </summary>
        [Space]
        [Range(0f, 200f)]
        public float Near = 0.2f;
        [Range(0f, 10000f)]
        public float Far = 1800f;
        public float LowVisibilityFar = 800;

        [Space]
        public List<CullingDistance> DistancesToUse = new List<CullingDistance>();
    }
}

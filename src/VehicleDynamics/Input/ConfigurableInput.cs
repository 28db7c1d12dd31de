/*
 * Input component whose module list comes from a serialized array instead of a reflection lookup.
 * Odin serialization hooks store the array's module entries through serializationData.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;

using UnityEngine;


namespace VehicleDynamics.Input
{
    [ShowOdinSerializedPropertiesInInspector]
    public class ConfigurableInput : BaseInput, ISerializationCallbackReceiver, ISupportsPrefabSerialization
    {
        [SerializeField]
        private BaseInputModule[] inputModules;

        /// <summary>
        /// Returns the array as is, so unlike the base lookup, no enabled filter is applied.
        /// </summary>
        protected override BaseInputModule[] GetInputModules()
        {
            return inputModules;
        }

        #region Serialization Odin

        [HideInInspector, SerializeField]
        private SerializationData serializationData;

        SerializationData ISupportsPrefabSerialization.SerializationData
        {
            get { return serializationData; }
            set { serializationData = value; }
        }

        public void OnBeforeSerialize()
        {
            UnitySerializationUtility.SerializeUnityObject(this, ref serializationData);
        }

        public void OnAfterDeserialize()
        {
            UnitySerializationUtility.DeserializeUnityObject(this, ref serializationData);
        }

        #endregion Serialization Odin
    }
}

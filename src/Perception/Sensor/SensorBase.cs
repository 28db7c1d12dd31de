using System;
using UnityEngine;

namespace Perception.Sensor
{
    /// <summary>
    /// A sensor of the vehicle perception: its owner enables it, updates it every frame and
    /// finalizes it when the scene ends.
    /// </summary>
    [Serializable]
    public abstract class SensorBase
    {
        public bool enabled = true;
        [SerializeField]
        protected Vector3 offset;

        public virtual void Update()
        {
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }

        public abstract void FinalizeInScene();
    }
}

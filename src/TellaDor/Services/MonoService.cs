using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Base of the services that live on a GameObject.
    /// </summary>
    public abstract class MonoService : MonoBehaviour, IService
    {
        private static readonly Dictionary<Type, MonoService> instances = new Dictionary<Type, MonoService>();

        public virtual string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; protected set; }
        public abstract event ServiceReady OnServiceReady;
        public abstract event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// True when another live instance of this service type was initialized before this one.
        /// </summary>
        protected bool CheckInstance()
        {
            if (instances.TryGetValue(GetType(), out var previous) && previous != null && previous != this) return true;
            instances[GetType()] = this;
            return false;
        }
    }
}

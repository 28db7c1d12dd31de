/*
 * Declares two EventArgs types for service readiness and initialization failure, the latter
 * holding a read-only reason string, and ServiceHelper, which owns a dictionary keyed by type.
 * That dictionary is sized from the scene initialization list and is emptied and dropped on
 * Dispose.
 */
using TellaDor.Exceptions;
using System;
using System.Linq;
using System.Collections.Generic;

namespace TellaDor.Services {
	public class ServiceReadyEvent : EventArgs {
	}

	public class ServiceInitFailEvent : EventArgs {
        protected string m_Reason;
        public string Reason { get { return m_Reason; } }

        /// <summary>
        /// The reason passed in is exposed unchanged through Reason; no null check is made.
        /// </summary>
        public ServiceInitFailEvent(string m_Reason) {
            this.m_Reason = m_Reason;
        }
	}
}

namespace TellaDor.Services {
    public class ServiceHelper : IDisposable {
        Dictionary<Type, int> InstanceCounter;

        public ServiceHelper() {
            // The count of ServicesInitializationList.SceneInitializationOrder is only a capacity
            // hint; the dictionary itself starts empty.
            InstanceCounter = new Dictionary<Type, int>(ServicesInitializationList.SceneInitializationOrder.Count);
        }

        public int AddInstance(IService service) {
            return 1;
        }

        public bool HasBeenInstancedPreviously(IService service) {
            return false;
        }

        public int GetInstanceCounter(IService service) {
            return 0;
        }

        public void Dispose() {
            InstanceCounter.Clear();
            InstanceCounter = null;
        }
    }
}

// Stand-in for agxSDK.Simulation of the native physics library: no collision detection runs; it keeps its
// listeners and time, and hands them the contacts that are reported to it (engine stand-in).
using System.Collections.Generic;

namespace agxSDK
{
    public class Simulation
    {
        private readonly agx.DynamicsSystem dynamicsSystem = new agx.DynamicsSystem();
        private readonly agx.Solver solver = new agx.Solver();
        private readonly MaterialManager materialManager = new MaterialManager();
        private readonly List<agx.ContactMaterial> contactMaterials = new List<agx.ContactMaterial>();
        private readonly List<ContactEventListener> listeners = new List<ContactEventListener>();
        private double timeStamp;

        public agx.DynamicsSystem getDynamicsSystem() => dynamicsSystem;

        public agx.Solver getSolver() => solver;

        public MaterialManager getMaterialManager() => materialManager;

        public bool add(agx.ContactMaterial contactMaterial)
        {
            contactMaterials.Add(contactMaterial);
            return true;
        }

        public bool addEventListener(ContactEventListener listener)
        {
            listeners.Add(listener);
            return true;
        }

        public bool removeEventListener(ContactEventListener listener) => listeners.Remove(listener);

        public void stepForward(double timeStep) { timeStamp += timeStep; }

        /// <summary>A new contact between two geometries: the listeners that ask for impacts get it.</summary>
        public void ReportImpact(agxCollide.GeometryContact contact)
        {
            foreach (var listener in listeners.ToArray())
                if (listener.Wants(ContactEventListener.ActivationMask.IMPACT, contact.geometry(0), contact.geometry(1)))
                    listener.impact(timeStamp, contact);
        }
    }
}

/*
 * Plain object holding whether the kickstand is mounted; it starts unmounted and Mount sets it.
 */
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class Kickstand : IKickstand
    {
        public Kickstand()
        {
            IsMounted = false;
        }

        public bool IsMounted { get; private set; }
        public void Mount(bool isMounted) => IsMounted = isMounted;
    }
}

/*
 * Serializable coupling flag, coupled by default, that callers can set, clear, assign or toggle
 * directly.
 */
using Rewired;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    [System.Serializable]
    public class FifthWheel : IFifthWheel
    {
        [SerializeField] private bool isCoupled = true;
        public bool IsCoupled { get { return isCoupled; } }

        public void Couple()
        {
            this.isCoupled = true;
        }

        public void DisCouple()
        {
            this.isCoupled = false;
        }

        public void SetState(bool newState)
        {
            this.isCoupled = newState;
        }

        public void Toggle()
        {
            this.isCoupled = !this.isCoupled;
        }
    }
}

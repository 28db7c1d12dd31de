using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Sits on the physics fork: reports a pallet entering or leaving the tines (trigger with the
    /// pallet tag) and any other solid contact, with its normal, so the fork stops moving into it; a
    /// solid contact while a pallet is on the tines damages the load.
    /// </summary>
    public class ForkPalletController : MonoBehaviour
    {
        [SerializeField] private string palletTag = "Pallet";

        public event Action<GameObject> OnPalletIn;
        public event Action OnPalletOut;
        public event Action<GameObject, Vector3> OnStopMovement;
        public event Action OnDamagedLoad;

        private bool palletIn;

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag(palletTag)) return;
            palletIn = true;
            OnPalletIn?.Invoke(other.gameObject);
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag(palletTag)) return;
            palletIn = false;
            OnPalletOut?.Invoke();
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (palletIn) OnDamagedLoad?.Invoke();
            if (collision.contactCount == 0) return;
            OnStopMovement?.Invoke(collision.gameObject, collision.GetContact(0).normal);
        }
    }
}

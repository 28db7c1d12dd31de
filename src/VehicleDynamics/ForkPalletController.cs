using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Sits on the physics fork: reports a pallet entering or leaving the tines (trigger with the
    /// pallet tag) and any other solid contact, with its normal, so the fork stops moving into it.
    /// </summary>
    public class ForkPalletController : MonoBehaviour
    {
        [SerializeField] private string palletTag = "Pallet";

        public event Action<GameObject> OnPalletIn;
        public event Action OnPalletOut;
        public event Action<GameObject, Vector3> OnStopMovement;

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag(palletTag)) OnPalletIn?.Invoke(other.gameObject);
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag(palletTag)) OnPalletOut?.Invoke();
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.contactCount == 0) return;
            OnStopMovement?.Invoke(collision.gameObject, collision.GetContact(0).normal);
        }
    }
}

using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A telescopic stage of a mast: it rises along its parent's up axis by its share of the arm's
    /// length.
    /// </summary>
    public class ExtensibleArm : MonoBehaviour
    {
        [SerializeField] private Transform stage;
        [SerializeField] private float lengthShare = 1f;
        private Vector3 initialPosition;
        private float armLength;

        public float ArmLength
        {
            get => armLength;
            set
            {
                armLength = value;
                if (stage != null) stage.localPosition = initialPosition + Vector3.up * value * lengthShare;
            }
        }

        private void Awake()
        {
            if (stage != null) initialPosition = stage.localPosition;
        }
    }
}

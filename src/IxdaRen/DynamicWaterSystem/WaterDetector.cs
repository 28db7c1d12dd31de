/*
 * Tracks the DynamicWater volume whose trigger this object's collider last entered and forwards
 * water-level queries to it. With no volume tracked, every query returns negative infinity, so a
 * height compared against it is never below the water.
 */
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem {
    [RequireComponent(typeof(Collider))]
    public class WaterDetector : MonoBehaviour, IDynamicWaterFieldState {

        private IDynamicWaterFluidVolume _water;

        public IDynamicWaterFluidVolume Water {
            get { return _water; }
        }

        public float GetWaterLevel(Vector3 position) {
            return _water != null
                ? _water.GetWaterLevel(position)
                : float.NegativeInfinity;
        }

        public float GetWaterLevel(float x, float y, float z) {
            return _water != null
                ? _water.GetWaterLevel(x, y, z)
                : float.NegativeInfinity;
        }

        public float GetWaterLevel(float x, float z) {
            return _water != null
                ? _water.GetWaterLevel(x, z)
                : float.NegativeInfinity;
        }

        /// <summary>
        /// A newly entered volume replaces any earlier one.
        /// </summary>
        private void OnTriggerEnter(Collider otherCollider) {
            if (otherCollider.CompareTag("DynamicWater")) {
                _water = otherCollider.gameObject.GetComponent<DynamicWater>();
            }
        }

        /// <summary>
        /// Only clears when the exiting collider is the tracked volume's, so leaving an older
        /// overlapping volume keeps the current one.
        /// </summary>
        private void OnTriggerExit(Collider otherCollider) {
            if (_water != null &&
                otherCollider.CompareTag("DynamicWater") &&
                otherCollider == _water.Collider) {
                _water = null;
            }
        }

        /// <summary>
        /// Leaves a re-enabled detector without water until the next enter event.
        /// </summary>
        private void OnDisable() {
            _water = null;
        }
    }
}

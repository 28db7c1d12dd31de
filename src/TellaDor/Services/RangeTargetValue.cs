/*
 * Holds a fixed minimum and maximum target value. Both bounds are stored exactly as given to the
 * constructor.
 */
using TellaDor.Services;

namespace TellaDor.Services {
    public class RangeTargetValue : ITargetValue {
        private float _minValue;
        private float _maxValue;

        public RangeTargetValue(float minValue, float maxValue) {
            this._minValue = minValue;
            this._maxValue = maxValue;
        }

        public float MinValue => _minValue;
        public float MaxValue => _maxValue;
    }
}

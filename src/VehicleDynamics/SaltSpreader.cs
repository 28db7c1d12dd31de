/*
 * Serializable salt spreader model. The raw input is normalised between minSpreadInput and
 * maxSpreadInput, then scaled to maxSpread while the spreader is on. That rate is integrated over
 * frame time into SpreadAccumulated. Init must run before UpdateSaltPreader because the integrator
 * is created there.
 */
using System;
using System.ComponentModel;
using UnityEngine;

namespace VehicleDynamics {
    [Serializable]
    public class SaltSpreader : ISaltSpreader {
        public event Action OnChangeSaltSpreaderStatus;
        
        [SerializeField]    private float maxSpread;
        [SerializeField]    private float maxSpreadInput;
        [SerializeField]    private float minSpreadInput;

        private TrapezoidalQuadrature integral;
        
        [DefaultValue(0f)]
        public float Input { get; private set; }
        
        [DefaultValue(false)]
        public bool IsOn { get; private set; }
        
        [DefaultValue(0f)]
        public float SpreadRate { get; private set; }
        
        [DefaultValue(0f)]
        public float SpreadAccumulated { get; private set; }

        public void SetOn(bool isOn) {
            // Repeated calls with the same state raise no event.
            if(isOn == IsOn) return;
            IsOn = isOn;
            if (OnChangeSaltSpreaderStatus != null) OnChangeSaltSpreaderStatus.Invoke();
        }

        public void Init() {
            integral = new TrapezoidalQuadrature();
        }

        public void UpdateSaltPreader() {
            SpreadRate = IsOn ? Input*maxSpread : 0;
            integral.Update(SpreadRate, Time.deltaTime);
            SpreadAccumulated = integral.SumArea;
        }

        public void SetSaltSpreaderInput(float input) {
            // InverseLerp clamps to the range 0 to 1: min 0.2, max 1 and input 0.6 give 0.5, and
            // any input below 0.2 gives 0.
            Input = Mathf.InverseLerp(minSpreadInput, maxSpreadInput, input);
        }
    }
}

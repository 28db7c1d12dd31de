/*
 * Stores the chosen priority mode and sets the excavator's swing speed rate from it: N1 passes
 * |boom| to MathUtils.Scale with ranges 0..1 and 1.0..0.8, N2 fixes 1.0, and N3 passes |arm| with
 * 1.0..1.2. The excavator comes from SetVehicle, which must run first.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class ExcavatorPriorityModes: IExcavatorPriorityModes, IVehicleReliant
    {
        #region ENUMS
        public enum Mode
        {
            N1 = 0,
            N2 = 1,
            N3 = 2
        }
        #endregion

        #region PROPERTIES
        IExcavator excavator;
        #endregion
        #region PUBLIC_METHODS
        public void SetPriorityMode (Mode mode, float swing, float boom, float arm)
        {
            // PriorityMode is stored before the rate is set, even for a value outside the three
            // cases.
            PriorityMode = mode;
            switch (mode)
            {
                case Mode.N1:
                    excavator.SetSwingSpeedRate(MathUtils.Scale(Mathf.Abs(boom), 0.0f, 1.0f, 1.0f, 0.8f));
                break;
                case Mode.N2:
                    excavator.SetSwingSpeedRate(1.0f);
                break;
                case Mode.N3:
                    excavator.SetSwingSpeedRate(MathUtils.Scale(Mathf.Abs(arm), 0.0f, 1.0f, 1.0f, 1.2f));
                break;
                default:
                break;
            }
        }

        public void SetVehicle (Vehicle vehicle)
        {
            excavator = vehicle.GetInteriorComponent<IExcavator>();
        }
        #endregion
        #region PUBLIC_ACCESSORS
        public Mode PriorityMode { get; private set; }
        #endregion
    }
}

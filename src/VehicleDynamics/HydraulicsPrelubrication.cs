/*
 * Holds the ignition blocked for timeToPrelubricate seconds while the key is at Ignite and the
 * engine isn't running, then releases it. Leaving Ignite, or the engine starting, resets the timer
 * and removes its block. Nothing happens until SetVehicle has run.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class HydraulicsPrelubrication: MonoBehaviour, IHydraulicsPrelubrication, IVehicleReliant
    {
        #region PROPERTIES
        public float timeToPrelubricate = 6f;

        IIgnitionControllerWithBlocker ignitionController;
        IEngine engine;
        bool _initialized = false;
        bool isPrelubricating = false;
        float prelubricationTime = 0f;
        #endregion
        #region PUBLIC_ACCESSORS
        public bool IsPrelubricating { get; private set; }
        #endregion

        #region PUBLIC_METHODS
        #endregion

        #region METHODS
        public void SetVehicle(Vehicle vehicle)
        {
            ignitionController = vehicle.GetInteriorComponent<IIgnitionControllerWithBlocker>();
            engine = vehicle.GetInteriorComponent<IEngine>();
            _initialized = true;
        }

        void Update()
        {
            if (_initialized)
            {
                if (ignitionController.KeyStatus == IgnitionState.Ignite && !engine.IsWorking())
                {
                    if (prelubricationTime < timeToPrelubricate)
                    {
                        // Blocks only if no other blocker already holds the ignition; in that case
                        // the timer still runs but IsPrelubricating stays false.
                        if (!IsPrelubricating && !ignitionController.IsBlocked)
                        {
                            ignitionController.SetBlocked(this, true);
                            IsPrelubricating = true;
                        }

                        prelubricationTime += Time.deltaTime;
                    }
                    else
                    {
                        // Once the timer reaches the limit, the block is lifted and the timer
                        // stops growing, so the block is not reapplied until the key leaves
                        // Ignite. With the default 6 s at 60 fps, that takes about 360 frames.
                        if (IsPrelubricating)
                        {
                            ignitionController.SetBlocked(this, false);
                            IsPrelubricating = false;
                        }
                    }
                }
                else
                {
                    if(IsPrelubricating)
                    {
                        ignitionController.SetBlocked(this, false);
                        IsPrelubricating = false;
                    }

                    prelubricationTime = 0f;
                }
            }
        }
        #endregion
    }
}

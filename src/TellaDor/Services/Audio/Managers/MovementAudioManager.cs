/*
 * Starts one movement loop chosen by the serialized vehicle type. Each frame after that, it sends
 * a Pitch parameter based on how far the vehicle body is tilted. InitManager reaches the physics
 * base through the Vehicle type, and UpdateManager does nothing while that base is null.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class MovementAudioManager : BaseAudioManager
    {
        /// <summary>
        /// In InitManager, Bus and Truck have their own events, and Car falls through to the
        /// generic Movement event.
        /// </summary>
        public enum VehicleMovementType
        {
            Truck = 0,
            Bus = 1,
            Car = 2
        }
        
        [SerializeField]
        private VehicleMovementType type;
        
        [Inject] private IVehicleService vehicleService;
        
        private IVehicle vehicle;
        private VehiclePhysics.VehicleBase vehicleBase; 

        private PlayingAudioId movementAudio = null;
        private float maxR; 

        protected override void InitManager()
        {
            vehicleBase = (vehicleService.MainVehicle.Dynamics as Vehicle).VehicleBase;
            vehicle = vehicleService.MainVehicle.Dynamics;
            if (type == VehicleMovementType.Bus)
                movementAudio = PlayEvent(AudioConstants.Event.Movement_Bus, vehicleService.MainVehicle.Model3D);
            else if (type == VehicleMovementType.Truck)
                movementAudio = PlayEvent(AudioConstants.Event.Movement_Truck, vehicleService.MainVehicle.Model3D);
            else
                movementAudio = PlayEvent(AudioConstants.Event.Movement, vehicleService.MainVehicle.Model3D);
        }

        protected override void UpdateManager()
        {
            if (ObjectUtil.IsNull(vehicleBase))
                return;

            //Pitch rotation
            float zAngle = vehicleBase.transform.rotation.eulerAngles.z; 
            // Euler angles arrive in the 0–360 range. Subtracting 360 above 180 gives a signed
            // angle, and the sign is then dropped; for example, 350° becomes -10 and then 10.
            if (zAngle > 180) { 
               zAngle -= 360; 
            }
            float Rz = zAngle;
            if (Rz < 0) Rz *= -1; 
            //Roll rotation
            float xAngle = vehicleBase.transform.rotation.eulerAngles.x; 
            if (xAngle > 180) { 
               xAngle -= 360; 
            }
            float Rx = xAngle;
            if (Rx < 0) Rx *= -1;

            // The larger tilt of the two axes is used; for example, z 10° and x 20° gives 20.
            if (Rx > Rz) Rz = Rx;

            // Below 10 km/h the parameter is forced to 0. Above it, 0–45° maps to 0–1, so a 20°
            // tilt gives about 0.44.
            if (vehicle.VehicleRigidbody.SpeedInKilometersPerHour() > 10f)
                globalAudioService.SetValue(AudioConstants.Parameters.Pitch, 
                                            MathUtils.Scale(Rz, 0, 45f, 0f, 1f));
            else globalAudioService.SetValue(AudioConstants.Parameters.Pitch, 0);
        }

        protected override void FinalizeManager()
        {
            if (ObjectUtil.IsNotNull(movementAudio))
            {
                // The loop is stopped only if one was started, and the handle is then cleared.
                StopEvent(movementAudio, true);
                movementAudio = null;
            }
            base.FinalizeManager();
        }
    }
}

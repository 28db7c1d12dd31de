using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The trainee's vehicle as another station of the session sees it: its graphic copy.
    /// </summary>
    public class RemoteMotorVehicle
    {
        public GameObject GraphicVehicle { get; private set; }

        public RemoteMotorVehicle(GameObject graphicVehicle)
        {
            GraphicVehicle = graphicVehicle;
        }
    }
}

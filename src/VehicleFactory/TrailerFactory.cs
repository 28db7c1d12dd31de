/*
 * Trailer factory that adds the front joint to VehicleFactory, fetched as a JointDescriptor from
 * the trailer piece collection's frontJointPrefab.
 */
using Zenject;

namespace VehicleFactory
{
    public class TrailerFactory : VehicleFactory
    {
        private readonly TrailerPieceCollection trailer;

        public TrailerFactory (TrailerPieceCollection trailer, ParsedSettings parsedSettings, VehicleDynamics.SerializedSettings serializedSettings, DiContainer container)
            : base (trailer, parsedSettings, serializedSettings, container)
        {
            this.trailer = trailer;
        }

        public JointDescriptor InstantiateFrontJoint ()
        {
            return trailer.frontJointPrefab.Get<JointDescriptor>();
        }
    }
}

/*
 * Bridges a motor grader's physics components to normalized readouts and to integer input slots on
 * the vehicle's data bus. Readouts map each joint's current angle or position from its min..max
 * range onto 0..1, and visual rotations come straight from the visual-elements component. Every
 * setter converts its float input with a factor of 10000 and writes it to a fixed slot in the same
 * data channel, where the physics side picks it up. SetVehiclePhysics must run before any member
 * is used, because all of them read the components and data bus it binds.
 */
using VehiclePhysics;
using VehiclePhysics.Specialized;
using UnityEngine;
using UnityEngine.Assertions;

namespace VehicleDynamics
{
    public class Motograder : IMotograder, IVehiclePhysicsReliant
    {
        /// <summary>
        /// Each normalized readout gives 0 at the joint's configured minimum and 1 at its maximum,
        /// through MathUtils.Scale.
        /// </summary>
        public float ArticulationNormalizedPosition => MathUtils.Scale(_motorGraderControl.articulation.angle, _motorGraderControl.articulation.minAngle,
            _motorGraderControl.articulation.maxAngle, 0f, 1f);

        public float DrawbarShiftNormalizedPosition => MathUtils.Scale(_motorGraderControl.drawbarShift.position, _motorGraderControl.drawbarShift.minPosition,
            _motorGraderControl.drawbarShift.maxPosition, 0f, 1f);

        public float CircleNormalizedPosition => MathUtils.Scale(_motorGraderControl.circleRotation.angle, _motorGraderControl.circleRotation.minAngle,
            _motorGraderControl.circleRotation.maxAngle, 0f, 1f);

        public float MolboardTipNormalizedPosition => MathUtils.Scale(_motorGraderControl.moldboardTip.angle, _motorGraderControl.moldboardTip.minAngle,
            _motorGraderControl.moldboardTip.maxAngle, 0f, 1f);

        public float MoldboardSideShiftNormalizedPosition => MathUtils.Scale(_motorGraderControl.moldboardSideShift.position,
            _motorGraderControl.moldboardSideShift.minPosition, _motorGraderControl.moldboardSideShift.maxPosition, 0f, 1f);


        /// <summary>
        /// Unlike the other readouts this one reads from the data bus, converting the stored
        /// integer back to a float with the same 10000 factor the setters use.
        /// </summary>
        public float SteerNormalizedPosition
        {
            get
            {
                const int steer_data_index_in_packet = 0;
                const int steer_data_index_in_packet2 = 0;

                int intPosition = _vehicle.data.Get(steer_data_index_in_packet, steer_data_index_in_packet2);

                return intPosition.ODBII2Float(10000f);
            }
        }

        public Quaternion ArticulationBaseRotation => _motorGraderVisualElements.articulationBase.rotation;

        public Quaternion FrontChassisBaseRotation => _motorGraderVisualElements.frontChassisBase.rotation;

        public Quaternion FrontLeftWheelRotation => _motorGraderVisualElements.frontWheelLeftBase.rotation;

        public Quaternion FrontRightWheelRotation => _motorGraderVisualElements.frontWheelRightBase.rotation;

        public Quaternion BodyWheelsLeftBaseRotation => _motorGraderVisualElements.bodyWheelsLeftBase.rotation;

        public Quaternion BodyWheelsRightBaseRotation => _motorGraderVisualElements.bodyWheelsRightBase.rotation;

        public Quaternion CircleBaseRotation => _motorGraderVisualElements.circleBase.rotation;

        public Quaternion StructureBaseRotation => _motorGraderVisualElements.structureBase.rotation;

        /// <summary>
        /// Returns the joint's other anchor, so the cylinder end is the body the drawbar joint
        /// connects to.
        /// </summary>
        public Transform BucketCenterCylinder => _motorGraderControl.drawbarShift.joint.otherAnchor;

        public Transform BucketCenterPiston => _motorGraderControl.drawbarShift.joint.transform;

        public Quaternion MoldboardTipRotation => _motorGraderVisualElements.moldboardBase.rotation;

        public Vector3 MoldboardSideShiftPosition => _motorGraderVisualElements.moldboardBase.position;

        public bool InputsBlocked { get; set; }

        private MotorGraderControl _motorGraderControl;
        private MotorGraderVisualElements _motorGraderVisualElements;
        private VehicleBase _vehicle;

        /// <summary>
        /// Only the control component is asserted; the visual-elements component is fetched without
        /// a check, and the rotation properties depend on it being present.
        /// </summary>
        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            _vehicle = vehiclebase;

            _motorGraderControl = _vehicle.GetComponent<MotorGraderControl>();
            _motorGraderVisualElements = _vehicle.GetComponent<MotorGraderVisualElements>();
            Assert.IsNotNull(_motorGraderControl);
        }

        /// <summary>
        /// All setters below write to channel 3; only the second index differs, so changing one
        /// slot index redirects that input to another function on the bus.
        /// </summary>
        public void SetArticulationInput(float input)
        {
            const int articulation_data_index_in_packet = 3;
            const int articulation_data_index_in_packet2 = 0;

            int intValue = input.Float2ODBII(10000f);
            _vehicle.data.Set(articulation_data_index_in_packet, articulation_data_index_in_packet2, intValue);
        }

        /// <summary>
        /// Writes 1 or 0 directly, without the float conversion used for analog inputs.
        /// </summary>
        public void SetArticulationAutoCenterInput(bool autocenter)
        {
            const int articulationAutoCenter_data_index_in_packet = 3;
            const int articulationAutoCenter_data_index_in_packet2 = 1;

            _vehicle.data.Set(articulationAutoCenter_data_index_in_packet, articulationAutoCenter_data_index_in_packet2, autocenter ? 1 : 0);
        }

        public void SetFrontWheelsLeanInput(float input)
        {
            const int frontWheelsLean_data_index_in_packet = 3;
            const int frontWheelsLean_data_index_in_packet2 = 2;

            int intValue = input.Float2ODBII(10000f);
            _vehicle.data.Set(frontWheelsLean_data_index_in_packet, frontWheelsLean_data_index_in_packet2, intValue);
        }

        public void SetLeftLiftCylinderInput(float input)
        {
            const int liftLeft_data_index_in_packet = 3;
            const int liftLeft_data_index_in_packet2 = 3;

            int intValue = input.Float2ODBII(10000f);
            _vehicle.data.Set(liftLeft_data_index_in_packet, liftLeft_data_index_in_packet2, intValue);
        }

        public void SetRightLiftCylinderInput(float input)
        {
            const int liftRight_data_index_in_packet = 3;
            const int liftRight_data_index_in_packet2 = 5;

            int intValue = input.Float2ODBII(10000f);
            _vehicle.data.Set(liftRight_data_index_in_packet, liftRight_data_index_in_packet2, intValue);
        }

        public void SetDrawbarShiftInput(float input)
        {
            const int drawbarShift_data_index_in_packet = 3;
            const int drawbarShift_data_index_in_packet2 = 7;

            int intValue = input.Float2ODBII(10000f);
            _vehicle.data.Set(drawbarShift_data_index_in_packet, drawbarShift_data_index_in_packet2, intValue);
        }

        public void SetCircleRotationInput(float input)
        {
            const int circleRotation_data_index_in_packet = 3;
            const int circleRotation_data_index_in_packet2 = 8;

            int intValue = input.Float2ODBII(10000f);
            _vehicle.data.Set(circleRotation_data_index_in_packet, circleRotation_data_index_in_packet2, intValue);
        }

        public void SetMoldboardTipInput(float input)
        {
            const int moldboardTip_data_index_in_packet = 3;
            const int moldboardTip_data_index_in_packet2 = 9;

            int intValue = input.Float2ODBII(10000f);
            _vehicle.data.Set(moldboardTip_data_index_in_packet, moldboardTip_data_index_in_packet2, intValue);
        }

        public void SetMoldboardSideShiftInput(float input)
        {
            const int moldboardSideShift_data_index_in_packet = 3;
            const int moldboardSideShift_data_index_in_packet2 = 10;

            int intValue = input.Float2ODBII(10000f);
            _vehicle.data.Set(moldboardSideShift_data_index_in_packet, moldboardSideShift_data_index_in_packet2, intValue);
        }
    }
}

/*
 * Copies every frame the world position and rotation of each forklift physics part onto the
 * matching visual part in the front-fork descriptor. Both component references are fetched once in
 * InitWithDependencies, which must run before OnUpdate. The outer fork nails are synced only when
 * the physics map provides both of them.
 */
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.Descriptors.Algoryx;

namespace TellaDor.Vehicles
{
    public class AGXForkliftPartsHandler : BaseUserVehicleBehaviour
    {
        private AGXFrontForkPartsDescriptor _frontForkPartsDescriptor;
        private ForkliftPhysics2VisualMap _forkliftPhysics2Visual;

        /// <summary>
        /// Computed once at init, so outer nails added to the map later are not picked up.
        /// </summary>
        private bool _hasDoubleFork;
        
        public override void InitWithDependencies(IContainer container) {
            _frontForkPartsDescriptor = container.GetVehicleComponent<AGXFrontForkPartsDescriptor>();
            _forkliftPhysics2Visual = container.GetVehicleComponent<ForkliftPhysics2VisualMap>();
            // Both outer parents must be present; when only one is set, the outer nails are
            // skipped entirely.
            _hasDoubleFork = _forkliftPhysics2Visual.OuterLeftForkNailParent != null && _forkliftPhysics2Visual.OuterRightForkNailParent != null;
        }

        public override void OnUpdate() {
            base.OnUpdate();
            // Positions are written in world space, one part at a time, from each matching parent
            // in the physics map.
            _frontForkPartsDescriptor.Chasis.transform.position = _forkliftPhysics2Visual.ChasisParent.position;
            _frontForkPartsDescriptor.Back.transform.position = _forkliftPhysics2Visual.BackParent.position;
            _frontForkPartsDescriptor.LeftForkNail.transform.position = _forkliftPhysics2Visual.LeftForkNailParent.position;
            _frontForkPartsDescriptor.RightForkNail.transform.position = _forkliftPhysics2Visual.RightForkNailParent.position;
            _frontForkPartsDescriptor.ExtColumn.transform.position = _forkliftPhysics2Visual.ExtColumnParent.position;
            _frontForkPartsDescriptor.IntColumn.transform.position = _forkliftPhysics2Visual.IntColumnParent.position;
            _frontForkPartsDescriptor.MidColumn.transform.position = _forkliftPhysics2Visual.MidColumnParent.position;
            if (_hasDoubleFork) {
                _frontForkPartsDescriptor.OuterLeftForkNail.transform.position = _forkliftPhysics2Visual.OuterLeftForkNailParent.position;
                _frontForkPartsDescriptor.OuterRightForkNail.transform.position = _forkliftPhysics2Visual.OuterRightForkNailParent.position;
            }
            // Rotations are copied in a second pass after all positions, using the same part
            // pairing.
            _frontForkPartsDescriptor.Chasis.transform.rotation = _forkliftPhysics2Visual.ChasisParent.rotation;
            _frontForkPartsDescriptor.Back.transform.rotation = _forkliftPhysics2Visual.BackParent.rotation;
            _frontForkPartsDescriptor.LeftForkNail.transform.rotation = _forkliftPhysics2Visual.LeftForkNailParent.rotation;
            _frontForkPartsDescriptor.RightForkNail.transform.rotation = _forkliftPhysics2Visual.RightForkNailParent.rotation;
            _frontForkPartsDescriptor.ExtColumn.transform.rotation = _forkliftPhysics2Visual.ExtColumnParent.rotation;
            _frontForkPartsDescriptor.IntColumn.transform.rotation = _forkliftPhysics2Visual.IntColumnParent.rotation;
            _frontForkPartsDescriptor.MidColumn.transform.rotation = _forkliftPhysics2Visual.MidColumnParent.rotation;
            if (_hasDoubleFork) {
                _frontForkPartsDescriptor.OuterLeftForkNail.transform.rotation = _forkliftPhysics2Visual.OuterLeftForkNailParent.rotation;
                _frontForkPartsDescriptor.OuterRightForkNail.transform.rotation = _forkliftPhysics2Visual.OuterRightForkNailParent.rotation;
            }
            // The loop count comes from the physics map, so the descriptor needs at least that
            // many wheels. Each wheel's position and rotation are copied together.
            for (int i = 0; i < _forkliftPhysics2Visual.Wheels.Count; i++) {
                _frontForkPartsDescriptor.Wheels[i].position = _forkliftPhysics2Visual.Wheels[i].position;
                _frontForkPartsDescriptor.Wheels[i].rotation = _forkliftPhysics2Visual.Wheels[i].rotation;
            }
        }
    }
}

using TellaDor.Vehicles;

namespace VehicleDynamics
{
    /// <summary>
    /// The forklift model's fork animation: the height the lifter has raised the fork to.
    /// </summary>
    public class ForkliftAnimationHandler : BaseUserVehicleBehaviour
    {
        private ILifter _lifter;

        public float ForkHeightInCms => _lifter == null ? 0f : _lifter.LiftValue * 100f;

        public override void InitWithDependencies(IContainer container)
        {
            _lifter = container.GetVehicleComponent<ILifter>();
        }
    }
}

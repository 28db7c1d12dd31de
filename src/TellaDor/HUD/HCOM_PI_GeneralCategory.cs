/*
 * Instructor category component with no behaviour of its own; it only forwards initialize and show
 * to InstructorHComponent.
 */
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class HCOM_PI_GeneralCategory : InstructorHComponent
    {
        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

        }
    }
}

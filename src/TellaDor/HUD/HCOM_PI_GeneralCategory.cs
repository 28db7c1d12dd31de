using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TellaDor.Configuration;
using TellaDor.Data.HUD;
using TellaDor.SimulatorModes;
using Paradox.TelemetryFile.Scene;
using Paradox.TelemetryFile.MovingObject;
using PlayerAvatar;
using TellaDor.Cameras;
using TellaDor.Exercises;
using TellaDor.Replay;
using TellaDor.Service;
using VehicleDynamics;

namespace TellaDor.HUD
{
    /// <summary>
    /// Category component with no behaviour of its own beyond the base show and init.
    /// </summary>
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

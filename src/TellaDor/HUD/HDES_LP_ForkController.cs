using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The forklift's fork lamps (tilt, lift, side and forward shift) and the picture of each
    /// forklift model.
    /// </summary>
    public class HDES_LP_ForkController : AbstractHComponentDescriptor
    {
        public Image TiltInput;
        public Image LiftInput;
        public Image SideShifter;
        public Image ForwardShifter;
        public Image Selrozo8FGVehicle;
        public Image StillFMX20Vehicle;
    }
}

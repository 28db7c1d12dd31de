using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor obstacle distance choice: immediate, easy and difficult.
    /// </summary>
    public class HDES_PI_DistanceObstacles : AbstractHComponentDescriptor
    {
        public Selectable immediateDistanceButton;
        public Selectable easyDistanceButton;
        public Selectable difficultDistanceButton;
    }
}

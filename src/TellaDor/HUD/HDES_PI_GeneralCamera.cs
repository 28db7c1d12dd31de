using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The instructor's camera panel: the PI and PO view buttons (next student camera, next
    /// instructor camera, free and driving camera), the clone toggle and the minimap toggle. The
    /// instructor buttons and the minimap entry are optional.
    /// </summary>
    public class HDES_PI_GeneralCamera : AbstractHComponentDescriptor
    {
        public Selectable NextStudentCameraPISelectable;
        public Selectable NextStudentCameraPOSelectable;
        public Selectable NextInstructorCameraPISelectable;
        public Selectable NextInstructorCameraPOSelectable;
        public Selectable FreeCameraPISelectable;
        public Selectable FreeCameraPOSelectable;
        public Selectable DrivingCameraPISelectable;
        public Selectable DrivingCameraPOSelectable;
        public Selectable CloneCameraSelectable;
        public Selectable MinimapSelectable;
    }
}

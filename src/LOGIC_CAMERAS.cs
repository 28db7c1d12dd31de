/// <summary>
/// The role of a logic camera setting.
/// </summary>
public enum LOGIC_CAMERAS
{
    MAIN,
    EXTERNAL,
    VR,
    OTHER,
    PI,
    PI_EXTERNAL,
    PO,
    PO_EXTERNAL,
    PI_DRIVING_REPLAY,
    PO_DRIVING_REPLAY,
}

/// <summary>
/// The kind of scene a logic camera layer renders.
/// </summary>
public enum LOGIC_CAMERA_LAYER_TYPE
{
    LAYER_ENVIRONMENT,
    LAYER_EFFECTS,
    LAYER_GLOBAL,
    LAYER_VEHICLE,
}

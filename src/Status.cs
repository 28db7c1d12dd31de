/// <summary>
/// The state of a VR interactable widget.
/// </summary>
public enum Status
{
    NORMAL,
    HOVER,
    CLICKED,
    SHUTDOWN
}

/// <summary>
/// Two modes for closing popups, ALL and LAST.
/// </summary>
public enum POPUP_CLOSE_MODE
{
    ALL,
    LAST
}

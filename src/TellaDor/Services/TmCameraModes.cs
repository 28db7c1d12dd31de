namespace TellaDor.Services
{
    /// <summary>
    /// The training manager editor camera's modes. The tree names none of them; the editor's
    /// camera carries a fly and an orthographic camera component.
    /// </summary>
    public enum TmCameraModes
    {
    }
}

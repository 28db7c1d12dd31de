namespace TellaDor.Services
{
    /// <summary>
    /// Which input maps and which layout (Instructor, Driving, Menu) are enabled.
    /// </summary>
    public interface IInputMapService
    {
        bool IsLayoutEnabled(string layout);
        void SetLayoutEnabled(string layout);
        void SetMapEnabled(string category, bool enabled);
        void SetKeyboardMapEnabled(bool enabled);
        void SetMouseMapEnabled(bool enabled);
    }
}

namespace TellaDor.Services
{
    /// <summary>
    /// The scenery's dumpers: emptied by the user or set to a load level.
    /// </summary>
    public interface ISceneryCargoManager
    {
        void SetDumpersEmptyFromUser();
        void SetDumpersLoadLevel0();
        void SetDumpersLoadLevel25();
        void SetDumpersLoadLevel50();
        void SetDumpersLoadLevel75();
        void SetDumpersLoadLevel100();
    }
}

namespace TellaDor.Services
{
    /// <summary>
    /// The training manager editor's scene: it watches a script opened in an outside editor and
    /// brings its changes back into the script's field.
    /// </summary>
    public interface ITrainingManagerEditorSceneService
    {
        void StartCheckingHash(string scriptPath, TMPro.TMP_InputField field);
    }
}

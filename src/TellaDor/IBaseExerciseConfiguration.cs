namespace TellaDor
{
    /// <summary>
    /// An exercise as its file describes it.
    /// </summary>
    public interface IBaseExerciseConfiguration
    {
    }
}

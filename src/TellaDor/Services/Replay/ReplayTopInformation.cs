namespace TellaDor.Services.Replay
{
    /// <summary>
    /// The leading parts of a replay file: version, session header and exercise.
    /// </summary>
    public class ReplayTopInformation
    {
        public ReplayVersion version;
        public SessionInfo header;
        public ReplayExercise exercise;
    }
}

using System.IO;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Plays one recorder's data back on the replayed object.
    /// </summary>
    public interface IReplayPlayer
    {
        void InitPlayer();
        /// <summary>
        /// Reads this recorder's data, up to its end mark, and builds the timeline up to lastIndex.
        /// </summary>
        void LoadData(BinaryReader reader, int lastIndex);
        void FinishInitialization();
        void Play(int index);
        void RewindTo(int index);
        void Pause();
        void Unpause();
    }
}

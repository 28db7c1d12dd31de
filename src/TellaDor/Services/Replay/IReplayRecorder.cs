using System;
using System.IO;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records one part of an object's state into its own stream, on the frames that are a
    /// multiple of its rate.
    /// </summary>
    public interface IReplayRecorder
    {
        int Rate { get; }
        MemoryStream RecordStream { get; }
        void Record(int index);
        /// <summary>
        /// Raised when the recorder ends before the recording does (its object is destroyed); its
        /// stream is complete then.
        /// </summary>
        event Action<IReplayRecorder> OnDispose;
    }
}

using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Base of the players: reads its recorder's default data, then (index, sample) pairs up to
    /// -1, and keeps one sample a frame (RecordData). Play, RewindTo, Pause and Unpause apply it.
    /// </summary>
    public abstract class ReplayBasePlayer<T> : MonoBehaviour, IReplayPlayer where T : ReplayBaseData, new()
    {
        protected ReplayDataCollection<T> RecordData { get; } = new ReplayDataCollection<T>();

        public virtual void InitPlayer()
        {
        }

        public virtual void LoadDefaultData(BinaryReader reader)
        {
        }

        public void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                var data = NewData();
                data.Read(reader);
                RecordData.Add(index, data);
            }
            FinishTimeline(lastIndex);
        }

        /// <summary>
        /// An empty sample to read a record into; one of several values is made with the count its
        /// recorder wrote in its default data.
        /// </summary>
        protected virtual T NewData()
        {
            return new T();
        }

        /// <summary>
        /// One sample a frame, frames between two samples interpolated; a recorder that wrote no
        /// sample leaves an empty timeline.
        /// </summary>
        protected virtual void FinishTimeline(int lastIndex)
        {
            if (RecordData.GetEventsList().Count == 0) RecordData.FinishTimelineEvents(lastIndex, null);
            else RecordData.FinishTimeline(lastIndex);
        }

        public virtual void FinishInitialization()
        {
        }

        public virtual void Play(int index)
        {
        }

        public virtual void RewindTo(int index)
        {
            Play(index);
        }

        public virtual void Pause()
        {
        }

        public virtual void Unpause()
        {
        }

        protected abstract void DoDestroy();

        private void OnDestroy()
        {
            DoDestroy();
        }
    }
}

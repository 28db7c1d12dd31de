using System;
using System.IO;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Base of the recorders. A recorder is added to an object by AddRecorder and records only
    /// where ShouldAddRecorder finds what it samples; it is then injected and its stream starts
    /// with its id (int16) and its default data. Each record is the frame index (int32) and a
    /// sample; Dispose may end the stream with a last record.
    /// </summary>
    public abstract class ReplayBaseRecorder : MonoBehaviour, IReplayRecorder
    {
        public abstract RecorderID ID { get; }
        public RecordStatus Status { get; protected set; } = RecordStatus.Ready;
        public int Rate { get; protected set; }
        public MemoryStream RecordStream { get; private set; }
        protected BinaryWriter Writer { get; private set; }
        /// <summary>
        /// True until the first frame that the recorder is ready on has been offered to it.
        /// </summary>
        protected bool FirstFrame { get; private set; } = true;
        protected int MemoryReservationInKiloBytes { get; set; }
        /// <summary>
        /// The index of the last record written.
        /// </summary>
        protected int lastIndex;
        /// <summary>
        /// Where the scenery parks the objects it does not use.
        /// </summary>
        protected Vector3 unusedAssetsPosition;

        public event Action<IReplayRecorder> OnDispose;

        /// <summary>
        /// Adds a recorder of the type to the object, injected by the container. One that finds
        /// nothing to record on the object is removed again before it is injected.
        /// </summary>
        public static T AddRecorder<T>(GameObject go, DiContainer container) where T : ReplayBaseRecorder
        {
            var recorder = go.AddComponent<T>();
            recorder.DefaultConfiguration();
            if (!recorder.ShouldAddRecorder())
            {
                DestroyImmediate(recorder);
                return null;
            }
            container.Inject(recorder);
            recorder.RecordStream = new MemoryStream(recorder.MemoryReservationInKiloBytes * 1024);
            recorder.Writer = new BinaryWriter(recorder.RecordStream);
            recorder.Writer.Write((short)recorder.ID);
            recorder.Init();
            recorder.WriteDefaultData();
            return recorder;
        }

        public virtual bool ShouldAddRecorder()
        {
            return true;
        }

        /// <summary>
        /// Records every frame, in a small stream.
        /// </summary>
        public virtual void DefaultConfiguration()
        {
            Rate = 1;
            MemoryReservationInKiloBytes = 16;
        }

        protected abstract void Init();
        protected abstract void WriteDefaultData();
        protected abstract void DoRecord();
        protected abstract bool HasToRecord();

        protected virtual void Dispose()
        {
        }

        public void Record(int index)
        {
            if (Status != RecordStatus.Ready) return;
            if (HasToRecord())
            {
                Writer.Write(index);
                DoRecord();
                lastIndex = index;
            }
            FirstFrame = false;
        }

        private void OnDestroy()
        {
            if (RecordStream == null) return;
            if (Status == RecordStatus.Ready && !FirstFrame) Dispose();
            OnDispose?.Invoke(this);
        }
    }
}

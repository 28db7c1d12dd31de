/*
 * Records one GameObject into an in-memory buffer. The constructor writes the object's GUID and
 * instance ID, attaches recorders through ReplayResolver and groups the enabled ones by Rate.
 * Record runs the groups whose rate fits the frame index. ToFile appends each recorder's stream
 * with a -1 end mark, then END_GAMEOBJECT as an Int16, and copies the buffer into the target
 * writer. A recorder disposed earlier writes its data at the moment it is disposed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using TellaDor.Services.Registry;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayRecordController {

        private GameObject replayGo;
        private MemoryStream memoryStream;
        private BinaryWriter writer;
        /// <summary>
        /// recorderKeys[i] is the rate shared by every recorder in recorders[i], so the two lists
        /// must stay parallel.
        /// </summary>
        private readonly List<int> recorderKeys = new List<int>();
        private readonly List<List<IReplayRecorder>> recorders = new List<List<IReplayRecorder>>();

		/// <summary>
		/// PI picks RecordResolvePI instead of RecordResolve. The base info is written before any
		/// recorder data, so it leads the buffer.
		/// </summary>
		public ReplayRecordController(GameObject replayGo, DiContainer container, bool PI = false) {
            this.replayGo = replayGo;
            InitWriter();
            WriteGoBaseInfo();
            if(PI)
                ReplayResolver.RecordResolvePI(replayGo, container);
            else
                ReplayResolver.RecordResolve(replayGo, container);
            LoadRecorders(replayGo);
        }

        public void Record(int index)
        {
            int recorderKey = 0;
            for(int i = 0; i < recorderKeys.Count; i++)
            {
                recorderKey = recorderKeys[i];
                // A group runs only on indices that MathUtils.IsMultipleOf accepts for its rate.
                if (!MathUtils.IsMultipleOf(index, recorderKey))
                    continue;

                for (int j = 0; j < recorders[i].Count; j++)
                {
                    recorders[i][j].Record(index);
                }
            }
        }

        public void ToFile(BinaryWriter file, bool close = true)
        {
            FinishStream();
            // ToArray copies the whole buffer, whatever the stream position.
            file.Write(memoryStream.ToArray());
            if(close)
            Close();
        }

        private void LoadRecorders(GameObject replayGo)
        {
            // Only recorders on this object are gathered, not those on its children. Recorders
            // disabled at this point are skipped and are never added later.
            var recorderArray = replayGo.GetComponents<ReplayBaseRecorder>();
            for (int i = 0; i < recorderArray.Length; i++)
            {
                if(!recorderArray[i].enabled)
                    continue;
                if (!recorderKeys.Contains(recorderArray[i].Rate))
                {
                    recorderKeys.Add(recorderArray[i].Rate);
                    recorders.Add(new List<IReplayRecorder>());
                }
                // The dispose handler lets a recorder write its data and leave its group before
                // ToFile runs.
                recorderArray[i].OnDispose += OnDisposeRecorder;
                recorders[recorderKeys.IndexOf(recorderArray[i].Rate)].Add(recorderArray[i]);
            }
        }

        private void InitWriter()
        {
            memoryStream = new MemoryStream();
            writer = new BinaryWriter(memoryStream);
        }

        private void WriteGoBaseInfo()
        {
            var registrable = replayGo.GetComponent<RegistrableIdentity>();
            writer.Write(registrable.GUID);
            writer.Write(registrable.InstanceID);
        }

        private void OnDisposeRecorder(IReplayRecorder recorder)
        {
            // Writing now and then removing the recorder keeps FinishStream from writing its data
            // a second time.
            FinishRecorder(recorder.RecordStream);
            recorders[recorderKeys.IndexOf(recorder.Rate)].Remove(recorder);
        }

        private void FinishRecorder(MemoryStream stream)
        {
            writer.Write(stream.ToArray());
            // Writes an Int32 -1 after each recorder's bytes as its end mark.
            writer.Write(-1);
        }

        private void FinishStream()
        {
            foreach (var recorderList in recorders)
            {
                foreach (var recorder in recorderList)
                {
                    // Handlers are detached first, so no recorder can trigger a second write
                    // during or after this pass.
                    recorder.OnDispose -= OnDisposeRecorder;
                    FinishRecorder(recorder.RecordStream);
                }
            }
            // Written as Int16 because ReplayPlayerController reads recorder ids with ReadInt16
            // and stops on this one.
            writer.Write((short)RecorderID.END_GAMEOBJECT);
        }

        /// <summary>
        /// After Close the controller holds no writer, so ToFile can't run again.
        /// </summary>
        private void Close()
        {
            replayGo = null;
            writer.Flush();
            writer.Close();
            memoryStream.Flush();
            memoryStream.Close();
            writer = null;
            memoryStream = null;
        }
    }
}

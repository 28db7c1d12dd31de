/*
 * Applies recorded light states to the data bus and raises per-light events, only for lights whose
 * state changed since the last played record. LoadDefaultData reads the 16-bit entry count that
 * heads the data, and NewData builds empty records of that size.
 */
using System;
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Plays back the user vehicle's lights in a replay: writes them to the replay data bus and
    /// tells the dipped, main beam and front fog lights' listeners when they change.
    /// </summary>
    public class ReplayUserVehicleLightsPlayer : ReplayBasePlayer<ReplayMultipleBoolData>
    {
        [Inject] private IDataBusService dataBus;

        public event Action<DataBusObject> OnDipLights;
        public event Action<DataBusObject> OnBeamLights;
        public event Action<DataBusObject> OnFrontFogLights;

        private int count;
        private ReplayMultipleBoolData played;

        public override void LoadDefaultData(BinaryReader reader)
        {
            count = reader.ReadInt16();
        }

        protected override ReplayMultipleBoolData NewData()
        {
            return new ReplayMultipleBoolData(count);
        }

        public override void Play(int index)
        {
            // Nothing happens when the index has no record, when the record is null, or when it
            // equals the one already played.
            if (!RecordData.TryGet(index, out var data) || data == null || data.Equals(played)) return;
            var lights = ReplayUserVehicleLightsRecorder.Lights;
            // Entry i is taken as the state of ReplayUserVehicleLightsRecorder.Lights[i], and the
            // loop stops at the shorter of the two.
            for (int i = 0; i < lights.Length && i < data.Status.Count; i++)
            {
                // Before any record has been played every entry is applied; afterwards only
                // entries that differ from the played record are.
                if (played != null && played.Status[i] == data.Status[i]) continue;
                dataBus.Write(lights[i], data.Status[i]);
                var light = new DataBusObject(lights[i], data.Status[i]);
                // The key BeamLights raises OnDipLights and FullBeamLights raises OnBeamLights;
                // other keys are written to the bus with no event.
                if (lights[i] == DataBusKey.BeamLights) OnDipLights?.Invoke(light);
                else if (lights[i] == DataBusKey.FullBeamLights) OnBeamLights?.Invoke(light);
                else if (lights[i] == DataBusKey.FrontFogLights) OnFrontFogLights?.Invoke(light);
            }
            played = data;
        }

        protected override void DoDestroy()
        {
        }
    }
}

/*
 * Replays every traffic light under the object. InitPlayer finds the lights and disables each
 * one's own behaviour, so that only recorded frames drive them. LoadDefaultData reads the frame
 * size and NewData builds frames of that size. Play gives light i the recorded light type, current
 * time and barrier angle (RotX) from entry i.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Shows the recorded light, seconds left and barrier angle on each traffic light under the
    /// object; their own cycle is stopped.
    /// </summary>
    public class ReplayTrafficLightPlayer : ReplayBasePlayer<ReplayMultipleTrafficLightData>
    {
        /// <summary>
        /// Filled in InitPlayer, so InitPlayer must run before Play. Their order must match the
        /// recorder's order for the entries to line up.
        /// </summary>
        private LogicTrafficLight[] lights;
        private int count;

        public override void InitPlayer()
        {
            lights = GetComponentsInChildren<LogicTrafficLight>(true);
            foreach (var light in lights) light.DisableTrafficLight();
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            count = reader.ReadInt16();
        }

        protected override ReplayMultipleTrafficLightData NewData()
        {
            return new ReplayMultipleTrafficLightData(count);
        }

        public override void Play(int index)
        {
            if (!RecordData.TryGet(index, out var data) || data == null) return;
            // Runs up to the shorter of the found lights and the recorded entries; for example,
            // with three lights and two entries, the third light is left as it is. Entries are
            // applied on every call, even when unchanged.
            for (int i = 0; i < lights.Length && i < data.Lights.Count; i++)
                lights[i].SetTrafficLightOn(data.Lights[i].LightType, data.Lights[i].CurrentTime, data.Lights[i].RotX);
        }

        protected override void DoDestroy()
        {
        }
    }
}

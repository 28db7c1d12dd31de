/*
 * Snapshots every LogicTrafficLight under the object, inactive ones included, and writes the whole
 * set whenever any light's entry differs from the set last written. The array is fixed in Init,
 * and WriteDefaultData writes its length as the entry count.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the traffic lights under the object (each one's light, whole seconds left and
    /// barrier angle) whenever one of them changes.
    /// </summary>
    public class ReplayTrafficLightRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.TRAFFIC_LIGHT_RECORDER;

        private LogicTrafficLight[] lights;
        private ReplayMultipleTrafficLightData data;

        public override bool ShouldAddRecorder()
        {
            return GetComponentsInChildren<LogicTrafficLight>(true).Length > 0;
        }

        protected override void Init()
        {
            lights = GetComponentsInChildren<LogicTrafficLight>(true);
        }

        private ReplayMultipleTrafficLightData Current()
        {
            // Seconds left are rounded up, so 2.1 and 2.9 both store 3 and the countdown alone
            // triggers a record only when the whole second changes; the barrier's local x angle is
            // rounded to whole degrees, and 0 is stored when there is no barrier.
            return new ReplayMultipleTrafficLightData(lights.Select(light => new ReplayTrafficLightData((TSTrafficLight.LightType)light.LightOn(),
                light._id, Mathf.CeilToInt(light.currentTime), light.barrier == null ? 0 : Mathf.RoundToInt(light.barrier.transform.localEulerAngles.x))).ToList());
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)lights.Length);
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || !data.Equals(Current());
        }

        protected override void DoRecord()
        {
            data = Current();
            data.Write(Writer);
        }
    }
}

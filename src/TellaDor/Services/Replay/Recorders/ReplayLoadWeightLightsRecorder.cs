using System.Linq;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records which lights of a load weight system (green, yellow, red) are on, whenever that changes.
    /// </summary>
    public class ReplayLoadWeightLightsRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.LOAD_WEIGHT_LIGHTS;

        private ReplayMultipleBoolData data;

        /// <summary>
        /// The green, yellow and red lights of the object's load weight system.
        /// </summary>
        public static GameObject[] Lights(GameObject go)
        {
            var system = go.GetComponentInChildren<LoadweightSystemDescriptor>(true);
            return system == null ? new GameObject[0] : new[] { system.GreenLight, system.YellowLight, system.RedLight };
        }

        private ReplayMultipleBoolData Current()
        {
            return new ReplayMultipleBoolData(Lights(gameObject).Select(light => light != null && light.activeSelf).ToList());
        }

        public override bool ShouldAddRecorder()
        {
            return Lights(gameObject).Length > 0;
        }

        protected override void Init()
        {
            
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)Lights(gameObject).Length);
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

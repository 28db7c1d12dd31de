/*
 * Writes one bool per snow-plough blade, true when that blade's cleaner object exists and is
 * activeSelf, whenever the set differs from the last one written. Nothing is cached: Cleaners
 * re-reads the descriptor on every call, which is why Init is empty.
 */
using System.Linq;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records which of a snow plough's blade cleaners are out (active), whenever that changes.
    /// </summary>
    public class ReplaySnowPlowRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.SNOW_PLOW_RECORDER;

        private ReplayMultipleBoolData data;

        /// <summary>
        /// The cleaners of the blades of the object's snow plough.
        /// </summary>
        public static GameObject[] Cleaners(GameObject go)
        {
            var plow = go.GetComponentInChildren<SnowPlowDescriptor>(true);
            // No descriptor gives an empty array, which makes ShouldAddRecorder false; a blade
            // with no cleaner still yields a null slot.
            return plow == null ? new GameObject[0] : plow.snowPlowObjects.Select(blade => blade._cleaners).ToArray();
        }

        private ReplayMultipleBoolData Current()
        {
            // A null cleaner counts as false, so the list keeps one entry per blade, matching the
            // count WriteDefaultData writes.
            return new ReplayMultipleBoolData(Cleaners(gameObject).Select(cleaner => cleaner != null && cleaner.activeSelf).ToList());
        }

        public override bool ShouldAddRecorder()
        {
            return Cleaners(gameObject).Length > 0;
        }

        protected override void Init()
        {
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)Cleaners(gameObject).Length);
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

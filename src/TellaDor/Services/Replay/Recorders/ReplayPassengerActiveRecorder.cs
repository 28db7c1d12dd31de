/*
 * Follows the activeSelf flag of the first Passenger found under the object, inactive ones
 * included, and writes it as a single bool each time it flips. The active field holds the last
 * value written, so HasToRecord compares against what the replay already has.
 */
using TellaDor.Services.Passengers;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records whether the passenger under the object is active (on the scene), whenever that changes.
    /// </summary>
    public class ReplayPassengerActiveRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.PASSENGER_ACTIVE;

        private GameObject passenger;
        private bool active;

        public override bool ShouldAddRecorder()
        {
            return GetComponentInChildren<Passenger>(true) != null;
        }

        protected override void Init()
        {
            passenger = GetComponentInChildren<Passenger>(true).gameObject;
        }

        /// <summary>
        /// A lone bool needs no header such as an entry count.
        /// </summary>
        protected override void WriteDefaultData()
        {
            
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || active != passenger.activeSelf;
        }

        protected override void DoRecord()
        {
            active = passenger.activeSelf;
            new ReplayBoolData(active).Write(Writer);
        }
    }
}

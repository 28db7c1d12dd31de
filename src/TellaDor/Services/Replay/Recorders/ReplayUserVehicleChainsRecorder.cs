/*
 * Follows the activeSelf flag of the object holding the first Chains component under this object
 * and writes it as a bool each time it flips. The fitted field holds the last value written; its
 * initial false does not matter because FirstFrame forces the first record.
 */
using TellaDor.Services.Replay.DataTypes;
using VehicleDynamics;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records whether the user vehicle's snow chains are fitted (the chains gadget active), whenever that changes.
    /// </summary>
    public class ReplayUserVehicleChainsRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.CHAINS_RECORDER;

        private Chains chains;
        private bool fitted;

        public override bool ShouldAddRecorder()
        {
            return GetComponentInChildren<Chains>(true) != null;
        }

        protected override void Init()
        {
            chains = GetComponentInChildren<Chains>(true);
        }

        protected override void WriteDefaultData()
        {
            
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || fitted != chains.gameObject.activeSelf;
        }

        protected override void DoRecord()
        {
            fitted = chains.gameObject.activeSelf;
            new ReplayBoolData(fitted).Write(Writer);
        }
    }
}

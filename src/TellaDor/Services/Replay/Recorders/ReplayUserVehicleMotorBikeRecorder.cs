/*
 * Writes the handlebar's rotation as ReplayRotationData whenever ReplayUtils.HasMoved reports
 * movement or on the first frame. Unlike most recorders here it keeps no last value; deciding
 * whether the handlebar moved is left to ReplayUtils.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records a motorbike's handlebar (its rotation on the bike) whenever it turns.
    /// </summary>
    public class ReplayUserVehicleMotorBikeRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.USER_VEHICLE_HANDLEBARS_RECORDER;

        private Transform handlebar;

        /// <summary>
        /// The handlebar of the object's motorbike.
        /// </summary>
        public static Transform Handlebar(GameObject go)
        {
            var bike = go.GetComponentInChildren<HandlebarDescriptor>(true);
            // The result is null either when there is no HandlebarDescriptor or when its handlebar
            // is unset, and both make ShouldAddRecorder false.
            return bike == null ? null : bike.handlebar;
        }

        public override bool ShouldAddRecorder()
        {
            return Handlebar(gameObject) != null;
        }

        protected override void Init()
        {
            handlebar = Handlebar(gameObject);
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            // HasMoved is evaluated every frame, before FirstFrame is checked.
            return ReplayUtils.HasMoved(handlebar) || FirstFrame;
        }

        protected override void DoRecord()
        {
            new ReplayRotationData(handlebar).Write(Writer);
        }
    }
}

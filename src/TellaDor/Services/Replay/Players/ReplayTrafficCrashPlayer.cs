using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the crashed traffic vehicles (the children of the object, as the crash recorder
    /// lists them) at their recorded poses.
    /// </summary>
    public class ReplayTrafficCrashPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        private int count;

        public override void LoadDefaultData(BinaryReader reader)
        {
            count = reader.ReadInt16();
        }

        protected override ReplayMultipleTransformData NewData()
        {
            return new ReplayMultipleTransformData(count);
        }

        public override void Play(int index)
        {
            if (!RecordData.TryGet(index, out var data) || data == null) return;
            for (int i = 0; i < transform.childCount && i < data.Transforms.Count; i++)
            {
                Transform vehicle = transform.GetChild(i);
                vehicle.position = data.Transforms[i].Position;
                vehicle.eulerAngles = data.Transforms[i].Rotation;
            }
        }

        protected override void DoDestroy()
        {
        }
    }
}

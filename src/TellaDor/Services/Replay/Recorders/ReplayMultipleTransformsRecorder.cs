using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of several transforms under the object: those that its TransformSync
    /// keeps in step. The recorders of a part (wheels, doors, mirrors, a machine's joints) record
    /// the part's transforms the same way. The default data gives their number and their paths
    /// under the object, so the player finds them on the replayed copy.
    /// </summary>
    public class ReplayMultipleTransformsRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.MULTIPLE_TRANSFORM_RECORDER;

        private List<Transform> transforms;

        /// <summary>
        /// The transforms under the object that this recorder follows.
        /// </summary>
        protected virtual IEnumerable<Transform> RecordedTransforms()
        {
            var sync = GetComponent<TransformSync>();
            if (sync == null || sync.transformsToSync == null) return Enumerable.Empty<Transform>();
            return sync.transformsToSync.Select(syncable => syncable.transform);
        }

        private List<Transform> Transforms()
        {
            return RecordedTransforms().Where(t => t != null && t.IsChildOf(transform)).Distinct().ToList();
        }

        public override bool ShouldAddRecorder()
        {
            return Transforms().Count > 0;
        }

        protected override void Init()
        {
            transforms = Transforms();
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)transforms.Count);
            foreach (var t in transforms)
                Writer.Write(PathUnder(t));
        }

        private string PathUnder(Transform t)
        {
            var path = string.Empty;
            for (; t != transform; t = t.parent)
                path = path.Length == 0 ? t.name : t.name + "/" + path;
            return path;
        }

        protected override bool HasToRecord()
        {
            var moved = FirstFrame;
            foreach (var t in transforms)
                moved |= ReplayUtils.HasMoved(t);
            return moved;
        }

        protected override void DoRecord()
        {
            new ReplayMultipleTransformData(transforms).Write(Writer);
        }
    }
}

/*
 * Replays the poses of several transforms. LoadDefaultData reads the recorded relative paths and
 * resolves each one under this object once, in the recorded order. NewData sizes frames to the
 * number of resolved transforms. Play writes each recorded world position and rotation to the
 * transform at the same index.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the transforms that a transforms recorder followed (found by their paths under the
    /// replayed object) at their recorded poses.
    /// </summary>
    public class ReplayMultipleTransformsPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        /// <summary>
        /// Filled only by LoadDefaultData; entries are null where a path was not found, and they
        /// keep their index so later entries still line up.
        /// </summary>
        private readonly List<Transform> transforms = new List<Transform>();

        public override void LoadDefaultData(BinaryReader reader)
        {
            var count = reader.ReadInt16();
            for (int i = 0; i < count; i++)
            {
                var path = reader.ReadString();
                // An empty path stands for this object itself. Transform.Find returns null for a
                // path that does not exist.
                transforms.Add(path.Length == 0 ? transform : transform.Find(path));
            }
        }

        protected override ReplayMultipleTransformData NewData()
        {
            return new ReplayMultipleTransformData(transforms.Count);
        }

        public override void Play(int index)
        {
            if (!RecordData.TryGet(index, out var data) || data == null) return;
            // Stops at the shorter of the resolved list and the recorded list.
            for (int i = 0; i < transforms.Count && i < data.Transforms.Count; i++)
            {
                // Transforms that were not found are skipped without shifting the indexes.
                if (transforms[i] == null) continue;
                // World-space position and Euler angles, not local values.
                transforms[i].position = data.Transforms[i].Position;
                transforms[i].eulerAngles = data.Transforms[i].Rotation;
            }
        }

        protected override void DoDestroy()
        {
        }
    }
}

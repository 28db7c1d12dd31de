/*
 * Abstract base for replay records, which subclasses read and write in binary form, reset, compare
 * for equality, and may blend between two samples.
 */
using System.IO;
namespace TellaDor.Services.Replay.DataTypes {
    /// <summary>
    /// Defines a common interface for voyage replay data types.
    /// </summary>
    public abstract class ReplayBaseData {
        public abstract void Read(BinaryReader reader);
        public abstract void Write(BinaryWriter writer);
        public abstract void Clear();
        public abstract override bool Equals(object obj);
        protected int interpolationLimit = 120;
        /// <summary>
        /// By default there is no blending: baseData is returned unchanged, and nextData, time and
        /// frameDistance are ignored.
        /// </summary>
        public virtual ReplayBaseData Interpolate(ReplayBaseData baseData, ReplayBaseData nextData, float time, int frameDistance) {
            return baseData;
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}

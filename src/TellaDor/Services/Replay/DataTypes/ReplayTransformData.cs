using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>
    /// Replay data holding a transform's position and rotation.
    /// </summary>
    public class ReplayTransformData : ReplayBaseData
    {
        /// <summary>
        /// The tolerance: 10
        /// </summary>
        private const float Tolerance = 10;

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        public Vector3 Position { get; set; }

        /// <summary>
        /// Gets or sets the rotation.
        /// </summary>
        public Vector3 Rotation { get; set; }

        /// <summary>
        /// Initializes a new instance of <see cref="ReplayTransformData"/>.
        /// </summary>
        public ReplayTransformData()
        { }

        /// <summary>
        /// Initializes a new instance of <see cref="ReplayTransformData"/>.
        /// </summary>
        /// <param name="transform">The transform.</param>
        public ReplayTransformData(Transform transform)
        {
            Position = transform.position;
            Rotation = transform.eulerAngles;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ReplayTransformData"/>
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="rotation">The rotation.</param>
        public ReplayTransformData(Vector3 position, Vector3 rotation)
        {
            Position = position;
            Rotation = rotation;
        }

        /// <summary>
        /// Reads the specified vector3 from a reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(System.IO.BinaryReader reader)
        {
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float z = reader.ReadSingle();

            // Rotation is stored as unsigned hundredths of a degree, so 123.45 is read back from
            // 12345. Read and Write must keep this same field order: three floats and then three
            // ushorts, 18 bytes per transform.
            float x1 = reader.ReadUInt16() / 100f;
            float y1 = reader.ReadUInt16() / 100f;
            float z1 = reader.ReadUInt16() / 100f;

            Position = new Vector3(x, y, z);
            Rotation = new Vector3(x1, y1, z1);
        }

        /// <summary>
        /// Writes the specified vector3 to a writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(System.IO.BinaryWriter writer)
        {
            // Position is written at full float precision. Only the rotation below is quantised.
            writer.Write(Position.x);
            writer.Write(Position.y);
            writer.Write(Position.z);

            // The cast truncates toward zero, so 10.456 degrees becomes 1045 and reads back as
            // 10.45. The scaled value must fit in a ushort (0 to 65535), so the limited angle must
            // stay between 0 and 655.35 degrees.
            writer.Write((ushort)(MathUtils.To360Limit(Rotation.x) * 100));
            writer.Write((ushort)(MathUtils.To360Limit(Rotation.y) * 100));
            writer.Write((ushort)(MathUtils.To360Limit(Rotation.z) * 100));
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var objData = obj as ReplayTransformData;
            if (ObjectUtil.IsNull(objData))
                return false;

            // Unity's Vector3 equality operator is approximate: vectors closer than about 1e-5
            // count as equal.
            if (objData.Position != Position)
                return false;
            if (objData.Rotation != Rotation)
                return false;

            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Interpolates the specified base fast forward.
        /// </summary>
        /// <param name="baseData">The base fast forward.</param>
        /// <param name="nextData">The next fast forward.</param>
        /// <param name="currentTime">The time.</param>
        /// <param name="frameDistance"></param>
        /// <returns>ReplayBaseData.</returns>
        public override ReplayBaseData Interpolate(ReplayBaseData baseData, ReplayBaseData nextData, float currentTime, int frameDistance)
        {
            // Frames further apart than interpolationLimit are not blended here. The base
            // implementation decides the result instead.
            if (frameDistance > interpolationLimit)
                return base.Interpolate(baseData, nextData, currentTime, frameDistance);

            // Both inputs must be ReplayTransformData. Otherwise the casts give null and the next
            // line throws.
            var first = baseData as ReplayTransformData;
            var second = nextData as ReplayTransformData;
            var pos = LerpPosition(first.Position, second.Position, currentTime);
            var rot = MathUtils.LerpRotation(first.Rotation, second.Rotation, currentTime);
            return new ReplayTransformData(pos, rot);
        }

        /// <summary>
        /// Lerps the position.
        /// </summary>
        /// <param name="currentPosition">The current position.</param>
        /// <param name="nextPosition">The next position.</param>
        /// <param name="time">The time.</param>
        /// <returns>Vector3.</returns>
        private Vector3 LerpPosition(Vector3 currentPosition, Vector3 nextPosition, float time)
        {
            // A base position exactly equal to zero returns zero with no blending. An object
            // sitting at the origin therefore never interpolates.
            if (currentPosition.Equals(Vector3.zero))
            {
                return Vector3.zero;
            }

            // A jump of more than Tolerance (10 units) holds the base position instead of sliding
            // across the gap. For example, points 12 units apart stay put, while points 8 units
            // apart are blended.
            if (Mathf.Abs(Vector3.Distance(currentPosition, nextPosition)) > Tolerance)
                return currentPosition;//Teleport!

            // Vector3.Lerp clamps time to the range 0 to 1. For example, from (2,0,0) to (4,0,0)
            // at 0.5 the result is (3,0,0).
            return Vector3.Lerp(currentPosition, nextPosition, time);
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public override void Clear()
        { }
    }

    /// <summary>
    /// Holds a fixed number of transforms. The stream carries no count, so reader and writer must
    /// agree on how many there are.
    /// </summary>
    public class ReplayMultipleTransformData : ReplayBaseData
    {
        /// <summary>
        /// Set only by the count-taking constructors. An instance from the parameterless
        /// constructor keeps 0, so Read consumes nothing and Equals compares no elements.
        /// </summary>
        private int length;

        public List<ReplayTransformData> Transforms = new List<ReplayTransformData>();

        /// <summary>
        /// Initializes a new instance of <see cref="ReplayMultipleTransformData"/>.
        /// </summary>
        public ReplayMultipleTransformData()
        { }

        /// <summary>
        /// Initializes a new instance of <see cref="ReplayMultipleTransformData"/>.
        /// </summary>
        public ReplayMultipleTransformData(int count)
        {
            this.length = count;
            // The list is pre-filled with empty entries so that Read can fill them in place by
            // index.
            Transforms = new List<ReplayTransformData>(length);
            for (int i = 0; i < length; i++)
            {
                Transforms.Add(new ReplayTransformData());
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ReplayMultipleTransformData"/>
        /// </summary>
        public ReplayMultipleTransformData(List<Transform> transforms) : this(transforms.Count)
        {
            for (int i = 0; i < length; i++)
            {
                Transforms[i] = new ReplayTransformData(transforms[i]);
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ReplayMultipleTransformData"/>
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="rotation">The rotation.</param>
        public ReplayMultipleTransformData(Vector3 position, Vector3 rotation, int count) : this(count)
        {
            for (int i = 0; i < length; i++)
            {
                Transforms[i] = new ReplayTransformData(position, rotation);
            }
        }

        /// <summary>
        /// Reads the specified vector3 from a reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(System.IO.BinaryReader reader)
        {
            // Reads exactly length entries of 18 bytes each. For example, 4 transforms take 72
            // bytes.
            for (int i = 0; i < length; i++)
            {
                Transforms[i].Read(reader);
            }
        }

        /// <summary>
        /// Writes the specified vector3 to a writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(BinaryWriter writer)
        {
            // Writes every entry in Transforms, which must equal length for the stream to read
            // back.
            foreach (var transform in Transforms)
                transform.Write(writer);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var objData = obj as ReplayMultipleTransformData;
            if (ObjectUtil.IsNull(objData)) 
                return false;
            
            // The counts must match before the entries are compared one by one.
            if (objData.length != length)
                return false;
            
            for (int i = 0; i < length; i++)
            {
                if (!objData.Transforms[i].Equals(Transforms[i]))
                    return false;
            }
            
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Interpolates the specified base fast forward.
        /// </summary>
        /// <param name="baseData">The base fast forward.</param>
        /// <param name="nextData">The next fast forward.</param>
        /// <param name="time">The time.</param>
        /// <param name="frameDistance"></param>
        /// <returns>ReplayBaseData.</returns>
        public override ReplayBaseData Interpolate(ReplayBaseData baseData, ReplayBaseData nextData, float time, int frameDistance)
        {
            var transforms = new List<ReplayTransformData>();
            var first = baseData as ReplayMultipleTransformData;
            var second = nextData as ReplayMultipleTransformData;

            // Loops over first's count, so second needs at least as many entries. Each
            // entry decides on its own whether to blend or hold.
            for (int i = 0; i < first.length; i++)
            {
                transforms.Add(first.Transforms[i].Interpolate(first.Transforms[i], second.Transforms[i], time, frameDistance) as ReplayTransformData);
            }

            // This instance comes from the parameterless constructor, so its length stays 0 even
            // though Transforms is filled.
            var replayData = new ReplayMultipleTransformData();
            replayData.Transforms = new List<ReplayTransformData>(transforms);
            return replayData;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public override void Clear()
        {
            this.Transforms.Clear();
            // After Clear, Transforms is null, so Write, or Read with a nonzero length, throws.
            Transforms = null;
        }
    }

    /// <summary>
    /// Replay data holding a transform's local scale.
    /// </summary>
    public class ReplayTransformScaleData : ReplayBaseData
    {
        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        public Vector3 Scale { get; set; }

        /// <summary>
        /// Initializes a new instance of <see cref="ReplayTransformScaleData"/>.
        /// </summary>
        public ReplayTransformScaleData()
        { }

        /// <summary>
        /// Initializes a new instance of <see cref="ReplayTransformScaleData"/>.
        /// </summary>
        /// <param name="transform">The transform.</param>
        public ReplayTransformScaleData(Transform transform)
        {
            Scale = transform.localScale;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ReplayTransformScaleData"/>
        /// </summary>
        /// <param name="scale">The scale.</param>
        public ReplayTransformScaleData(Vector3 scale)
        {
            Scale = scale;
        }

        /// <summary>
        /// Reads the specified vector3 from a reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(System.IO.BinaryReader reader)
        {
            // Scale is three raw floats (12 bytes) with no quantisation, unlike rotation.
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float z = reader.ReadSingle();

            Scale = new Vector3(x, y, z);
        }

        /// <summary>
        /// Writes the specified vector3 to a writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(System.IO.BinaryWriter writer)
        {
            writer.Write(Scale.x);
            writer.Write(Scale.y);
            writer.Write(Scale.z);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var objData = obj as ReplayTransformScaleData;
            if (ObjectUtil.IsNull(objData))
                return false;

            if (objData.Scale != Scale)
                return false;

            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public override void Clear()
        { }
    }
}

/*
 * Snapshot of the user vehicle's glass effects for replay. It holds three flags (Broken, Mud,
 * Shot), a run of float intensities and wiper values, and MudColor. Read and Write walk the fields
 * in one fixed order, with MudColor between WiperRange and WiperPosition. The full constructor
 * takes its arguments in that same order. Equals compares every field exactly, and Clear leaves
 * every field as it is.
 */
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>
    /// Replay data for the user vehicle's glass. 
    /// </summary>
    public partial class ReplayUserVehicleGlassData : ReplayBaseData
    {
        public bool Broken;
        public bool Mud;
        public bool Shot;
        public float RainRefractionIntensity;
        public float StaticRainIntensity;
        public float RainDropIntensity;
        public float WindshieldIntensity;
        public float TimeSpeed;
        public float Distortion;
        public float DynamicDropsGrid;
        public float DynamicDropSize;
        public float Vaho;
        public float StaticDropsGrid;
        public float StaticDropsSize;
        public float Blur;
        public float SpeedBlur;
        public float WiperRange;
        public float WiperPosition;
        public float WiperIntensityForward;
        public float WiperIntensityReverse;
        
        /// <summary>
        /// Leaves every field at its default (false for the flags, 0 for the floats) so that Read
        /// can fill the object from a stream.
        /// </summary>
        public ReplayUserVehicleGlassData()
        {
        }

        /// <summary>
        /// Parameters follow the stream order, so mudColor comes after wiperRange rather than next
        /// to the flags. Many adjacent parameters are float, so swapping two of them still compiles
        /// and silently stores values in the wrong fields.
        /// </summary>
        public ReplayUserVehicleGlassData(bool broken, bool mud,
            bool shot,
            float rainRefractionIntensity,
            float staticRainIntensity,
            float rainDropIntensity,
            float windshieldIntensity,
            float timeSpeed,
            float distortion,
            float dynamicDropGrid,
            float dynamicDropSize,
            float vaho,
            float staticDropsGrid,
            float staticDropsSize,
            float blur,
            float speedBlur,
            float wiperRange,
            Color mudColor,
            float wiperPosition,
            float wiperIntensityForward,
            float wiperIntensityReverse)
        {
            Broken = broken;
            Mud = mud;
            Shot = shot;
            RainRefractionIntensity = rainRefractionIntensity;
            StaticRainIntensity = staticRainIntensity;
            RainDropIntensity = rainDropIntensity;
            WindshieldIntensity = windshieldIntensity;
            TimeSpeed = timeSpeed;
            Distortion = distortion;
            DynamicDropsGrid = dynamicDropGrid;
            DynamicDropSize = dynamicDropSize;
            Vaho = vaho;
            StaticDropsGrid = staticDropsGrid;
            StaticDropsSize = staticDropsSize;
            Blur = blur;
            SpeedBlur = speedBlur;
            WiperRange = wiperRange;
            MudColor = mudColor;
            WiperPosition = wiperPosition;
            WiperIntensityForward = wiperIntensityForward;
            WiperIntensityReverse = wiperIntensityReverse;
        }

        /// <summary>
        /// Reads the specified layer from a reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(BinaryReader reader)
        {
            // Fields must be read in exactly the order Write emits them: three booleans, fourteen
            // floats, the colour, then three more floats. Reading one field out of place shifts
            // every field after it.
            Broken = reader.ReadBoolean();
            Mud = reader.ReadBoolean();
            Shot = reader.ReadBoolean();
            RainRefractionIntensity = BinaryStreamUtils.ReadFloat(reader);
            StaticRainIntensity = BinaryStreamUtils.ReadFloat(reader);
            RainDropIntensity = BinaryStreamUtils.ReadFloat(reader);
            WindshieldIntensity = BinaryStreamUtils.ReadFloat(reader);
            TimeSpeed = BinaryStreamUtils.ReadFloat(reader);
            Distortion = BinaryStreamUtils.ReadFloat(reader);
            DynamicDropsGrid = BinaryStreamUtils.ReadFloat(reader);
            DynamicDropSize = BinaryStreamUtils.ReadFloat(reader);
            Vaho = BinaryStreamUtils.ReadFloat(reader);
            StaticDropsGrid = BinaryStreamUtils.ReadFloat(reader);
            StaticDropsSize = BinaryStreamUtils.ReadFloat(reader);
            Blur = BinaryStreamUtils.ReadFloat(reader);
            SpeedBlur = BinaryStreamUtils.ReadFloat(reader);
            WiperRange = BinaryStreamUtils.ReadFloat(reader);
            // The colour is read through BinaryStreamUtils, paired with BinaryStreamUtils.Write in
            // Write, so that helper alone sets its encoding.
            MudColor = BinaryStreamUtils.ReadColor(reader);
            WiperPosition = BinaryStreamUtils.ReadFloat(reader);
            WiperIntensityForward = BinaryStreamUtils.ReadFloat(reader);
            WiperIntensityReverse = BinaryStreamUtils.ReadFloat(reader);
        }

        /// <summary>
        /// Writes the specified layer to a writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(BinaryWriter writer)
        {
            // A new field must be added here and in Read at the same position, and also in Equals
            // and the constructor. Otherwise streams written before the change would be read out
            // of step.
            writer.Write(Broken);
            writer.Write(Mud);
            writer.Write(Shot);
            writer.Write(RainRefractionIntensity);
            writer.Write(StaticRainIntensity);
            writer.Write(RainDropIntensity);
            writer.Write(WindshieldIntensity);
            writer.Write(TimeSpeed);
            writer.Write(Distortion);
            writer.Write(DynamicDropsGrid);
            writer.Write(DynamicDropSize);
            writer.Write(Vaho);
            writer.Write(StaticDropsGrid);
            writer.Write(StaticDropsSize);
            writer.Write(Blur);
            writer.Write(SpeedBlur);
            writer.Write(WiperRange);
            BinaryStreamUtils.Write(writer, MudColor);
            writer.Write(WiperPosition);
            writer.Write(WiperIntensityForward);
            writer.Write(WiperIntensityReverse);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to the current <see cref="object" />.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with the current <see cref="object" />.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to the current <see cref="object" />; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The as-cast yields null for a null obj or any other type, and those cases return
            // false.
            var objData = obj as ReplayUserVehicleGlassData;
            if (ObjectUtil.IsNull(objData))
                return false;

            // Floats are compared with !=, so values must match exactly: 0.5 and 0.5000001 count
            // as different. A NaN in any float field makes the object unequal to itself.
            if ( objData.Broken != Broken ||
                 objData.Mud != Mud ||
                 objData.Shot != Shot ||
                 objData.RainRefractionIntensity != RainRefractionIntensity ||
                 objData.StaticRainIntensity != StaticRainIntensity ||
                 objData.RainDropIntensity != RainDropIntensity ||
                 objData.WindshieldIntensity != WindshieldIntensity ||
                 objData.TimeSpeed != TimeSpeed ||
                 objData.Distortion != Distortion ||
                 objData.DynamicDropsGrid != DynamicDropsGrid ||
                 objData.DynamicDropSize != DynamicDropSize ||
                 objData.Vaho != Vaho ||
                 objData.StaticDropsGrid != StaticDropsGrid ||
                 objData.StaticDropsSize != StaticDropsSize ||
                 objData.Blur != Blur ||
                 objData.SpeedBlur != SpeedBlur ||
                 objData.WiperRange != WiperRange ||
                 objData.MudColor != MudColor||
                 objData.WiperPosition != WiperPosition ||
                 objData.WiperIntensityForward != WiperIntensityForward ||
                 objData.WiperIntensityReverse != WiperIntensityReverse )
            {
                return false;
            }



            // Reached only when every flag, float and MudColor matched.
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

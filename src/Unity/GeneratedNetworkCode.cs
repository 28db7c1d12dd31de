/*
 * Converts several sync structs and boolean arrays to and from the byte stream of UNet's
 * NetworkWriter and NetworkReader. Each struct type has a static read and write pair. The write
 * emits the fields one after another, so the read must consume the same fields, of the same types,
 * in the same order, because nothing in the stream marks where one field ends. The methods share
 * no state, and each read starts from a zeroed default struct and fills it field by field. Adding
 * or moving a struct field means editing both methods of its pair in the same slot.
 */
using System.Runtime.InteropServices;
using UnityEngine.Networking;

namespace Unity
{
    /// <summary>
    /// The class holds no instance fields, and its constructor does nothing; callers use only the
    /// static methods.
    /// </summary>
    [StructLayout (LayoutKind.Auto, CharSet = CharSet.Auto)]
    public class GeneratedNetworkCode
    {
        public GeneratedNetworkCode ()
		{
		}
        
        /// <summary>
        /// The stream holds a single boolean, the one that _WritePassengerStatus_PassengersSync
        /// writes.
        /// </summary>
        public static PassengersSync.PassengerStatus _ReadPassengerStatus_PassengersSync (NetworkReader reader)
        {
            PassengersSync.PassengerStatus value = default (PassengersSync.PassengerStatus);
            value.status = reader.ReadBoolean ();
            return value;
        }
        
        public static void _WritePassengerStatus_PassengersSync (NetworkWriter writer, PassengersSync.PassengerStatus value)
        {
            writer.Write (value.status);
        }
        
        /// <summary>
        /// The network id comes first and is followed by two booleans, lightOn and then side,
        /// matching the order in _WriteSyncSiren_PoliceSirenSync.
        /// </summary>
        public static PoliceSirenSync.SyncSiren _ReadSyncSiren_PoliceSirenSync (NetworkReader reader)
        {
            PoliceSirenSync.SyncSiren value = default (PoliceSirenSync.SyncSiren);
            value.instanceId = reader.ReadNetworkId ();
            value.lightOn = reader.ReadBoolean ();
            value.side = reader.ReadBoolean ();
            return value;
        }
        
        public static void _WriteSyncSiren_PoliceSirenSync (NetworkWriter writer, PoliceSirenSync.SyncSiren value)
        {
            writer.Write (value.instanceId);
            writer.Write (value.lightOn);
            writer.Write (value.side);
        }
        
        /// <summary>
        /// The five light values are read as floats, unlike the boolean light fields of SyncLights
        /// below. The spot light flag is the sixth and last value, so the record takes five float
        /// reads and one boolean read.
        /// </summary>
        public static TrafficVehicleLightSync.SyncTrafficVehicleLights _ReadSyncTrafficVehicleLights_TrafficVehicleLightSync (NetworkReader reader)
        {
            TrafficVehicleLightSync.SyncTrafficVehicleLights value = default (TrafficVehicleLightSync.SyncTrafficVehicleLights);
            value.PositionLights = reader.ReadSingle ();
            value.BrakeLights = reader.ReadSingle ();
            value.LeftBlinkerLights = reader.ReadSingle ();
            value.RightBlinkerLights = reader.ReadSingle ();
            value.EmergencyLights = reader.ReadSingle ();
            value.spotLightStatus = reader.ReadBoolean ();
            return value;
        }
        
        /// <summary>
        /// Writes the five floats and then the boolean, in the order
        /// _ReadSyncTrafficVehicleLights_TrafficVehicleLightSync reads them back.
        /// </summary>
        public static void _WriteSyncTrafficVehicleLights_TrafficVehicleLightSync (NetworkWriter writer, TrafficVehicleLightSync.SyncTrafficVehicleLights value)
        {
            writer.Write (value.PositionLights);
            writer.Write (value.BrakeLights);
            writer.Write (value.LeftBlinkerLights);
            writer.Write (value.RightBlinkerLights);
            writer.Write (value.EmergencyLights);
            writer.Write (value.spotLightStatus);
        }
        
        /// <summary>
        /// Reads 21 values: 20 floats plus one Color. mudColor sits in the 18th slot, between
        /// wiperRange and wiperPosition. A reader that treated that slot as a float would misread
        /// every field after it.
        /// </summary>
        public static VehicleGlassSync.SyncGlass _ReadSyncGlass_VehicleGlassSync (NetworkReader reader)
        {
            VehicleGlassSync.SyncGlass value = default (VehicleGlassSync.SyncGlass);
            value.brokenValue = reader.ReadSingle ();
            value.mudValue = reader.ReadSingle ();
            value.shotValue = reader.ReadSingle ();
            value.rainRefractionIntensity = reader.ReadSingle ();
            value.staticRainIntensity = reader.ReadSingle ();
            value.rainDropIntensity = reader.ReadSingle ();
            value.customBrokenValue = reader.ReadSingle ();
            value.timeSpeed = reader.ReadSingle ();
            value.distortion = reader.ReadSingle ();
            value.dynamicDropsGrid = reader.ReadSingle ();
            value.dynamicDropSize = reader.ReadSingle ();
            value.vaho = reader.ReadSingle ();
            value.staticDropsGrid = reader.ReadSingle ();
            value.staticDropsSize = reader.ReadSingle ();
            value.blur = reader.ReadSingle ();
            value.speedBlur = reader.ReadSingle ();
            value.wiperRange = reader.ReadSingle ();
            value.mudColor = reader.ReadColor ();
            value.wiperPosition = reader.ReadSingle ();
            value.wiperIntensityForward = reader.ReadSingle ();
            value.wiperIntensityReverse = reader.ReadSingle ();
            return value;
        }
        
        /// <summary>
        /// Must stay in step with _ReadSyncGlass_VehicleGlassSync, including writing mudColor as a
        /// Color between wiperRange and wiperPosition.
        /// </summary>
        public static void _WriteSyncGlass_VehicleGlassSync (NetworkWriter writer, VehicleGlassSync.SyncGlass value)
        {
            writer.Write (value.brokenValue);
            writer.Write (value.mudValue);
            writer.Write (value.shotValue);
            writer.Write (value.rainRefractionIntensity);
            writer.Write (value.staticRainIntensity);
            writer.Write (value.rainDropIntensity);
            writer.Write (value.customBrokenValue);
            writer.Write (value.timeSpeed);
            writer.Write (value.distortion);
            writer.Write (value.dynamicDropsGrid);
            writer.Write (value.dynamicDropSize);
            writer.Write (value.vaho);
            writer.Write (value.staticDropsGrid);
            writer.Write (value.staticDropsSize);
            writer.Write (value.blur);
            writer.Write (value.speedBlur);
            writer.Write (value.wiperRange);
            writer.Write (value.mudColor);
            writer.Write (value.wiperPosition);
            writer.Write (value.wiperIntensityForward);
            writer.Write (value.wiperIntensityReverse);
        }
        
        /// <summary>
        /// Reads the network id and then 14 booleans, from PositionLights through BackWorkLights.
        /// The write method below emits them in the same sequence.
        /// </summary>
        public static VehicleLightsSync.SyncLights _ReadSyncLights_VehicleLightsSync (NetworkReader reader)
        {
            VehicleLightsSync.SyncLights value = default (VehicleLightsSync.SyncLights);
            value.instanceId = reader.ReadNetworkId ();
            value.PositionLights = reader.ReadBoolean ();
            value.BeamLights = reader.ReadBoolean ();
            value.FullBeamLights = reader.ReadBoolean ();
            value.RearFogLights = reader.ReadBoolean ();
            value.FrontFogLights = reader.ReadBoolean ();
            value.LeftBlinkerLights = reader.ReadBoolean ();
            value.RightBlinkerLights = reader.ReadBoolean ();
            value.RearGearLights = reader.ReadBoolean ();
            value.BrakeLights = reader.ReadBoolean ();
            value.RearEmergencyLights = reader.ReadBoolean ();
            value.RotatingLights = reader.ReadBoolean ();
            value.WarningLights = reader.ReadBoolean ();
            value.FrontWorkLights = reader.ReadBoolean ();
            value.BackWorkLights = reader.ReadBoolean ();
            return value;
        }
        
        public static void _WriteSyncLights_VehicleLightsSync (NetworkWriter writer, VehicleLightsSync.SyncLights value)
        {
            writer.Write (value.instanceId);
            writer.Write (value.PositionLights);
            writer.Write (value.BeamLights);
            writer.Write (value.FullBeamLights);
            writer.Write (value.RearFogLights);
            writer.Write (value.FrontFogLights);
            writer.Write (value.LeftBlinkerLights);
            writer.Write (value.RightBlinkerLights);
            writer.Write (value.RearGearLights);
            writer.Write (value.BrakeLights);
            writer.Write (value.RearEmergencyLights);
            writer.Write (value.RotatingLights);
            writer.Write (value.WarningLights);
            writer.Write (value.FrontWorkLights);
            writer.Write (value.BackWorkLights);
        }
        
        /// <summary>
        /// The array is prefixed with its length as a ushort, so at most 65535 elements can be
        /// described. A zero length returns an empty array rather than null, which means a null
        /// array that was written as 0 arrives as an empty array.
        /// </summary>
        public static bool[] _ReadArrayBoolean_None (NetworkReader reader)
        {
            ushort size = reader.ReadUInt16 ();
            if (size == 0) {
                return new bool[0];
            }
            bool[] val = new bool[size];
            for (int i = 0; i < size; i++) {
                val[i] = reader.ReadBoolean ();
            }
            return val;
        }
        
        /// <summary>
        /// A null array is written as the length 0 with no elements. Otherwise the length is
        /// written first, followed by one boolean per element, which _ReadArrayBoolean_None reads
        /// back.
        /// </summary>
        public static void _WriteArrayBoolean_None (NetworkWriter writer, bool[] value)
        {
            if (value == null) {
                writer.Write ((ushort)0);
                return;
            }
            ushort size = (ushort)value.Length;
            writer.Write (size);
            for (ushort i = 0; i < value.Length; i++) {
                writer.Write (value[i]);
            }
        }
        
        /// <summary>
        /// Has the same body as _WriteArrayBoolean_None, so its output can be read with
        /// _ReadArrayBoolean_None.
        /// </summary>
        public static void WriteBooleanArray (NetworkWriter writer, bool[] value)
        {
            if (value == null) {
                writer.Write ((ushort)0);
                return;
            }
            ushort size = (ushort)value.Length;
            writer.Write (size);
            for (ushort i = 0; i < value.Length; i++) {
                writer.Write (value[i]);
            }
        }
        
        /// <summary>
        /// stateNameHash is an int carried as a packed uint. The cast keeps the bits, so a negative
        /// hash such as -1 is sent as 4294967295 and turns back into -1 through the cast here. The
        /// packed form has a variable length, so small values take fewer bytes than large ones.
        /// </summary>
        public static VehicleWiperSync.WiperStatus _ReadWiperStatus_VehicleWiperSync (NetworkReader reader)
        {
            VehicleWiperSync.WiperStatus value = default (VehicleWiperSync.WiperStatus);
            value.speed = reader.ReadSingle ();
            value.normalizedTime = reader.ReadSingle ();
            value.stateNameHash = (int)reader.ReadPackedUInt32 ();
            return value;
        }
        
        /// <summary>
        /// The two floats are written first and the hash last, in the order
        /// _ReadWiperStatus_VehicleWiperSync reads them.
        /// </summary>
        public static void _WriteWiperStatus_VehicleWiperSync (NetworkWriter writer, VehicleWiperSync.WiperStatus value)
        {
            writer.Write (value.speed);
            writer.Write (value.normalizedTime);
            writer.WritePackedUInt32 ((uint)value.stateNameHash);
        }
        
        /// <summary>
        /// Uses the same layout as the VehicleWiperSync pair (two floats, then a packed hash) but
        /// fills the separate WipersSync.WiperStatus type.
        /// </summary>
        public static WipersSync.WiperStatus _ReadWiperStatus_WipersSync (NetworkReader reader)
        {
            WipersSync.WiperStatus value = default (WipersSync.WiperStatus);
            value.speed = reader.ReadSingle ();
            value.normalizedTime = reader.ReadSingle ();
            value.stateNameHash = (int)reader.ReadPackedUInt32 ();
            return value;
        }
        
        /// <summary>
        /// Writes speed, normalizedTime and the packed hash, mirroring _ReadWiperStatus_WipersSync.
        /// </summary>
        public static void _WriteWiperStatus_WipersSync (NetworkWriter writer, WipersSync.WiperStatus value)
        {
            writer.Write (value.speed);
            writer.Write (value.normalizedTime);
            writer.WritePackedUInt32 ((uint)value.stateNameHash);
        }
    }
}

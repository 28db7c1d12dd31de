/*
 * Snapshot of one traffic light's type, id, current time and RotX, serialized as four Int16 values
 * in a fixed order for an 8-byte record.
 */
using System;
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayTrafficLightData : ReplayBaseData
    {
        /// <summary>
        /// LightType, CurrentTime and RotX have public setters and can change after capture;
        /// TrafficLightId cannot.
        /// </summary>
        public TSTrafficLight.LightType LightType { get; set; }
        public int TrafficLightId { get; private set; }
        public int CurrentTime { get; set; }
        public int RotX { get; set; }

        public ReplayTrafficLightData()
        {
        }

        public ReplayTrafficLightData(TSTrafficLight.LightType lightType, int trafficLightId, int currentTime, int rotX)
        {
            LightType = lightType;
            TrafficLightId = trafficLightId;
            CurrentTime = currentTime;
            RotX = rotX;
        }

        /// <summary>
        /// Read order mirrors Write. Values outside the Int16 range wrapped on write, so an id of
        /// 40000 reads back as -25536.
        /// </summary>
        public override void Read(BinaryReader reader)
        {
            LightType = (TSTrafficLight.LightType)reader.ReadInt16();
            TrafficLightId = reader.ReadInt16();
            CurrentTime = reader.ReadInt16();
            RotX = reader.ReadInt16();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write((Int16)LightType);
            writer.Write((Int16)TrafficLightId);
            writer.Write((Int16)CurrentTime);
            writer.Write((Int16)RotX);
        }

        /// <summary>
        /// Only type and id decide equality; a change to CurrentTime or RotX alone leaves two
        /// records equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var data = obj as ReplayTrafficLightData;
            if (data.LightType != LightType) return false;
            if (data.TrafficLightId != TrafficLightId) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override void Clear()
        {
        }
    }
}

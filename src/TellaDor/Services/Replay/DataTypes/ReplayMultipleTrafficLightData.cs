/*
 * Groups a fixed number of traffic light records per frame and delegates each record's
 * serialization and equality to ReplayTrafficLightData. The count constructor pre-fills
 * placeholders so Read can load each one in place. The list constructor copies every source light
 * into a new record, so later edits to the source lights do not reach this snapshot.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleTrafficLightData : ReplayBaseData
    {
        public List<ReplayTrafficLightData> Lights = new List<ReplayTrafficLightData>();
        private int length;


        public ReplayMultipleTrafficLightData()
        {
        }

        public ReplayMultipleTrafficLightData(int count)
        {
            length = count;
            Lights = new List<ReplayTrafficLightData>(length);
            for (int i = 0; i < length; i++)
            {
                Lights.Add(new ReplayTrafficLightData());
            }
        }

        public ReplayMultipleTrafficLightData(List<ReplayTrafficLightData> lights) : this(lights.Count)
        {
            for (int i = 0; i < length; i++)
            {
                Lights[i] = new ReplayTrafficLightData(lights[i].LightType,
                    lights[i].TrafficLightId,
                    lights[i].CurrentTime,
                    lights[i].RotX);
            }
        }

        public override void Read(BinaryReader reader)
        {
            for (int i = 0; i < length; i++)
            {
                Lights[i].Read(reader);
            }
        }

        public override void Write(BinaryWriter writer)
        {
            // Each light writes four Int16 values, so n lights take 8n bytes with no count prefix.
            foreach (var item in Lights)
            {
                item.Write(writer);
            }
        }

        public override bool Equals(object obj)
        {
            var data = obj as ReplayMultipleTrafficLightData;
            if (ObjectUtil.IsNull(data)) return false;
            if (data.length != length) return false;
            for (int i = 0; i < length; i++)
            {
                // Lights match on type and id only, so a differing CurrentTime or RotX does not
                // make two frames unequal.
                if (!data.Lights[i].Equals(Lights[i])) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override void Clear()
        {
            if (ObjectUtil.IsNotNull(Lights))
            {
                Lights.Clear();
                Lights = null;
            }
        }
    }
}

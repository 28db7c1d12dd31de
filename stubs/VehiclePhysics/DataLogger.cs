// Stand-in for the vehicle physics package's DataLogger: named channels that keep the values written to them.
using System.Collections.Generic;
using EdyCommonTools;

namespace VehiclePhysics
{
    public class DataLogger
    {
        public class Channel
        {
            public string name;
            public float scale = 1f;
            public string valueFormat;
            public readonly List<float> values = new List<float>();

            public void Write(float value) => values.Add(value);
        }

        public readonly List<Channel> channels = new List<Channel>();

        public Channel NewChannel(string name, UnityEngine.Color color, int group)
        {
            var channel = new Channel { name = name };
            channels.Add(channel);
            return channel;
        }
    }
}

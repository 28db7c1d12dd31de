// Stand-in for the chart component Graph.Graph: channels of points, shown or hidden, played or paused; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Graph
{
    public class Graph : MonoBehaviour
    {
        public class Channel
        {
            public Color color;
            public bool secondYAxis;
            public bool visible = true;
            public readonly List<Vector2> points = new List<Vector2>();
        }

        public readonly Dictionary<int, Channel> channels = new Dictionary<int, Channel>();
        public bool playing;
        public int refreshes;

        public void CreateChannel(int id, Color color, bool secondYAxis) => channels[id] = new Channel { color = color, secondYAxis = secondYAxis };
        public void AddPoint(int id, Vector2 point) { if (channels.TryGetValue(id, out var channel)) channel.points.Add(point); }
        public void SetChannelVisible(int id, bool visible) { if (channels.TryGetValue(id, out var channel)) channel.visible = visible; }
        public void Refresh() => refreshes++;
        public void PlayGraph() => playing = true;
        public void PauseGraph() => playing = false;
    }
}

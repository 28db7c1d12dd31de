using System;
using System.Collections.Generic;
using RouteCreator;
using UnityEngine;

namespace Traffic
{
    /// <summary>
    /// Drives a traffic vehicle along a route of the exercise at the route's speed: from point to
    /// point, and along the lane's own points between two points on the same lane. It tells when
    /// the vehicle reaches the route's last point (at once for a route of one point); once stopped
    /// the vehicle stays where it is.
    /// </summary>
    public class TrafficRouteFollower : MonoBehaviour
    {
        public event Action<TrafficRouteFollower> onRouteCompleted;

        private readonly List<Vector3> path = new List<Vector3>();
        private int next;
        private float speed;
        private bool playing;

        public void Play(Route route, TSLaneInfo[] lanes)
        {
            path.Clear();
            for (int i = 0; i < route.Points.Count; i++)
            {
                if (i > 0) AddLanePoints(route[i - 1], route[i], lanes);
                path.Add(route[i].position);
            }
            speed = route.Speed / 3.6f;
            next = 1;
            playing = true;
            if (next >= path.Count) Complete();
        }

        public void Stop()
        {
            playing = false;
        }

        private void AddLanePoints(RoutePoint from, RoutePoint to, TSLaneInfo[] lanes)
        {
            if (lanes == null || from.laneId < 0 || from.laneId >= lanes.Length || from.laneId != to.laneId) return;
            TSPoints[] points = lanes[from.laneId].points;
            for (int i = from.pointId + 1; i < to.pointId && i < points.Length; i++)
                path.Add(points[i].point);
        }

        private void Update()
        {
            float distance = speed * Time.deltaTime;
            while (playing && distance > 0f)
            {
                Vector3 position = transform.position;
                Vector3 target = path[next];
                float left = Vector3.Distance(position, target);
                if (left > 0f) transform.rotation = Quaternion.LookRotation(target - position);
                if (left > distance)
                {
                    transform.position = Vector3.MoveTowards(position, target, distance);
                    return;
                }
                transform.position = target;
                distance -= left;
                if (++next >= path.Count) Complete();
            }
        }

        private void Complete()
        {
            playing = false;
            onRouteCompleted?.Invoke(this);
        }
    }
}

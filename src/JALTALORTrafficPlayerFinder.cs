using System;
using UnityEngine;

/// <summary>
/// Finds the traffic network point nearest to the user's vehicle (it rides on the vehicle): the
/// lane, the connector (-1 on the lane itself) and the point, and reports each change.
/// </summary>
public class JALTALORTrafficPlayerFinder : MonoBehaviour
{
    public int laneFound;
    public int pointFound;
    public int connectorFound = -1;

    private TSMainManager _manager;

    /// <summary>
    /// Distance from the vehicle to the point found.
    /// </summary>
    public float CurrentDistanceToPoint { get; private set; }

    /// <summary>
    /// The vehicle reached another point; the arguments carry the previous one too.
    /// </summary>
    public event EventHandler<LaneChangedEventArgs> LaneChanged;

    /// <summary>
    /// The point was found again from scratch (the vehicle was placed somewhere else).
    /// </summary>
    public event Action<LaneChangedEventArgs> ForcedLaneUpdating;

    public void Initialize(TSMainManager manager)
    {
        _manager = manager;
    }

    public void VehicleRespawn()
    {
        if (!FindNearestPoint()) return;
        ForcedLaneUpdating?.Invoke(new LaneChangedEventArgs(laneFound, connectorFound, pointFound, Direction(laneFound, connectorFound, pointFound)));
    }

    private void Update()
    {
        int previousLane = laneFound, previousConnector = connectorFound, previousPoint = pointFound;
        if (!FindNearestPoint()) return;
        if (previousLane == laneFound && previousConnector == connectorFound && previousPoint == pointFound) return;
        LaneChanged?.Invoke(this, new LaneChangedEventArgs(previousLane, previousConnector, previousPoint,
            Direction(previousLane, previousConnector, previousPoint), laneFound, connectorFound, pointFound,
            Direction(laneFound, connectorFound, pointFound)));
    }

    /// <summary>
    /// Looks through every lane and connector point; false when there is no network to look in.
    /// </summary>
    private bool FindNearestPoint()
    {
        if (_manager == null || _manager.lanes == null || _manager.lanes.Length == 0) return false;
        Vector3 position = transform.position;
        float best = float.PositiveInfinity;
        for (int lane = 0; lane < _manager.lanes.Length; lane++)
        {
            var info = _manager.lanes[lane];
            if (info == null || info.points == null) continue;
            for (int point = 0; point < info.points.Length; point++)
                Take(info.points[point], lane, -1, point, position, ref best);
            if (info.connectors == null) continue;
            for (int connector = 0; connector < info.connectors.Length; connector++)
                for (int point = 0; point < info.connectors[connector].points.Length; point++)
                    Take(info.connectors[connector].points[point], lane, connector, point, position, ref best);
        }
        CurrentDistanceToPoint = best;
        return !float.IsPositiveInfinity(best);
    }

    private void Take(TSPoints point, int lane, int connector, int index, Vector3 position, ref float best)
    {
        float distance = (point.point - position).magnitude;
        if (distance >= best) return;
        best = distance;
        laneFound = lane;
        connectorFound = connector;
        pointFound = index;
    }

    /// <summary>
    /// The way the lane runs at the point: toward the next point (from the previous at the end).
    /// </summary>
    private Vector3 Direction(int lane, int connector, int point)
    {
        if (_manager == null || lane < 0 || lane >= _manager.lanes.Length) return Vector3.zero;
        var points = connector != -1 ? _manager.lanes[lane].connectors[connector].points : _manager.lanes[lane].points;
        if (points.Length < 2 || point < 0 || point >= points.Length) return Vector3.zero;
        return point < points.Length - 1
            ? (points[point + 1].point - points[point].point).normalized
            : (points[point].point - points[point - 1].point).normalized;
    }
}

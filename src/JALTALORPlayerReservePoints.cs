using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reserves, for the user's vehicle, the lane points just ahead of the point its finder found,
/// so that traffic cars do not drive into it, and tells of the stops and traffic lights it meets.
/// </summary>
[RequireComponent(typeof(JALTALORTrafficPlayerFinder))]
public class JALTALORPlayerReservePoints : MonoBehaviour
{
    [SerializeField] private int _pointsAhead = 4;

    private JALTALORTrafficPlayerFinder _finder;
    private TSMainManager _manager;
    private readonly List<TSPoints> _reserved = new List<TSPoints>();
    private TSPoints _lastStop;
    private TSTrafficLight _lastTrafficLight;

    /// <summary>
    /// The reservation id written on the points this vehicle holds.
    /// </summary>
    public int Id => GetInstanceID();

    /// <summary>
    /// Set when the vehicle entered a point another car held and its connector had the priority:
    /// it may then take points that are reserved.
    /// </summary>
    public bool AllowedReserveAfterPriority { get; set; }

    public event EventHandler<StopConnectorEventArgs> StopConnectorFound;
    public event EventHandler<TrafficLightEventArgs> TrafficLightFound;

    private void Awake()
    {
        _finder = GetComponent<JALTALORTrafficPlayerFinder>();
    }

    private void Update()
    {
        if (_manager == null) _manager = FindObjectOfType<TSMainManager>();
        if (_manager == null || _manager.lanes == null || _finder.laneFound < 0 || _finder.laneFound >= _manager.lanes.Length) return;

        var lane = _manager.lanes[_finder.laneFound];
        var points = _finder.connectorFound != -1 ? lane.connectors[_finder.connectorFound].points : lane.points;
        Release();
        for (int i = _finder.pointFound; i < points.Length && i <= _finder.pointFound + _pointsAhead; i++)
        {
            var point = points[i];
            if (point.reservationID != 0 && point.reservationID != Id && !AllowedReserveAfterPriority) break;
            point.reservationID = Id;
            _reserved.Add(point);
        }
        if (_finder.connectorFound == -1) LookAhead(lane);
    }

    /// <summary>
    /// Near the end of the lane: a stop on the connector ahead and the lane's traffic light are
    /// told once each.
    /// </summary>
    private void LookAhead(TSLaneInfo lane)
    {
        if (_finder.pointFound + _pointsAhead < lane.points.Length - 1) return;
        if (lane.trafficLight != null && lane.trafficLight != _lastTrafficLight)
        {
            _lastTrafficLight = lane.trafficLight;
            TrafficLightFound?.Invoke(this, new TrafficLightEventArgs(lane.trafficLight, _finder.pointFound));
        }
        if (lane.connectors == null) return;
        foreach (var connector in lane.connectors)
        {
            if (!connector.userForcedStop || connector.points.Length == 0 || connector.points[0] == _lastStop) continue;
            _lastStop = connector.points[0];
            StopConnectorFound?.Invoke(this, new StopConnectorEventArgs(_lastStop));
        }
    }

    private void Release()
    {
        foreach (var point in _reserved)
            if (point.reservationID == Id) point.reservationID = 0;
        _reserved.Clear();
    }

    /// <summary>
    /// Gives every point back at once.
    /// </summary>
    public IEnumerator<float> UnReservePointsImmediate()
    {
        Release();
        AllowedReserveAfterPriority = false;
        yield break;
    }
}

using System;
using UnityEngine;

/// <summary>
/// Event arguments for a lane change event
/// </summary>
public class LaneChangedEventArgs : EventArgs
{
    /// <summary>
    /// Constructor for LaneChangedEventArgs event arguments
    /// </summary>
    /// <param name="previousLane">Previous lane index</param>
    /// <param name="previousConnector">Previous connector index</param>
    /// <param name="previousPoint">Previous point index</param>
    /// <param name="previousDirection">Previous direction vector</param>
    /// <param name="lane">New lane index</param>
    /// <param name="connector">New connector index</param>
    /// <param name="point">New point index</param>
    /// <param name="laneDirection">New lane direction vector</param>
    public LaneChangedEventArgs(int previousLane, int previousConnector, int previousPoint, Vector3 previousDirection, 
        int lane, int connector, int point, Vector3 laneDirection)
    {
        PreviousLane = previousLane;
        PreviousConnector = previousConnector;
        PreviousPoint = previousPoint;
        Lane = lane;
        Connector = connector;
        Point = point;
        LaneDirection = laneDirection;

    }
    /// <summary>
    /// Constructor for LaneChangedEventArgs event arguments
    /// </summary>
    /// <param name="lane">Lane index</param>
    /// <param name="connector">Connector index</param>
    /// <param name="point">Point index</param>
    /// <param name="laneDirection">Lane direction vector</param>
    public LaneChangedEventArgs(int lane, int connector, int point, Vector3 laneDirection)
    {
        // This overload leaves PreviousLane, PreviousConnector and PreviousPoint at their default
        // of 0, which cannot be told apart from a real index 0 unless the caller sets them
        // afterwards.
        Lane = lane;
        Connector = connector;
        Point = point;
        LaneDirection = laneDirection;
    }
    /// <summary>
    /// Get lane index
    /// </summary>
    public int Lane { get; private set; }
    /// <summary>
    /// Get connector index
    /// </summary>
    public int Connector { get; private set; }
    /// <summary>
    /// Get point index
    /// </summary>
    public int Point { get; private set; }
    /// <summary>
    /// Get lane direction vector
    /// </summary>
    public Vector3 LaneDirection { get; private set; }
    /// <summary>
    /// Unlike Lane, Connector and Point, these have public setters, so any subscriber can overwrite
    /// them and later subscribers will see the changed values.
    /// </summary>
    public int PreviousLane { get; set; }
    public int PreviousConnector { get; set; }
    public int PreviousPoint { get; set; }
}

/// <summary>
/// Both values are fixed at construction and read-only to subscribers.
/// </summary>
public class YieldConnectorEventArgs : EventArgs
{
    public TSLaneInfo LaneInfo { get; private set; }
    public int ConnectorIndex { get; private set; }
    public YieldConnectorEventArgs(TSLaneInfo laneInfo, int connectorIndex)
    {
        LaneInfo = laneInfo;
        ConnectorIndex = connectorIndex;
    }
}

public class StopConnectorEventArgs : EventArgs
{
    /// <summary>
    /// The point is stored as the given reference, with no null check.
    /// </summary>
    public StopConnectorEventArgs(TSPoints point)
    {
        Point = point;
    }
    public TSPoints Point { get; private set; }
}

/// <summary>
/// TrafficLight event arguments
/// </summary>
public class TrafficLightEventArgs : EventArgs
{
    /// <summary>
    /// Constructor for TrafficLight event arguments
    /// </summary>
    /// <param name="trafficLight">Instance of TSTrafficLight that is the owner of the node</param>
    /// <param name="node">Node index</param>
    public TrafficLightEventArgs(TSTrafficLight trafficLight, int node)
    {
        TrafficLight = trafficLight;
        // The "this." qualifier is required because the parameter has the same name as the
        // property; without it the parameter would be assigned to itself.
        this.node = node;
    }

    public TSTrafficLight TrafficLight { get; private set; }
    public int node { get; private set; }
}

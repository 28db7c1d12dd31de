/*
 * Describes a blade's turn input and turn readings, its range and affected area and height, and
 * its throwing distance. It also covers the removal rate, the snow removed so far and the limit
 * position.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IBlade
    {
        float TurnInput { get; set; }
        float Turn { get; }
        float TurnPercentage { get; }
        float TurnFromMinimum { get; }
        float Range { get; }
        float AffectedArea { get; }
        float AffectedHeight { get; }
        float ThrowingDistance { get; }
        float RemovingRate { get; }
        float SnowRemovedAccumulated { get; }
        Vector3 LimitPosition { get; }
    }
}

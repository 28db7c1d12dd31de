/*
 * Events for leaving and returning to the road; OnOffroad carries an int.
 */
using System;

namespace VehicleDynamics
{
    public interface IOffroad
    {
        event Action<int> OnOffroad;
        event Action OnOnroad;
    }
}

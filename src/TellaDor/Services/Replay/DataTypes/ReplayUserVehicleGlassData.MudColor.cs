/*
 * Adds a public mud colour field to the user vehicle glass replay data.
 */
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public partial class ReplayUserVehicleGlassData
    {
        public Color MudColor;
    }
}

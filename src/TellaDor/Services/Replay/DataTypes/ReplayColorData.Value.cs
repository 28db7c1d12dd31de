/*
 * Adds the colour value that the material recorder writes and the material player applies.
 */
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public partial class ReplayColorData
    {
        public Color Value { get; set; }
    }
}

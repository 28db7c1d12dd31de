/*
 * Adds an Inspector-set covering colour to the oil modifier.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public partial class OilModifier
    {
        [SerializeField] private Color _coveringColor;
    }
}

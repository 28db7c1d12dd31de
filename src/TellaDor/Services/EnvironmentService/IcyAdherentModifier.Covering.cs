/*
 * Adds an Inspector-set covering colour to the icy adherence modifier.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public partial class IcyAdherentModifier
    {
        [SerializeField] private Color _coveringColor;
    }
}

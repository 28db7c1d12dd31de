/*
 * Adds a private, inspector-serialized covering colour to DegradedAsphaltModifier.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public partial class DegradedAsphaltModifier
    {
        [SerializeField] private Color _coveringColor;
    }
}

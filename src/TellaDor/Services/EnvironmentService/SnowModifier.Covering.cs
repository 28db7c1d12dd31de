/*
 * Adds an Inspector-set covering colour to the snow modifier's nested Sets class.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public partial class SnowModifier
    {
        public partial class Sets
        {
            [SerializeField] private Color _coveringColor;
        }
    }
}

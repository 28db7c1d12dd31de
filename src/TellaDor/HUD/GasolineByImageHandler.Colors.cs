using UnityEngine;

namespace TellaDor.HUD
{
    public partial class GasolineByImageHandler
    {
        /// <summary>
        /// The colour of an unlit segment.
        /// </summary>
        private Color darkGrey;
    }
}

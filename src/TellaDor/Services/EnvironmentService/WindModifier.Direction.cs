/*
 * Adds an Inspector-set list of wind direction vectors to the wind modifier's nested Sets class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public partial class WindModifier
    {
        public partial class Sets
        {
            [SerializeField] private List<Vector3> _directionWind;
        }
    }
}

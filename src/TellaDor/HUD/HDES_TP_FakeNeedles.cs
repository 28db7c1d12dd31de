/*
 * Holds ammeter, brake pressure and diesel exhaust needles, each paired with a mid value hidden
 * from the Inspector.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_TP_FakeNeedles : AbstractHComponentDescriptor
    {

        /// <summary>
        /// Still serialized, only hidden in the Inspector.
        /// </summary>
        [HideInInspector]
        public float AmmeterMidValue;
        public Needle AmmeterNeedle;

        [HideInInspector]
        public float BrakePressureMidValue;
        public Needle BrakePressureNeedle;

        [HideInInspector]
        public float DieselExhaustMidValue;
        public Needle DieselExhaustNeedle;
    }
}

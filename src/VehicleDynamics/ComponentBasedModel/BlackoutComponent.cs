/*
 * Stores two serialized flags, blackout and dash, which callers read through properties and
 * overwrite through setters. Nothing here acts on either value beyond storing it.
 */
using UnityEngine;
using VehicleDynamics.Components;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
    public class BlackoutComponent : BaseVehicleComponent, IBlackout
    {
        [SerializeField] private bool _blackout;
        [SerializeField] private bool _dash;

        public bool Blackout => _blackout;

        public bool Dash => _dash;

        public void SetBlackout(bool state)
        {
            _blackout = state;
        }

        public void SetDash(bool state)
        {
            _dash = state;
        }
    }
}

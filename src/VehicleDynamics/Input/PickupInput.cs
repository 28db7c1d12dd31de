/*
 * Basic vehicle-dynamics input extended with a pickup 4x4 input module.
 */
using Rewired;

using TellaDor.Services;
using TellaDor.Vehicles;


using UnityEngine;
using Zenject;

using Assert = UnityEngine.Assertions.Assert;

namespace VehicleDynamics.Input
{
    public class PickupInput : VehicleDynamicsProBasicInput
    {
        public Pickup4x4Input pickup4x4Input;
    }
}

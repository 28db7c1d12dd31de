/*
 * Handler type for ILifterAGX.OnPalletLoad, passing the pallet GameObject that was loaded.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public delegate void OnPalletLoad(GameObject loadedPallet);
}

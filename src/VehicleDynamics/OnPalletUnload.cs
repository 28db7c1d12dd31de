/*
 * Handler type for ILifterAGX.OnPalletUnload, passing the pallet GameObject that was unloaded.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public delegate void OnPalletUnload(GameObject unloadedPallet);
}

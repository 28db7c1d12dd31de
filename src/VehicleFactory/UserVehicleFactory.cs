/*
 * Factory for user vehicles built directly on BaseVehicleFactory that adds the external camera
 * pivots piece. Both constructors pass the collection to the base, and the shorter one leaves the
 * settings to the base defaults.
 */
using UnityEngine;
using Zenject;
using static VehicleDynamics.Cargo;

namespace VehicleFactory
{
	public class UserVehicleFactory : BaseVehicleFactory
	{
		private UserVehiclePieceCollection userVehiclePieceCollection;

		// (4 param)
		public UserVehicleFactory (UserVehiclePieceCollection basePieceCollection, ParsedSettings parsedSettings, VehicleDynamics.SerializedSettings serializedSettings, DiContainer container) : base (basePieceCollection, parsedSettings, serializedSettings, container)
		{
			this.userVehiclePieceCollection = basePieceCollection;
		}

		// (2 param)
		public UserVehicleFactory (UserVehiclePieceCollection basePieceCollection, DiContainer container) : base (basePieceCollection, container)
		{
			this.userVehiclePieceCollection = basePieceCollection;
		}

		public GameObject IntantiateExternalCameraPivots()
		{
			// Returns the whole pivots object as a GameObject rather than a single pivot
			// component.
			return userVehiclePieceCollection.externalCameraPivotsPrefab.Get<GameObject> ();
		}
	}
}

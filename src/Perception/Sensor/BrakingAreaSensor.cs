/*
 * Tracks escape-lane objects that sight stimuli report within maxDistance, and subscribes to their
 * RigidBodyObservable trigger events while they are close. It unsubscribes when a later report
 * puts them beyond that distance. Trigger entries from solid user-vehicle colliders record the
 * collider's parent object, and trigger exits remove it; when none remain, OnVehicleDecelerating
 * is raised with false. While any object is recorded, each Update reads the wheels' last ground
 * hits and raises OnVehicleDecelerating with true when a wheel stands on the "Escape Lane" physic
 * material and the stored flag is false. Init must run before Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Perception.Stimulus;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;

namespace Perception.Sensor
{
	[Serializable]
	public class BrakingAreaSensor : SensorBase
	{
		[Range(.1f, 5f)]
		public float maxDistance ;

		public event Action<bool> OnVehicleDecelerating;
        /// <summary>
        /// Keyed by escape-lane object. The value may be null when the object has no
        /// RigidBodyObservable; the key still marks the object as tracked.
        /// </summary>
        private Dictionary<GameObject, RigidBodyObservable> _brakingAreaObservables;
		/// <summary>
		/// Holds the result of the last wheel check. CheckWheelsContact only raises true while this
		/// is false.
		/// </summary>
		private bool _vehicleDecelerating;
		/// <summary>
		/// Parent objects of user-vehicle colliders currently inside a tracked trigger, stored
		/// without duplicates.
		/// </summary>
		private List<GameObject> _vehicleObjectsInContact;
		private IVehicleService _vehicleService;
		private const string BreakingAreaPhysicMaterialName = "Escape Lane";

		private IEnumerable<SightStimulus> EntitiesDetected { get; set; }

		public void Init(IEnumerable<SightStimulus> entitiesDetected, IVehicleService vehicleService)
		{
			_brakingAreaObservables = new Dictionary<GameObject, RigidBodyObservable>();
			_vehicleObjectsInContact = new List<GameObject>();
			EntitiesDetected = entitiesDetected;
			_vehicleService = vehicleService;
		}

		public override void Update()
		{
			if (!enabled) return;
			CheckEntities();
			CheckWheelsContact();
		}

        private void CheckEntities()
        {
            foreach (var detectedEntity in EntitiesDetected)
            {
                // Only stimuli whose MultiTag lists EscapeLane are used. Source is cast to
                // Transform, so these stimuli must wrap a Transform.
                if(ObjectUtil.IsNotNull(detectedEntity.multiTag) && detectedEntity.multiTag.Tags.Contains(Tags.EscapeLane))
                {
                    if (detectedEntity.minDistance <= maxDistance)
                    {
                        // The object is added only once, so its trigger events are never
                        // subscribed twice.
                        if (!_brakingAreaObservables.Keys.Contains(((Transform)detectedEntity.Source).gameObject))
                        {
	                        RigidBodyObservable rigidbodyObservable = ((Transform)detectedEntity.Source).gameObject.GetComponent<RigidBodyObservable>();
                            AddObservable(((Transform)detectedEntity.Source).gameObject, rigidbodyObservable);
                        }
                    }
                    else
                    {
                        // A tracked object reported beyond maxDistance is unsubscribed and dropped
                        // from the map.
                        if (_brakingAreaObservables.Keys.Contains(((Transform)detectedEntity.Source).gameObject))
                        {
							RemoveObservable(((Transform)detectedEntity.Source).gameObject, _brakingAreaObservables[((Transform)detectedEntity.Source).gameObject]);
                        }
                    }
                }
            }
        }

		private void RemoveObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if(ObjectUtil.IsNotNull( rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver -= BrakingAreaInContact;
                rigidbodyObservable.OnTriggerExitObserver -= BrakingAreaOutContact;
            }

            _brakingAreaObservables.Remove(go);
        }

        private void AddObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if(ObjectUtil.IsNotNull(rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver += BrakingAreaInContact;
                rigidbodyObservable.OnTriggerExitObserver += BrakingAreaOutContact;
            }

            _brakingAreaObservables.Add(go, rigidbodyObservable);
        }

        private void BrakingAreaOutContact(Collider col, GameObject self)
        {
            // Exits from objects that were never recorded are ignored. The false event fires only
            // when the last recorded object leaves.
            if (col.transform.parent != null && _vehicleObjectsInContact.Contains(col.transform.parent.gameObject))
            {
                _vehicleObjectsInContact.Remove(col.transform.parent.gameObject);
                if(_vehicleObjectsInContact.Count < 1 && ObjectUtil.IsNotNull(OnVehicleDecelerating)) OnVehicleDecelerating.Invoke(false);
            }
        }

		private void BrakingAreaInContact(Collider col, GameObject self)
        {
	        // Only solid colliders on the P_UserVehicle layer count. Their parent object is
	        // recorded so that several colliders of one vehicle add a single entry.
	        if (col.gameObject.layer == LayerMask.NameToLayer("P_UserVehicle") && !col.isTrigger && !_vehicleObjectsInContact.Contains(col.transform.parent.gameObject))
				_vehicleObjectsInContact.Add(col.transform.parent.gameObject);
        }

        private void CheckWheelsContact()
        {
            if(ObjectUtil.IsNotNull(_vehicleObjectsInContact) && _vehicleObjectsInContact.Count > 0)
            {
                IVehicle vehicle = _vehicleService.MainVehicle.Dynamics;
                if (vehicle != null)
                {
					bool decelerate = false;
                    // The flag is overwritten for each wheel that has a material, and the loop
                    // breaks at the first wheel on the braking material, so the outcome depends on
                    // wheel order. If wheel 0 is on it, true fires once and later frames stop at
                    // wheel 0 with the flag still true. If wheel 0 is on asphalt and wheel 1 is on
                    // it, wheel 0 first resets the flag, so wheel 1 sets decelerate again. Wheels
                    // with no ground hit or material leave the flag unchanged.
                    foreach(IWheelState wheelState in vehicle.Wheels.WheelStates())
                    {
                        if(ObjectUtil.IsNotNull(wheelState.lastGroundHit))
                        {
                            if(ObjectUtil.IsNotNull(wheelState.lastGroundHit.physicMaterial))
                            {
                                if(!_vehicleDecelerating && wheelState.lastGroundHit.physicMaterial.name.Equals(BreakingAreaPhysicMaterialName))
									decelerate = true;

								_vehicleDecelerating = wheelState.lastGroundHit.physicMaterial.name.Equals(BreakingAreaPhysicMaterialName);

								if (_vehicleDecelerating)
                                {
                                    break;
                                }
                            }
                        }
                    }
					if(decelerate && ObjectUtil.IsNotNull(OnVehicleDecelerating)) OnVehicleDecelerating.Invoke(true);
                }
            } else
            {
                // With no vehicle object in contact the flag is reset, so the next contact can
                // raise true again.
                if(_vehicleDecelerating) _vehicleDecelerating = false;
            }
        }

		public override void FinalizeInScene()
		{
			// When the sensor is disabled its collections are kept.
			if (!enabled) return;

			_brakingAreaObservables.Clear();
			_brakingAreaObservables = null;
			_vehicleObjectsInContact.Clear();
			_vehicleObjectsInContact = null;
		}
	}
}

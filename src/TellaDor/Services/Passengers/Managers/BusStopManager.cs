/*
 * Finds every bus stop descriptor in the scene and gives each one a trigger collider sized to the
 * main vehicle plus that stop's margin. It then follows the stops that the vehicle's perception
 * controller reports. Init must run first: it subscribes to perception and builds the state used
 * by OnUpdate, the perception handlers and Finish. On each update, when stops are available, the
 * perception controller's next stop becomes the selected stop if it differs from the current one;
 * the optional passengers manager is told and OnBusStopSelected is raised.
 */
using System;
using System.Collections.Generic;
using Perception;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Passengers.Managers
{
	public class BusStopManager : MonoBehaviour, IBusStopManager, IPassengersServiceManager, IPassengersServiceUpdateManager
	{
		IVehiclePerceptionController _vehiclePerception;
		[Inject]
		VehicleDynamics.IVehicleService _vehicleService;
		[InjectOptional]
		IPassengerFactoryService _passengerFactoryService;
		[InjectOptional]
		IBusStopPassengersManager passengersManager;
		[InjectOptional]
		IBusPassengers busPassengers;
		/// <summary>
		/// _busStopsInitialized holds the stops that have been detected and not yet reported
		/// missing. _busStopsAvailable turns false when that list empties or perception has no stop
		/// entities.
		/// </summary>
		BusStopPassengersDescriptor[] _busStops;
		bool                         _busStopsAvailable;
		BusStopPassengersDescriptor  busStopSelected;
		List<BusStopPassengersDescriptor> _busStopsInitialized;
		bool BusRequest => busPassengers != null && busPassengers.AnyStopRequest();

		public event Action<BusStopPassengersDescriptor> OnBusStopSelected;
		public event Action<BusStopPassengersDescriptor> OnBusStopNearby;

		public void Init()
		{
			FindAllBusStops();

			if (_busStops == null || _busStops.Length == 0)
			{
				// With no bus stops the component removes itself and skips subscribing.
				// _busStopsInitialized then stays null, so Finish also skips unsubscribing.
				Destroy(this);
				return;
			}

			SubscribeToPerception();
			
			_busStopsInitialized = new List<BusStopPassengersDescriptor>();
			CreateBusStopBounds();
			CheckBusStopPassengers();
			passengersManager?.Init(_busStops);
		}

		void CheckBusStopPassengers()
		{
			foreach (PassengersDescriptor busStop in _busStops)
			{
				if(busStop.boardPassengers.Count < 1) Debug.LogError("Bus stop with undefined positions for board passengers");
				if(busStop.unboardPassengers.Count < 1) Debug.LogError("Bus stop with undefined positions for unboard passengers");
			}
		}

		void DestroyPassengers()
		{
			foreach (PassengersDescriptor busStop in _busStops)
			{
				// A boarding place holds a spawned passenger as its first child, and only those
				// passengers are handed to the factory.
				foreach (PlaceDescriptor place in busStop.boardPassengers)
					if (place.transform.childCount > 0)
						_passengerFactoryService.DestroyPassenger(place.transform.GetChild(0).GetComponentInChildren<PassengerDescriptor>());
			}
		}

		private void SubscribeToPerception()
		{
			_vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
			
			_vehiclePerception.OnBusStopDetected += OnBusStopDetected;
			_vehiclePerception.OnBusStopMissing  += OnBusStopMissing;
			_vehiclePerception.OnBusStopNearby += HandleBusStopNearby;
		}

		private void UnsubscribeToPerception()
		{
			_vehiclePerception.OnBusStopDetected -= OnBusStopDetected;
			_vehiclePerception.OnBusStopMissing  -= OnBusStopMissing;
			_vehiclePerception.OnBusStopNearby -= HandleBusStopNearby;
		}

		private void FindAllBusStops()
		{
			_busStops = FindObjectsOfType<BusStopPassengersDescriptor>();
		}

		private void CreateBusStopBounds()
		{
			Vector3 vehicleSize = _vehicleService.MainVehicle.Dynamics.VehicleSizeQuery.Size;

			foreach (BusStopPassengersDescriptor busStopPassengersDescriptor in _busStops)
			{
				BoxCollider boxCollider = busStopPassengersDescriptor.busStopCollider.gameObject.AddComponent<BoxCollider>();		//Collider para el autobus, placeholder para los pasajeros
				boxCollider.size = vehicleSize + busStopPassengersDescriptor.marginBusStopArea;	
				// The center is moved back by half the size on x and z and up by half on y, so the
				// box reaches into negative local x and z. For example, a size of (4, 3, 12) gives
				// a center of (-2, 1.5, -6).
				boxCollider.center = new Vector3(boxCollider.size.x * -1/2.0f, boxCollider.size.y/2.0f, boxCollider.size.z * -1/2.0f);
				boxCollider.isTrigger = true;
				MultiTag multiTag = busStopPassengersDescriptor.busStopCollider.gameObject.AddComponent<MultiTag>();
				multiTag.AddTag(Tags.BusStop);
				busStopPassengersDescriptor.busStopCollider.gameObject.layer = LayerMask.NameToLayer("P_Obstacle");
				busStopPassengersDescriptor.busStopCollider.gameObject.AddComponent<RigidBodyObservable>();
				busStopPassengersDescriptor.busStopBounds = new Bounds(boxCollider.center, boxCollider.size);
				
				if (busStopPassengersDescriptor.busStopCollider.childCount > 0) // Placeholder area
					busStopPassengersDescriptor.busStopCollider.GetChild(0).transform.localScale = boxCollider.size;
			}
		}

		public void OnUpdate()
		{
			CheckUnboarRequested();
			CheckBoardRequested();
		}
		
		private void CheckBoardRequested()
		{
			if (!_busStopsAvailable) return;
			
			CheckNextStop();
		}

		void CheckNextStop()
		{
			BusStopPassengersDescriptor currentBusStop = _vehiclePerception.GetNextBusStopEntity;
			// Selection changes only for a non-null next stop that differs from the current one,
			// so a null report keeps the current stop selected.
			if (busStopSelected != currentBusStop && currentBusStop != null)
			{
				SelectNextBusStop();
			}
		}

		private void UpdatePassengerStatusBusStopMissing(BusStopPassengersDescriptor busStopMissing)
		{
			if (_busStopsInitialized.Contains(busStopMissing))
			{
				_busStopsInitialized.Remove(busStopMissing);
			}

			if (_busStopsInitialized.Count < 1) _busStopsAvailable = false;
		}

		private void CheckUnboarRequested()
		{
			if (!this.BusRequest || !_busStopsAvailable) return;

			CheckNextStop();
		}

		void SelectNextBusStop()
		{
			busStopSelected = _vehiclePerception.GetNextBusStopEntity;
			passengersManager?.SelectBusStop(busStopSelected);
			OnBusStopSelected?.Invoke(busStopSelected);
		}

		private void OnBusStopMissing(PassengersDescriptor busStop)
		{
			// Losing the selected stop clears the selection and makes the passengers manager
			// forget it, so a later update can select a new stop.
			if (busStop == busStopSelected  && busStopSelected != null)
			{
				busStopSelected = null;
				passengersManager?.ForgetBusStop();
			}

			// Availability also drops when perception has no bus stop entities, even if the
			// tracking list is not empty.
			if (!_vehiclePerception.HasBusStopEntities) _busStopsAvailable = false;
			UpdatePassengerStatusBusStopMissing(busStop as BusStopPassengersDescriptor);
		}

		private void OnBusStopDetected(BusStopPassengersDescriptor busStop)
		{
			_busStopsAvailable = true;
			if(!_busStopsInitialized.Contains(busStop))
			{
				_busStopsInitialized.Add(busStop);
			}
		}

		void HandleBusStopNearby(BusStopPassengersDescriptor busStop)
		{
			// The passengers manager is told about every nearby stop, but OnBusStopNearby fires
			// only for the selected one.
			passengersManager?.Near(busStop);
			if (busStop != busStopSelected) return;
			if(ObjectUtil.IsNotNull(OnBusStopNearby))
				OnBusStopNearby.Invoke(busStop);
		}

		public BusStopPassengersDescriptor GetNextBusStop()
		{
			return busStopSelected;
		}

		public void BoardPassengersRequest(PassengerType passengerType)
		{
			// These request methods call passengersManager without the null checks used elsewhere,
			// so they need it to be injected.
			passengersManager.RequestStop(passengerType);
		}
		
		public bool IsUploadRequested(PassengerType type)
		{
			return passengersManager.IsStopRequested(type);
		}

		public void ReleaseAllRequests()
		{
			passengersManager.ClearRequest(PassengerType.Common);
			passengersManager.ClearRequest(PassengerType.Handicapped);
			// The selected stop is dropped from the detected list, which can turn availability
			// off, while the selection itself stays set.
			if(ObjectUtil.IsNotNull(busStopSelected)) UpdatePassengerStatusBusStopMissing(busStopSelected);
		}

		public void Finish()
		{
			if (_passengerFactoryService != null) DestroyPassengers();
			
			_busStops = null;
			// A null list means Init returned early or Finish already ran; in both cases there are
			// no subscriptions to remove.
			if(_busStopsInitialized == null) return;
			UnsubscribeToPerception();
			_busStopsInitialized.Clear();
			_busStopsInitialized = null;
			
		}
	}
}

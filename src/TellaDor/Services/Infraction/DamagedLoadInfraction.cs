/*
 * Raises an infraction when the fork's pallet controller reports damaged load while the vehicle is
 * moving, at most once per 2 s. Inject looks up the fork component on the main vehicle, and Init
 * subscribes to the pallet controller's OnDamagedLoad. Each accepted report starts the cooldown
 * and fires the event. The FireInfractionEvent override keeps a per-id count that EventCount
 * reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class DamagedLoadInfraction : InfractionMonobehaviour
    {
        
        private VehicleDynamics.IVehicleService _vehicleService;
        private VehicleDynamics.IVehicle _query;
        private VehicleDynamics.IFork _fork;
        private bool _coolDown;

        private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();


        private FilteredSignalEdge flankedCollisionSignalEdge;
        private ForkPalletController forkPalletController;


        /// <summary>
        /// Returns if the event is being produced. Required method to filter if it is not produced in a coldown period
        /// </summary>
        public override bool IsInfringing()
        {
            return flankedCollisionSignalEdge != null ? flankedCollisionSignalEdge.RawSignal : false;
        }

        /// <summary>
        /// Gives 0 until the first fired event adds an entry.
        /// </summary>
        public override int EventCount { get { return _countDictionary.Count == 0 ? 0 : _countDictionary[this.id]; } }

        [InjectAttribute]
        private void Inject(VehicleDynamics.IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // The fork is fetched at injection time, so the main vehicle's dynamics must already
            // exist then.
            _fork = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IFork>();
        }

        public override void Init()
        {
            forkPalletController = _fork.GetPalletController();
            forkPalletController.OnDamagedLoad += ForkPalletController_OnDamagedLoad;
        }

        private void ForkPalletController_OnDamagedLoad()
        {
            // Reports at or below 1 km/h are ignored, as are any inside the cooldown. Example:
            // reports at 0 s and 1.5 s while driving give one infraction; a report at 2.5 s gives
            // a second.
            if (!_coolDown && _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() > 1.0f)
            {   
                // StartCoroutine runs the coroutine up to its first yield immediately, so
                // _coolDown is already true when FireInfractionEvent runs.
                StartCoroutine(SetInfractionToFalse());
                FireInfractionEvent();
            }
        }

        private IEnumerator SetInfractionToFalse()
        {
            _coolDown = true;
            yield return new WaitForSeconds(2.0f);
            _coolDown = false;
        }
        protected override void FireInfractionEvent()
        {
            // The first event adds the entry; later events increment it.
            if (_countDictionary.ContainsKey(this.id))
            {
                _countDictionary[id]++;
            }
            else
            {
                _countDictionary[id] = 1;
            }
            base.FireInfractionEvent();
        }

        /// <summary>
        /// Dispose Method 
        /// </summary>
        public override void Dispose()
        {
            // Counts are released; the pallet handler is detached only if Init obtained a
            // controller.
            _countDictionary.Clear();
            _countDictionary = null;
            if(forkPalletController != null)
                forkPalletController.OnDamagedLoad -= ForkPalletController_OnDamagedLoad;
            base.Dispose();
        }
    }
}

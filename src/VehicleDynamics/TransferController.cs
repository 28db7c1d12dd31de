/*
 * Holds a pickup's transfer case and differential selections and announces some changes through
 * events. CreateIfPickup returns null unless the vehicle has a UserVehiclePickup, so callers must
 * handle null. SetTransferInput and SetDifferentialBlock raise their events even when the value is
 * unchanged. The TwoH, FourH and FourL setters raise no event, and SetChains only raises OnChains
 * without storing any state.
 */
using System;
using UnityEngine;
using Zenject;

namespace VehicleDynamics {
    public class TransferController : ITransfer, IComponent {
        public TransferState TransferPosition { get; private set; }
        public bool DifferentialBlock { get; private set; }
        public bool TwoH { get; private set; }
        public bool FourH { get; private set; }
        public bool FourL { get; private set; }
        
        public event Action OnChains;
        public event Action OnTransfer;
        public event Action OnDifferential;
        
        private VehiclePhysics.VehicleBase vehicleBase;

        public TransferController(Vehicle vehicle) {
            vehicleBase = vehicle.VehicleBase;
        }

        public static TransferController CreateIfPickup(Vehicle vehicle) {
            if (vehicle.GetComponent<TellaDor.Vehicles.UserVehiclePickup>().IsNotNull()) {
                return new TransferController(vehicle);
            }
            return null;
        }

        public void SetTransferInput(TransferState transferInput) {
            TransferPosition = transferInput;
            OnTransfer?.Invoke();
        }
        
        public void SetDifferentialBlock(bool blockInput) {
            DifferentialBlock = blockInput;
            OnDifferential?.Invoke();
        }

        public void SetTwoH(bool twoH) {
            TwoH = twoH;
        }

        public void SetFourH(bool fourH) {
            FourH = fourH;
        }

        public void SetFourL(bool fourL) {
            FourL = fourL;
        }

        public void SetChains() {
            OnChains?.Invoke();
        }
    }
}

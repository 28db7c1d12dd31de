/*
 * Unity component that builds one helper per stored user vehicle whose key appears among the menu
 * keys, then answers lookups by menu key or id. GlobalInitialization fills UserVehicles from the
 * serialized DataModelManager, takes the VehiclePiecesCollection from the same GameObject and
 * reports ready. GetByMenuKey and GetById read UserVehicles, so they need that initialization to
 * have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using VehicleDatabase;
using VehicleDatabase.DataModel;
using VehicleFactory;
using System.Linq;

namespace TellaDor.Services {
    public class VehicleDatabaseService : MonoBehaviour, IVehicleDatabaseService{
        /// <summary>
        /// Assigned in the Inspector; its userData supplies every vehicle list read here.
        /// </summary>
        [SerializeField] DataModelManager dataModelManager;
        public string ServiceName { get { return GetType().Name; } }
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public List<UserVehicleHelper> UserVehicles { get; private set; }
        public VehiclePiecesCollection PiecesCollection { get; private set; }

        public void GlobalInitialization() {
            CreateCollection();
            // GetComponent returns null when the GameObject has no VehiclePiecesCollection, and
            // readiness is still reported.
            PiecesCollection = GetComponent<VehiclePiecesCollection>();
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        void CreateCollection () {
            // The list is rebuilt from scratch on each call, so a repeated initialization replaces
            // it rather than appending.
            UserVehicles = new List<UserVehicleHelper>();
            var filteredUserVehicles = FilterUserVehicleByKeys(VehicleDatabaseHelper.GetAllMenuKeys(), dataModelManager.userData.userVehicles);
            foreach (var userVehicle in filteredUserVehicles) {
                var item = new UserVehicleHelper();
                item.Init(dataModelManager.userData, userVehicle.id);
                UserVehicles.Add(item);
            }
        }

        private IEnumerable<UserVehicle> FilterUserVehicleByKeys(IEnumerable<string> menuKeys, IEnumerable<UserVehicle> userVehicles) {
            // Contains on an IEnumerable rescans the menu keys for each vehicle, so a vehicle is
            // kept only if its key matches one of them.
            return userVehicles.Where(us => menuKeys.Contains(us.key));
        }

        public UserVehicleHelper GetByMenuKey(string menuKey){
            // Returns the first helper whose key matches, or null when none does.
            return UserVehicles.FirstOrDefault(helper => helper.UserVehicle.key == menuKey);
        }

        public UserVehicleHelper GetById(int id){
            // Returns the first helper with that id, or null when none matches.
            return UserVehicles.FirstOrDefault(helper => helper.UserVehicle.id == id);
        }

        public string GetMenuKeyFromId(int id){
            // Reads the full user vehicle list rather than the filtered UserVehicles, so it can
            // return keys of vehicles that have no helper.
            return dataModelManager.userData.userVehicles.GetById(id).key;
        }
    }
}

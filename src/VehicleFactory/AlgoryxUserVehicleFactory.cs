/*
 * Builds a user vehicle for Zenject. Create looks up the piece collection for an id and starts its
 * setup. When setup completes, the vehicle is assembled from its root, physics, 3D model and
 * camera pivot pieces and handed to the onInit callback. The chassis goes under the root, the
 * model under the chassis rigidbody, and the camera pivot under the model.
 */
using UnityEngine;
using UnityEngine.Assertions;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using Zenject;
using TellaDor.Services;
using TellaDor.Vehicles;
using System;

namespace VehicleFactory
{

    public class AlgoryxUserVehicleFactory : IFactory<int, Action<IUserVehicle>, IUserVehicle>
    {
        private readonly IVehicleDatabaseService _databaseService;
        private readonly IGameObjectCreationService _goCreationService;

        /// <summary>
        /// Pieces and callback are held in fields, set for each load just before its completion
        /// runs, so overlapping Create calls keep their own state.
        /// </summary>
        private Action<IUserVehicle> _onActionCallback;
        private MotorVehiclePieceCollection _pieces;
        private AlgoryxUserVehicle _usrVehicle;

        public AlgoryxUserVehicleFactory(IGameObjectCreationService goCreationService, IVehicleDatabaseService dbService)
        {
            _databaseService = dbService;
            _goCreationService = goCreationService;
        }

        public IUserVehicle Create(int vehicleId, Action<IUserVehicle> onInit)
        {
            var pieces = _databaseService.PiecesCollection.GetMotorVehiclePieceCollection(vehicleId);
            // The lambda runs when the pieces finish setting up, which may be after Create has
            // returned.
            pieces.Setup(_goCreationService, () =>
            {
                _onActionCallback = onInit;
                _pieces = pieces;
                HandleOnFactory();
            });
            // The vehicle never comes back from here; callers receive it only through onInit.
            return null;
        }

        private void HandleOnFactory()
        {
            _usrVehicle = _pieces.rootPrefab.Get<AlgoryxUserVehicle>();
            _usrVehicle.Id = _pieces.id;
            
            var chassis = _pieces.physicsPrefab.Get<ConfigurableVehicle>();
            // UnityEngine.Assertions checks run only where assertions are enabled.
            Assert.IsNotNull(chassis,"Physics prefab cannot be null");
            _usrVehicle.Dynamics = chassis;
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_usrVehicle.transform, chassis.transform);
            // Init runs only after the chassis is parented under the vehicle and its local
            // position and rotation are reset.
            chassis.Init();

            GameObject model = _pieces.model3DPrefab.Get<UnityEngine.GameObject>();
            
            // The model hangs under the rigidbody component found inside the chassis rather than
            // under the chassis itself, so it moves with that body.
            AlgoryxVehicleRigidbody rb = chassis.GetInteriorComponent<IVehicleRigidbody>() as AlgoryxVehicleRigidbody;
            rb.AddChildAndResetItsLocalPositionAndRotation(model.transform);
            
            CameraPivotDescritor camPivot = _pieces.cameraPivotPrefab.Get<CameraPivotDescritor>();
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(model.transform, camPivot.transform);
            _usrVehicle.Model3D = model;
            _onActionCallback?.Invoke(_usrVehicle);
        }
    }

}

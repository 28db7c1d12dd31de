/*
 * Base for traffic vehicle factories. Each Instantiate method asks a piece of the vehicle
 * collection for a GameObject, and the 3D model is also passed through CreatorTemplates in
 * simulation mode.
 */
using System;
using TellaDor.Services;
using Zenject;
using UnityEngine;

/**
 * Factory interface definiton for TrafficVehicle
 **/

namespace VehicleFactory
{
        public abstract class BaseTrafficVehicleFactory
        {
                protected TrafficVehiclePieceCollection vehicle;
                protected DiContainer container;

                protected BaseTrafficVehicleFactory(DiContainer container)
                {
                        this.container = container;
                }

                public void Setup(IGameObjectCreationService gameObjectCreationService, Action<BaseTrafficVehicleFactory> onFactoryLoaded)
                {
                        // Calls back at once with this factory and leaves the creation service
                        // unused, so loading is finished when Setup returns.
                        onFactoryLoaded(this);
                }

                public bool IsReady()
                {
                        // Always true, matching the synchronous Setup.
                        return true;
                }

                public GameObject InstantiateRoot()
                {
                        return vehicle.RootPrefab.Get<GameObject>();
                }

                public GameObject InstantiatePhysics()
                {
                        return vehicle.PhysicsPrefab.Get<GameObject>();
                }

                public GameObject InstantiateGraphics()
                {
                        GameObject model = vehicle.Model3DPrefab.Get<GameObject>();
                        // The method returns the model obtained from Get, after
                        // CreatorTemplates.Instantiate has run on it.
                        CreatorTemplates.Instantiate(model, TellaDor.SimulatorModes.Mode.Simulation);
                        return model;
                }
        }

}

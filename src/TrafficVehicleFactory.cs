/*
 * Assembles traffic vehicles and pedestrians from a piece collection and hands each finished root
 * object to a caller's callback. Create queues the callback and starts loading. When loading
 * completes, a root, a physics and a graphics object are instantiated, the latter two are placed
 * under the root, and the descriptors are wired onto the root's car and AI components. Callbacks
 * are dequeued first in, first out, so each finished object goes to the oldest waiting caller;
 * pedestrians finish only after their random appearance is spawned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using VehicleFactory;

public class TrafficVehicleFactory : BaseTrafficVehicleFactory
{
    public TrafficVehicleFactory(TellaDor.Services.IGameObjectCreationService gameObjectCreationService, DiContainer container,  TellaDor.Configuration.IConfiguration configuration) : base(container)
    {
        _gameObjectCreationService = gameObjectCreationService;
        _configuration = configuration;
    }

    public void Create(TrafficVehiclePieceCollection vehiclePieceCollection, Action<GameObject> onvehiclecreatedAction)
    {
        // Enqueued before loading starts, so the callback is already in the queue whenever the
        // loaded handler dequeues it.
        _onVehicleCreatedAction.Enqueue(onvehiclecreatedAction);
        vehiclePieceCollection.Setup(_gameObjectCreationService, OnVehicleLoaded);
    }

    private void OnVehicleLoaded(TrafficVehiclePieceCollection vehicle)
    {
        this.vehicle = vehicle;
        var root = InstantiateRoot();
        var physics = InstantiatePhysics();
        var graphics = InstantiateGraphics();

        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(root.transform, physics.transform);
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(root.transform, graphics.transform);
        // Non-pedestrian vehicles are wired and reported synchronously; pedestrians report later
        // through OnPedestrianEndSpawn.
        if (vehicle.Id != TrafficVehicleInfo.Id.Pedestrian)
            ResolveDescriptors(root, physics, graphics);
        else
            ResolvePedestriansDescriptors(root, physics, graphics);
    }

    private void OnVehicleCreatedCallback(GameObject root)
    {
        // Dequeue on an empty queue throws InvalidOperationException, so each completion has to
        // match one earlier Create.
        _onVehicleCreatedAction?.Dequeue().Invoke(root);
    }

    /// <summary>
    /// Wires the descriptors into the root's components and replaces the dip light lists with the
    /// graphics clone's light, if there is one. It then copies each physics wheel into the car and
    /// AI wheel slots by index, links it to its visual wheel and reports the root.
    /// </summary>
    private void ResolveDescriptors(GameObject root, GameObject physics, GameObject graphics)
    {
        JALTALORTrafficSimpleCar simpleCar = root.GetComponent<JALTALORTrafficSimpleCar>();
        JALTALORTrafficAI trafficAI = root.GetComponent<JALTALORTrafficAI>();
        JALTALORTrafficVehiclePhysicsDescriptor physicsDescriptor = physics.GetComponent<JALTALORTrafficVehiclePhysicsDescriptor>();
        JALTALORTrafficVehicleGraphicsDescriptor graphicsDescriptor = graphics.GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
        WheelsPivotDescriptor wheelDescriptor = graphics.GetComponent<WheelsPivotDescriptor>();

        CalculateVehicleSize(simpleCar, physicsDescriptor);
        
        simpleCar.GraphicsDescriptor = graphicsDescriptor;
        simpleCar.PhysicsDescriptor = physicsDescriptor;

        simpleCar.DipLights.LightGameObject.Clear();
        simpleCar.DipLights.LightsComponents.Clear();
        if (graphicsDescriptor.DipLightClone != null)
        {
            simpleCar.DipLights.LightGameObject.Add(graphicsDescriptor.DipLightClone);

            simpleCar.DipLights.LightsComponents.Add(graphicsDescriptor.DipLightClone.GetComponentInChildren<Light>());

        }

        for (int i = 0; i < physicsDescriptor.FrontWheels.Count; i++)
        {
            // Slots are written by index, so the car's FrontWheels and the AI's frontWheels need
            // at least as many entries as the physics descriptor.
            simpleCar.FrontWheels[i] = physicsDescriptor.FrontWheels[i];
            trafficAI.frontWheels[i] = physicsDescriptor.FrontWheels[i].transform;
            
            // Without a wheel pivot descriptor, one warning per graphics object name is logged and
            // the wheels get no visual link; a pivot list shorter than the physics list logs a
            // warning for each missing wheel.
            if (ObjectUtil.IsNull(wheelDescriptor))
            {
                if(!_warninGraphicsDescriptors.Contains(graphicsDescriptor.gameObject.name))
                {
                    _warninGraphicsDescriptors.Add(graphicsDescriptor.gameObject.name);
                    Debug.LogWarning(graphicsDescriptor.gameObject.name + " Vehiculo configuración antigua");
                }
            }
            else if(i >= wheelDescriptor.FrontWheels.Count)
            {
                Debug.LogWarning(wheelDescriptor.gameObject.name + " La rueda " + i + " front del vehiculo de trafico no estan asignadas, por lo que no se van a mover.");
            }
            else if ( wheelDescriptor.FrontWheels != null)
            {
                physicsDescriptor.FrontWheels[i]
                    .GetComponent<Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts.
                    JALTALORTrafficSimpleCar_Wheel>().VisualWheelTransform = wheelDescriptor.FrontWheels[i];
            }
           

        }

        for (int i = 0; i < physicsDescriptor.BackWheels.Count; i++)
        {
            simpleCar.BackWheels[i] = physicsDescriptor.BackWheels[i];
            if (ObjectUtil.IsNull(wheelDescriptor))
            {
                if (!_warninGraphicsDescriptors.Contains(graphicsDescriptor.gameObject.name))
                {
                    _warninGraphicsDescriptors.Add(graphicsDescriptor.gameObject.name);
                    Debug.LogWarning(graphicsDescriptor.gameObject.name + " Vehiculo configuración antigua");
                }
            }
            else if (i >= wheelDescriptor.BackWheels.Count)
            {
                Debug.LogWarning(wheelDescriptor.gameObject.name + " La rueda " + i + " back del vehiculo de trafico no estan asignadas, por lo que no se van a mover.");
            }
            else if ( wheelDescriptor.BackWheels != null)
            {
                physicsDescriptor.BackWheels[i]
                    .GetComponent<Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts.
                    JALTALORTrafficSimpleCar_Wheel>().VisualWheelTransform = wheelDescriptor.BackWheels[i];
            }

            
        }

        OnVehicleCreatedCallback(root);

    }

    /// <summary>
    /// Stores how far the collider's back lies from the physics object's origin along z; e.g. a
    /// collider centre at local z 0.5 with z extents of 2.3 gives 1.8.
    /// </summary>
    private void CalculateVehicleSize(JALTALORTrafficSimpleCar simpleCar, JALTALORTrafficVehiclePhysicsDescriptor physicsDescriptor)
    {
        Collider vehilceCollider = physicsDescriptor.VehicleCollider;
        Vector3 colliderCenter = physicsDescriptor.transform.InverseTransformPoint(vehilceCollider.bounds.center);
        
        simpleCar.OffsetVehicleToBack = Mathf.Abs(colliderCenter.z - vehilceCollider.bounds.extents.z);
    }

    private void ResolvePedestriansDescriptors(GameObject root, GameObject physics, GameObject graphics)
    {
        JALTALORTrafficPedestrianGraphicsDescriptor pedestrianGraphics = graphics.GetComponent<JALTALORTrafficPedestrianGraphicsDescriptor>();
        // If there is no pedestrian graphics descriptor, the bare root is passed to the queued
        // callback so later vehicles keep their own callbacks.
        if (pedestrianGraphics != null)
        {
            string country;
            // The pedestrian flag is true only when the configured country value equals "BH"; a
            // value that is not found leaves the string null, so the flag is false.
            _configuration.TryGetValue("Configuration_Country", out country);
            pedestrianGraphics.CreateRandomPedestrian(OnPedestrianEndSpawn, country == "BH");

        }
        else
            OnVehicleCreatedCallback(root);
    }

    private void OnPedestrianEndSpawn(GameObject pedestrian)
    {
        // The root of the spawned pedestrian's hierarchy is reported as the finished object.
        OnVehicleCreatedCallback(pedestrian.transform.root.gameObject);
    }

    private TellaDor.Services.IGameObjectCreationService _gameObjectCreationService;
    private TellaDor.Configuration.IConfiguration _configuration;
    private Queue<Action<GameObject>> _onVehicleCreatedAction = new Queue<Action<GameObject>>();
    /// <summary>
    /// Graphics object names already warned about, so each name is logged once.
    /// </summary>
    private List<string> _warninGraphicsDescriptors = new List<string>();
}

using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Zenject;

/// <summary>
/// What the driver would see and hear of the user's vehicle, written to the log by the start: once
/// it is ready, its key, physics controller and parts; then each second of simulation in which
/// something changed, its speed, engine, key and gear and the state of its parts (the probes
/// that its family adds), and each change of its ignition, transfer box and breakdowns as it
/// happens.
/// </summary>
public class VehicleLog : MonoBehaviour
{
    /// <summary>
    /// The state of a part of the vehicle, or null when the vehicle has no such part.
    /// </summary>
    public delegate string Probe(IUserVehicle vehicle);

    private static readonly List<Probe> probes = new List<Probe>();

    private IVehicleService vehicleService;
    private IUserVehicle vehicle;
    private ILocalizationService localization;
    private Probe[] present = new Probe[0];
    private string last;
    private float next;

    /// <summary>
    /// Adds the state of a kind of part to the vehicle's lines.
    /// </summary>
    public static void AddProbe(Probe probe)
    {
        if (!probes.Contains(probe)) probes.Add(probe);
    }

    [Inject]
    public void Init(IVehicleService vehicleService, ILocalizationService localization)
    {
        this.vehicleService = vehicleService;
        this.localization = localization;
        vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    private void OnVehicleReady()
    {
        vehicle = vehicleService.MainVehicle;
        present = probes.Where(probe => probe(vehicle) != null).ToArray();
        var dynamics = vehicle.Dynamics;
        string controller = dynamics.VehicleBase != null ? dynamics.VehicleBase.GetType().Name : dynamics.GetType().Name;
        var parts = vehicle.GetComponentsInVehicle<MonoBehaviour>().Select(part => part.GetType().Name)
            .Concat((dynamics as Vehicle)?.interiorObjects.Select(part => part.GetType().Name) ?? Enumerable.Empty<string>()).Distinct();
        Debug.Log(string.Format("[Vehicle] {0} (id {1}) ready on {2}: {3}", vehicleService.StaticInfo.MenuKey, vehicle.Id, controller, string.Join(", ", parts)));
        var ignition = dynamics.GetInteriorComponent<IIgnitionController>();
        if (ignition != null) ignition.OnStatusChanged += status => Debug.Log(string.Format("[Vehicle] {0:0.00} s ignition {1}", Time.time, status));
        var transferBox = dynamics.GetInteriorComponent<ITransferBox>();
        if (transferBox != null) transferBox.OnTransferBoxEngaged += () => Debug.Log(string.Format("[Vehicle] {0:0.00} s transfer box engaged", Time.time));
        var breakdowns = vehicle.BreakdownController;
        if (breakdowns != null)
        {
            breakdowns.OnBrokendown += breakdown => Debug.Log(string.Format("[Vehicle] {0:0.00} s breakdown {1} {2}", Time.time, breakdown.Id, new BreakdownHistoryLog(breakdown, Time.time, localization)));
            breakdowns.OnRepaired += breakdown => Debug.Log(string.Format("[Vehicle] {0:0.00} s repaired {1}", Time.time, breakdown.Id));
        }
    }

    private void Update()
    {
        if (vehicle == null || Time.time < next) return;
        next = Time.time + 1f;
        string line = State() + string.Concat(present.Select(probe => " | " + probe(vehicle)));
        if (line == last) return;
        last = line;
        Debug.Log(string.Format("[Vehicle] {0:0.00} s {1}", Time.time, line));
    }

    /// <summary>
    /// Speed, position and heading, pedals, key, engine and gear, as the driver's dashboard and
    /// window show them.
    /// </summary>
    private string State()
    {
        var dynamics = vehicle.Dynamics;
        var body = dynamics.VehicleTransform.Transform;
        var engine = dynamics.GetInteriorComponent<IEngine>();
        var gearbox = dynamics.GetInteriorComponent<IGearbox>();
        var ignition = dynamics.GetInteriorComponent<IIgnitionController>();
        var pedals = dynamics.GetInteriorComponent<IVehicleInput>();
        string state = string.Format("{0:0.0} km/h at ({1:0.0}, {2:0.0}) heading {3:0}", dynamics.VehicleRigidbody.SpeedInKilometersPerHour(), body.position.x, body.position.z, body.eulerAngles.y);
        if (pedals != null) state += string.Format(", throttle {0:0.0} brake {1:0.0}", pedals.Throttle(), pedals.Brake());
        if (ignition != null) state += ", key " + ignition.KeyStatus;
        if (engine != null) state += engine.IsWorking() ? string.Format(", engine on {0:0} rpm", engine.Rpm()) : engine.IsStalled() ? ", engine stalled" : ", engine off";
        if (gearbox != null) state += gearbox.IsAutomatic() ? string.Format(", gear {0} ({1})", gearbox.Gear(), gearbox.GetAutomaticMode()) : string.Format(", gear {0}", gearbox.Gear());
        return state;
    }
}

/*
 * Base for PlayMaker actions that use injected services. Construct stores the audio and vehicle
 * services and registers OnServiceReady, which caches the main vehicle's model and dynamics for
 * subclasses.
 */
using HutongGames.PlayMaker;
using TellaDor.Services.Audio;
using VehicleDynamics;
using Zenject;

public class WwiseAudioStateActionBase : FsmStateAction
{
	protected IGlobalAudioService _globalAudioService;
	protected IVehicleService _vehicleService;
	protected UnityEngine.GameObject _model3D;
	protected IVehicle _vehicle;

	[Inject]
	private void Construct(IGlobalAudioService globalAudioService, IVehicleService vehicleService)
	{
		_globalAudioService = globalAudioService;
		_vehicleService = vehicleService;

		_vehicleService.SubscribeVehicleReady(new System.Action(OnServiceReady));
	}

	protected void StopEvent(ref PlayingAudioId audioId)
	{
		// Null handles are ignored, and the field is cleared after stopping so callers can test it
		// to know nothing is playing.
		if (audioId == null) return;

		_globalAudioService.StopEvent(audioId);
		audioId = null;
	}

	protected virtual void OnServiceReady()
	{
		_model3D = _vehicleService.MainVehicle.Model3D;
		_vehicle = _vehicleService.MainVehicle.Dynamics;
	}
}

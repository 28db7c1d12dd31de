/*
 * Drives electric-vehicle audio from a PlayMaker state. Entering starts the electric ignition
 * event, and each update pushes speed and RPM parameters and plays or stops a reverse sound. The
 * update reads the engine, gearbox and static info that OnServiceReady caches, and it does nothing
 * until the vehicle service is ready. Leaving the state stops every tracked event.
 */
using HutongGames.PlayMaker;
using TellaDor.Services.Audio;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// PlayMaker state place here to and modify app audio engine
/// 
/// </summary>
public class ElectricEngineAudioStateAction : WwiseAudioStateActionBase
{
	public FsmString IgniteAudioId;
	public FsmString ReverseAudioId;

	private IStaticInfo _staticInfo;
	private IGearbox _gearboxController;
	private IEngine _engine;

	/// <summary>
	/// Handles of playing events, where null means not playing; StopEvent resets them to null.
	/// </summary>
	private PlayingAudioId _ignitionPlayingAudio;
	private PlayingAudioId _enginePlayingAudio;
	private PlayingAudioId _backwardsPlayingAudio;

	public override void OnEnter()
	{
		// The null check keeps a re-entry from starting a second ignition sound while a handle is
		// still held.
		if (_ignitionPlayingAudio == null)
			_ignitionPlayingAudio = _globalAudioService.PlayEvent(AudioConstants.Event.ElectricEngine_On, _model3D);
	}

	public override void OnUpdate()
	{
		if (!_vehicleService.IsServiceReady) return;

		// Absolute km/h is used so reversing still counts as positive speed, scaled from the
		// 0..MaxSpeed range onto 0..1.
		_globalAudioService.SetValue(AudioConstants.Parameters.Velocity_Electric, MathUtils.Scale(Mathf.Abs(_vehicle.VehicleRigidbody.SpeedInKilometersPerHour()), 0.0f, _staticInfo.MaxSpeed, 0.0f, 1.0f));

		_globalAudioService.SetValue(AudioConstants.Parameters.Rpm, MathUtils.Scale(_engine.Rpm(), 0.0f, _engine.MaxRpm, 0.0f, 1.0f));

		// Reverse counts either as an automatic gearbox in mode R or as a manual gearbox in a
		// negative gear.
		if ((_gearboxController.IsAutomatic() && _gearboxController.GetAutomaticMode() == GearboxAutomaticGear.R) ||
			(_gearboxController.IsManual() && _gearboxController.Gear() < 0))
		{
			// reversing
			if (ObjectUtil.IsNull(_backwardsPlayingAudio))
			{
				// The reverse sound starts once and is kept until the gear leaves reverse; with no
				// ReverseAudioId set, nothing plays.
				if (ReverseAudioId != null)
					_backwardsPlayingAudio = _globalAudioService.PlayEvent(ReverseAudioId.Value, _vehicleService.MainVehicle.Model3D);
			}
		}
		else
		{
			// Clearing the handle here lets the next shift into reverse start the sound again.
			StopEvent(ref _backwardsPlayingAudio);
		}
	}

	protected override void OnServiceReady()
	{
		// The base call fills _vehicle, which the lookups below read, so it must run first.
		base.OnServiceReady();
		_engine = _vehicle.GetInteriorComponent<IEngine>();
		_gearboxController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
		_staticInfo = _vehicle.GetInteriorComponent<IStaticInfo>();
	}

	public override void OnExit()
	{
		StopEvent(ref _backwardsPlayingAudio);
		StopEvent(ref _enginePlayingAudio);
		StopEvent(ref _ignitionPlayingAudio);
	}
}

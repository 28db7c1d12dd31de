/*
 * Sounds the blind-spot warning while the driver signals toward a side where perception reports an
 * entity. The alreadyPlaying flag makes the On and Off events post only on transitions.
 * FinalizeManager posts Off and drops the perception reference.
 */
using Perception;
using TellaDor.Services;
using TellaDor.Services.Audio;
using TellaDor.Services.Audio.Managers;
using VehicleDynamics;
using Zenject;

public class VehiclePerceptionAudioManager : BaseAudioManager
{
	[Inject]
	private IVehicleService vehicleService;
	[Inject]
	private IInputService inputService;

	private IVehiclePerceptionController perception;
	private bool alreadyPlaying = false;

	protected override void InitManager()
	{
		perception = vehicleService.MainVehicle.PerceptionController;
	}
	protected override void FinalizeManager()
	{
		StopBlind();
		perception = null;
	}
	protected override void UpdateManager()
	{
		// Either side can start the warning, and it stops only when neither side qualifies, so
		// switching sides keeps it running.
		if ((ShouldPlayBlindLeft() || ShouldPlayBlindRight()) && !alreadyPlaying)
		{
			PlayBlind();
		}
		if (!ShouldPlayBlindLeft() && !ShouldPlayBlindRight() && alreadyPlaying)
		{
			StopBlind();
		}
	}

	private bool ShouldPlayBlindRight()
	{
		// Both must hold: an entity on the right and the right signal button held down.
		return perception.IsEntityInBlindSpotOnTheRight && inputService.GetButton((int)Inputs.BUTTON_BUTTON_SIGNAL_RIGHT);
	}

	private bool ShouldPlayBlindLeft()
	{
		return perception.IsEntityInBlindSpotOnTheLeft && inputService.GetButton((int)Inputs.BUTTON_BUTTON_SIGNAL_LEFT);
	}

	private void PlayBlind()
	{
		// The flag is set before posting, so later updates see the warning as active and do not
		// post On again.
		alreadyPlaying = true;
		PlayEvent(AudioConstants.Event.Blind_Sensor_On, vehicleService.MainVehicle.Model3D);
	}

	private void StopBlind()
	{
		alreadyPlaying = false;
		PlayEvent(AudioConstants.Event.Blind_Sensor_Off, vehicleService.MainVehicle.Model3D);
	}
}

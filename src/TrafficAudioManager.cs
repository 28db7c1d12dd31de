/*
 * Gives each traffic vehicle an engine loop and an optional siren. On init it finds the parent
 * traffic AI, fills the static event tables once, and adds itself to a static list. Each update it
 * starts any missing sounds, converts the AI speed to km/h, interpolates an RPM within one of five
 * speed bands and sets a velocity switch from the raw speed. One static button subscription
 * toggles sirens on every registered manager, and FinalizeManager resets all of that shared state.
 */
using System.Linq;
using TellaDor.Services.Audio.Managers;
using TellaDor.Services.Audio;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AkGameObj))]
public class TrafficAudioManager : BaseAudioManager
{
	public enum SirenTypes { None, Ambulance, Police, Fire };
	public enum TrafficType { None, Car, Van, Moto, Byke, Bus, Train };

	/// <summary>
	/// Minimum rpm value for each type of velocity
	/// Indexed by moving states: Stop, Idle, Low, Mid, High
	/// </summary>
	int[] Min_RPMs = new int[] { 1500, 1750, 2000, 2250, 2500 };
	/// <summary>
	/// Maximum rpm value for each type of velocity
	/// Indexed by moving states: Stop, Idle, Low, Mid, High
	/// </summary>
	int[] Max_RPMs = new int[] { 2000, 2250, 2500, 2750, 3000 };
	/// <summary>
	/// Minimum car speed value for each type of velocity
	/// Indexed by moving states: Stop, Idle, Low, Mid, High
	/// </summary>
	int[] Min_Vel = new int[] { 0, 30, 60, 90, 120 };
	/// <summary>
	/// Maximum car speed value for each type of velocity
	/// Indexed by moving states: Stop, Idle, Low, Mid, High
	/// </summary>
	int[] Max_Vel = new int[] { 30, 60, 90, 120, 200 };

	/// <summary>
	/// PlaySound starts an event only while its handle counts as null, so each loop is posted once.
	/// </summary>
	private PlayingAudioId trafficSound;
	private PlayingAudioId sirenSound;

	private JALTALORTrafficAI trafficData;
	[SerializeField]
	private SirenTypes sirenType;
	[SerializeField]
	private TrafficType trafficType;
	private float rpm;
	private float carSpeed;
	private bool sirenAllowed = true;
	/// <summary>
	/// Setting false posts Siren_Off and drops the handle. Setting true only flips the flag, and
	/// PlaySound starts the siren on the next update.
	/// </summary>
	public bool SirenAllowed
	{
		get { return sirenAllowed; }
		set
		{
			if (!value)
			{
				globalAudioService?.PlayEvent(AudioConstants.Event.Siren_Off, gameObject);
				sirenSound = null;
			}
			sirenAllowed = value;
		}
	}

	public SirenTypes SirenType
	{
		get { return sirenType; }
		set { sirenType = value; }
	}

	/// <summary>
	/// Static tables shared by all instances: InitDicts fills them once and FinalizeManager empties
	/// them.
	/// </summary>
	private static Dictionary<SirenTypes, AudioGroupID> sirenToAudio = new Dictionary<SirenTypes, AudioGroupID>();
	private static Dictionary<TrafficType, AudioID> typeToAudio = new Dictionary<TrafficType, AudioID>();
	private static bool dicInitialized = false;

	/// <summary>
	/// Every initialized manager, which the static siren toggle walks; the guard below makes sure
	/// only one button subscription exists.
	/// </summary>
	private static List<TrafficAudioManager> trafficAudioManagers = new List<TrafficAudioManager>();
	private static bool isSubscribed = false;

	protected override void InitManager()
	{
		FindTrafficData();
		InitDicts();
		globalAudioService.SetSwitch(AudioConstants.Switch.Velocity_Entities_Idle, gameObject);

		if (!isSubscribed)
		{
			joi.SubscribeButtonPressed(OnEmergencySirenToggle, (int)Inputs.BUTTON_SIREN);
			isSubscribed = true;
		}

		trafficAudioManagers.Add(this);
	}

	private void FindTrafficData()
	{
		trafficData = GetComponentInParent<JALTALORTrafficAI>();
	}

	private void PlaySound()
	{
		// If FinalizeManager has cleared the tables, no sound starts, because the lookups would
		// miss.
		if(!dicInitialized) return;

		if (ObjectUtil.IsNull(trafficSound))
		{
			globalAudioService.SetSwitch(AudioConstants.Switch.Velocity_Entities_Idle, gameObject);
			trafficSound = globalAudioService.PlayEvent(typeToAudio[trafficType], gameObject);
		}

		// The siren needs a type other than None, no live handle, and permission from
		// SirenAllowed.
		if (sirenType != SirenTypes.None && ObjectUtil.IsNull(sirenSound) && SirenAllowed)
		{
			// The siren switch is set before Siren_On is posted so the event plays the chosen
			// siren kind.
			globalAudioService.SetSwitch(sirenToAudio[sirenType], gameObject);
			sirenSound = globalAudioService.PlayEvent(AudioConstants.Event.Siren_On, gameObject);
		}
	}

	protected override void UpdateManager()
	{
		// Until the parent AI is found, the manager retries each frame and skips the rest of the
		// update.
		if (trafficData == null)
		{
			FindTrafficData();
			return;
		}

		PlaySound();

		float carSpeedKM = trafficData.CarSpeed * 3.6f; //m/s to km/h

		int minMaxIndex = 0;
		if (carSpeedKM < 30)
			minMaxIndex = 0;
		else if (carSpeedKM < 60)
			minMaxIndex = 1;
		else if (carSpeedKM < 90)
			minMaxIndex = 2;
		else if (carSpeedKM < 120)
			minMaxIndex = 3;
		else if (carSpeedKM < 200)
			minMaxIndex = 4;

		// Linear interpolation inside the band, for example 45 km/h gives band 1: 1750 + (45 − 30)
		// × (2250 − 1750) / (60 − 30) = 2000 RPM.
		rpm = Min_RPMs[minMaxIndex] + (carSpeedKM - Min_Vel[minMaxIndex]) * (Max_RPMs[minMaxIndex] - Min_RPMs[minMaxIndex]) / (Max_Vel[minMaxIndex] - Min_Vel[minMaxIndex]);

		globalAudioService.SetValue(AudioConstants.Parameters.RPM_Entities, rpm, gameObject);

		// These thresholds use m/s: below 1 is idle, up to 11 (about 40 km/h) is low, up to 22
		// (about 79 km/h) is mid, and above that is high.
		if (trafficData.CarSpeed < 1)
		{
			SetSwitch(AudioConstants.Switch.Velocity_Entities_Idle, gameObject);
		}
		else if (trafficData.CarSpeed <= 11)
		{
			SetSwitch(AudioConstants.Switch.Velocity_Entities_Low, gameObject);
		}
		else if (trafficData.CarSpeed <= 22)
		{
			SetSwitch(AudioConstants.Switch.Velocity_Entities_Mid, gameObject);
		}
		else if (trafficData.CarSpeed > 22)
		{
			SetSwitch(AudioConstants.Switch.Velocity_Entities_High, gameObject);
		}
		carSpeed = trafficData.CarSpeed;
	}

	void OnDisable()
	{
		StopEvent(ref trafficSound, true);
		StopEvent(ref sirenSound, true);
	}

	protected override void FinalizeManager()
	{
		// This clears static state, so it affects every instance: the tables, the list and the
		// button subscription.
		dicInitialized = false;
		sirenToAudio.Clear();
		typeToAudio.Clear();

		joi.UnsubscribeButtonPressed(OnEmergencySirenToggle, (int)Inputs.BUTTON_SIREN);
		trafficAudioManagers.Clear();
		isSubscribed = false;
	}

	void InitDicts()
	{
		// Only the first caller fills the tables. Clearing them first keeps Add from throwing on
		// duplicate keys.
		if (dicInitialized)
			return;

		sirenToAudio.Clear();
		typeToAudio.Clear();

		sirenToAudio.Add(SirenTypes.Ambulance, AudioConstants.Switch.Sirens_Ambulance);
		sirenToAudio.Add(SirenTypes.Fire, AudioConstants.Switch.Sirens_Fire);
		sirenToAudio.Add(SirenTypes.Police, AudioConstants.Switch.Sirens_Police);
		// Every enum value gets an entry, so the dictionary lookups in PlaySound never miss while
		// the tables are filled.
		sirenToAudio.Add(SirenTypes.None, AudioConstants.Switch.None_);

		typeToAudio.Add(TrafficType.Bus, AudioConstants.Event.Bus_Entities);
		typeToAudio.Add(TrafficType.Byke, AudioConstants.Event.Byke_Entities);
		typeToAudio.Add(TrafficType.Car, AudioConstants.Event.Car_Entities);
		typeToAudio.Add(TrafficType.Moto, AudioConstants.Event.Moto_Entities);
		typeToAudio.Add(TrafficType.Van, AudioConstants.Event.Van_Entities);
		typeToAudio.Add(TrafficType.None, AudioConstants.Event.None);
		typeToAudio.Add(TrafficType.Train, AudioConstants.Event.None);

		dicInitialized = true;
	}

	static void OnEmergencySirenToggle(InputEventData inputEventData)
	{
		// Only active objects with a siren type count. If any siren is allowed, all are silenced;
		// otherwise all are off, so flipping turns them all on. For example, with three sirens of
		// which one is allowed, one press silences all three and the next press enables all three.
		List<TrafficAudioManager> allActiveTrafficSirens = trafficAudioManagers.Where(el => el.gameObject.activeSelf && el.SirenType != SirenTypes.None).ToList();
		bool anySirenActive = allActiveTrafficSirens.Any(el => el.SirenAllowed);

		if (anySirenActive)
			allActiveTrafficSirens.ForEach(el => { el.SirenAllowed = false; });
		else
			allActiveTrafficSirens.ForEach(el => { el.SirenAllowed = !el.SirenAllowed; });
	}
}

/*
 * Plays an air-release clip whenever the main vehicle's transfer box raises its engaged event.
 * InitManager loads the WAV from streaming assets in a coroutine and hooks the transfer box either
 * at once or once the vehicle service reports ready. FinalizeManager disables the source and
 * unhooks the event.
 */
using System.Collections;
using TellaDor.Services;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using Zenject;

/// <summary>
/// Audio manager for transfer boxes. Plays a sound when the transfer box is engaged.
/// </summary>
public class TransferBoxAudioManager : BaseAudioManager
{
	[Inject]
	private IVehicleService _vehicleService;

	private ITransferBox _transferBox;
	public AudioSource _audioSource;

	protected override void InitManager()
	{
		if (_audioSource == null)
			_audioSource = GetComponent<AudioSource>();

		// The clip loads asynchronously while the rest of the setup continues.
		StartCoroutine(GetAudioClip());

		if (_vehicleService.IsServiceReady)
			VehicleServiceReady();
		else
			_vehicleService.OnServiceReady += OnVehicleServiceReady;
	}

	private IEnumerator GetAudioClip()
	{
		string soundPath = Application.streamingAssetsPath + "/Sounds/AirRelease.wav";

		using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip(soundPath, AudioType.UNKNOWN))
		{
			yield return www.SendWebRequest();

			// On a failed load both this manager and the AudioSource are disabled, and the error
			// is logged with the path.
			if (www.isNetworkError || www.isHttpError)
			{
				enabled = false;
				_audioSource.enabled = false;
				Debug.LogError("Transfer box sound " + www.error + " path " + soundPath);
			}
			else
			{
				_audioSource.clip = DownloadHandlerAudioClip.GetContent(www);
				_audioSource.enabled = true;
			}
		}

	}
	
	private void OnVehicleServiceReady(IService service)
	{
		// Unsubscribing first ensures the hookup runs only once, even if the service raises ready
		// again.
		_vehicleService.OnServiceReady -= OnVehicleServiceReady;
		VehicleServiceReady();
	}
	
	private void VehicleServiceReady()
	{
		IVehicle vehicle = _vehicleService.MainVehicle.Dynamics;
		_transferBox = vehicle.GetInteriorComponent<ITransferBox>();
		_transferBox.OnTransferBoxEngaged += OnTransferBoxEngaged;
	}

	private void OnTransferBoxEngaged()
	{
		_audioSource.Play();
	}

	protected override void FinalizeManager()
	{
		_audioSource.enabled = false;

		// The transfer box stays null if the vehicle never became ready, so the check skips
		// unhooking.
		if (_transferBox != null)
			_transferBox.OnTransferBoxEngaged -= OnTransferBoxEngaged;
	}
}

/*
 * Plays the start sound on the vehicle model and finishes the state when the audio service invokes
 * the event callback. Entering again while a handle is still held instead stops that sound and
 * finishes at once.
 */
using HutongGames.PlayMaker;
public class IgnitionPlaySoundStateAction : WwiseAudioStateActionBase
{
	public FsmString startAudioId;
	public FsmString endAudioId;
	public FsmBool IsTheEngineWorking;
	public FsmBool WasTheEngineWorking;

	private TellaDor.Services.Audio.PlayingAudioId _playing;

	public override void OnEnter()
	{
		if (_playing == null)
			_playing = _globalAudioService.PlayEventWithCallback(startAudioId.Value, _model3D, HandlePlayEventCallback);
		else
		{
			StopEvent(ref _playing);
			Finish();
		}
	}

	private void HandlePlayEventCallback(object in_cookie, AkCallbackType in_type, AkCallbackInfo in_info)
	{
		Finish();
	}

	public override void OnExit()
	{
		StopEvent(ref _playing);
	}
}

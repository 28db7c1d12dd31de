/*
 * Replay control panel that ties play and pause buttons, a seek slider and a "current / total"
 * time label to the scene replay service. Play starts the replay from the slider value and
 * launches a coroutine that refreshes the label and slider once per second while the service
 * reports IsPlaying. Dragging the slider rewinds to that position and stops playback, and clicking
 * it pauses. Progress events move the slider and also stop playback. InitializeComponent makes the
 * subscriptions and OnDisable removes them. OnEnable removes and then re-adds them, so they never
 * stack.
 */
using UnityEngine;
using Zenject;
using System.Collections;
using Sirenix.OdinInspector;
using TellaDor.Services;
using TellaDor.Services.Replay;

namespace TellaDor.HUD
{ 
    public class HCOM_Replay : AbstractHComponent
    {
        private HDES_Replay replayDescriptor;

        [Inject] private ISceneReplayService _sceneReplayService = null;

        #region Properties.
        /// <summary>
        /// This yields the full type name, "TellaDor.HUD.HCOM_Replay".
        /// </summary>
        public override string ComponentID => this.GetType().ToString();
        #endregion

        public override void ShowComponent(object screenData)
        {
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            this.replayDescriptor = (HDES_Replay)descriptor;


            replayDescriptor.playButton.gameObject.SetActive(true);
            replayDescriptor.pauseButton.gameObject.SetActive(false);

            RefreshTime();

            _sceneReplayService.OnReplayProgress += HandleOnSceneReplayProgress;

            replayDescriptor.slider.OnChangeValue += OnChangeValueSlider;
            replayDescriptor.slider.OnClick += HandleOnClick;
            replayDescriptor.playButton.OnClickButton += OnClickPlayButton;
            replayDescriptor.pauseButton.OnClickButton += OnClickPauseButton;
        }

        private void HandleOnSceneReplayProgress(float replayIndex)
        {
            // After the slider moves, the label is refreshed and the pause handler stops the
            // replay, so every progress event leaves the panel paused with the play button
            // showing.
            replayDescriptor.slider.normalizedValue = replayIndex;

            RefreshTimePositionSlider();
            OnClickPauseButton();
        }

        private void OnChangeValueSlider()
        {
            // The slider value is passed as the rewind position, and the replay is then stopped so
            // the buttons show play.
            _sceneReplayService.RewindToIndex(replayDescriptor.slider.value);
            RefreshTimePositionSlider();
            OnClickPauseButton();
        }

        private void RefreshTimePositionSlider()
        {
            // Unlike RefreshTime, the current time here is worked out from CurrentReplayNormalized
            // instead of being read from CurrentReplayTime.
            replayDescriptor.replayTime.text = string.Concat(
                TimeUtils.GetTimeAsMMSString(_sceneReplayService.GetRealTimeCurrentPositionSlider(_sceneReplayService.CurrentReplayNormalized)),
                                                                " / ",
                                           TimeUtils.GetTimeAsMMSString(_sceneReplayService.LastReplayTime));
        }

        private void HandleOnClick()
        {
            // StartCoroutine runs UpdateTime up to its first yield before PauseReplay is called.
            // If the replay was playing, the label and slider refresh once, and after a second the
            // loop ends once IsPlaying is false.
            StartCoroutine(UpdateTime());
            _sceneReplayService.PauseReplay();
        }

        private void OnClickPlayButton()
        {
            _sceneReplayService.StartReplay(replayDescriptor.slider.value);
            replayDescriptor.playButton.gameObject.SetActive(false);
            replayDescriptor.pauseButton.gameObject.SetActive(true);
            // The coroutine starts after StartReplay, so its first IsPlaying check runs against
            // the replay that was just started.
            StartCoroutine(UpdateTime());
        }

        private void OnClickPauseButton()
        {
            _sceneReplayService.StopReplay();
            replayDescriptor.playButton.gameObject.SetActive(true);
            replayDescriptor.pauseButton.gameObject.SetActive(false);
        }

        private IEnumerator UpdateTime()
        {
            // A single WaitForSeconds instance is reused for every one-second step of the loop.
            var waitTime = new WaitForSeconds(1.0f);
            while (_sceneReplayService.IsPlaying)
            {
                RefreshTime();
                replayDescriptor.slider.value = _sceneReplayService.CurrentReplayNormalized;
                yield return waitTime;
            }
        }

        private void RefreshTime()
        {
            replayDescriptor.replayTime.text = string.Concat(
                                                TimeUtils.GetTimeAsMMSString(_sceneReplayService.CurrentReplayTime),
                                                " / ",
                                                TimeUtils.GetTimeAsMMSString(_sceneReplayService.LastReplayTime));
        }

        private void OnEnable()
        {
            // OnEnable can run before InitializeComponent has set the descriptor, and in that case
            // there is nothing to subscribe yet.
            if (replayDescriptor == null) return;

            // Removed first so a component initialized while inactive is not subscribed twice.
            replayDescriptor.slider.OnChangeValue -= OnChangeValueSlider;
            replayDescriptor.playButton.OnClickButton -= OnClickPlayButton;
            replayDescriptor.slider.OnClick -= HandleOnClick;
            replayDescriptor.pauseButton.OnClickButton -= OnClickPauseButton;
            replayDescriptor.slider.OnChangeValue += OnChangeValueSlider;
            replayDescriptor.playButton.OnClickButton += OnClickPlayButton;
            replayDescriptor.slider.OnClick += HandleOnClick;
            replayDescriptor.pauseButton.OnClickButton += OnClickPauseButton;

            if (_sceneReplayService != null)
            {
                // Removing the handler before adding it keeps it at one subscription across
                // repeated enable cycles.
                _sceneReplayService.OnReplayProgress -= HandleOnSceneReplayProgress;
                _sceneReplayService.OnReplayProgress += HandleOnSceneReplayProgress;
            }
        }

        private void OnDisable()
        {
            replayDescriptor.slider.OnChangeValue -= OnChangeValueSlider;
            replayDescriptor.playButton.OnClickButton -= OnClickPlayButton;
            replayDescriptor.slider.OnClick -= HandleOnClick;
            replayDescriptor.pauseButton.OnClickButton -= OnClickPauseButton;

            if (_sceneReplayService != null) _sceneReplayService.OnReplayProgress -= HandleOnSceneReplayProgress;
        }
    }
}

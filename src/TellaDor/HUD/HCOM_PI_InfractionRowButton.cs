/*
 * Shows one infraction as a row in the result panel: it colours the icon by category, writes the
 * time as mm:ss and the localized message, and adds the points when they are positive. In replay
 * mode, clicking the row seeks the replay to a few seconds before the infraction.
 * InitializeComponent must run before Initialize, because Initialize reads the descriptor that
 * InitializeComponent sets.
 */
using TellaDor.Services;
using TellaDor.Services.Replay;
using TellaDor.Services.Infraction;
using Zenject;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// HUD component to manage the infraction button in the result (replay) panel
    /// </summary>
    public class HCOM_PI_InfractionRowButton : AbstractHComponent
    {
        /// <summary>
        /// Set in InitializeComponent and dereferenced by Initialize and OnDestroy.
        /// </summary>
        private HDES_PI_InfractionRowButton _descriptor;

        /// <summary>
        /// Optional binding, so it may stay null; OnClick uses a null-conditional call, and a click
        /// then does nothing.
        /// </summary>
        [InjectOptional]
        private ISceneReplayService _sceneReplayService = null;

        private float _currentReplayTime = 0f;

        private const float TimeBeforeInfraction = 4;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_PI_InfractionRowButton)descriptor;
        }

        //Initialize HCOM on every infraction, insert text infraction
        public void Initialize(InfractionEventData infractionEventData)
        {
            InitializeValues(infractionEventData);

            if (hln.IsReplayMode())
            {
                // The seek lead is not clamped: an infraction at 10 s gives 6, and one at 2 s
                // gives -2.
                _currentReplayTime = infractionEventData.Time - TimeBeforeInfraction;
                // The click handler is attached only in replay mode, so live rows are not
                // clickable.
                _descriptor.button.onClick.AddListener(OnClick);
            }
        }

        private void InitializeValues(InfractionEventData infractionEventData)
        {
            // Any other category leaves the icon colour unchanged.
            if (infractionEventData.Category.Equals(Category.Security))
                _descriptor.icon.color = HUDDefaultConstants.SecurityColor;
            else if (infractionEventData.Category.Equals(Category.Efficiency))
                _descriptor.icon.color = HUDDefaultConstants.EfficiencyColor;

            // The cast truncates to whole seconds, so 125.7 becomes 125 and the text reads "02:05
            // - ".
            _descriptor.infractionTime.text = ConvertSecondsToMinutes((int)infractionEventData.Time) + " - ";
            var locutionKey = Localization.Get(infractionEventData.LocutionKey);

            // Zero or negative points show the message alone, without a bracketed count.
            if (infractionEventData.Points > 0)
                _descriptor.message.text = locutionKey + " (" + infractionEventData.Points + ")";
            else
                _descriptor.message.text = locutionKey;
        }

        private void OnClick()
        {
            _sceneReplayService?.GoToIndex(_currentReplayTime);
        }

        public override void ShowComponent(object screenData)
        {
            
        }

        private void OnDestroy()
        {
            // Removing a listener that was never added, as happens outside replay mode, has no
            // effect.
            _descriptor.button.onClick.RemoveListener(OnClick);
        }
        
        //Convert seconds to minutes as string 01:59
        private string ConvertSecondsToMinutes(int time)
        {
            // Integer division already floors non-negative times: 125 / 60 gives 2, shown as "02".
            // Times of 100 minutes or more give three digits.
            var minutes = Mathf.Floor((time / 60)).ToString("00");
            var seconds = (time % 60).ToString("00");
            return minutes + ":" + seconds;
        }
    }
}

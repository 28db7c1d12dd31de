/*
 * Shows the title, description and artwork of whichever button was last announced on the event
 * hub. Three subscriptions, for ButtonDescriptionInfo, CourseInfo and ExerciseInfo, all feed
 * OnControlButtonChange. That method localizes the texts and, when the info names an atlas,
 * requests it from the GUI service with HandleOnAtlasReady as callback. The callback stores the
 * atlas and replays the last info with reapplyingAtlas set, so the sprites get filled without a
 * second request. Subscriptions are made when the hub is injected, dropped in OnDisable and
 * restored in OnEnable.
 */
using System;
using TellaDor.ZMS;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;
using Sprache;
using UnityEngine.U2D;
using UnityEngine.SceneManagement;

namespace TellaDor.HUD
{
    public class HCOM_VisualSummaryPanel : AbstractParametersHComponent
    {
        /// <summary>
        /// Atlas from the latest request; it stays null until the GUI service delivers one, and
        /// sprites are applied only while it is set.
        /// </summary>
        private SpriteAtlas atlas;

        public Text DescriptionRowHeaderLabel;
        public Text ParamTitle;
        public Text ParamDescription;
        public Image ParamSprite;
        public Image ParamMiniSprite;
        public Image HeadBackground;
        public Image TitleSeparator;
        public Image FootBackground;
        public Image CategoryImage;

        /// <summary>
        /// Kept so the same subscriptions can be handed back to the hub in OnDisable; null marks
        /// that the panel is not subscribed.
        /// </summary>
        private Subscription<ButtonDescriptionInfo> descriptionInfoSubscription;
		private Subscription<CourseInfo> coursesSubscription;
		private Subscription<ExerciseInfo> exercisesButtonsSubscription;

        private IEventHUB _eventHub = null;

        /// <summary>
        /// Last button announced, shown again once a pending atlas arrives.
        /// </summary>
        private ButtonInfo lastInfo;
        /// <summary>
        /// True only while HandleOnAtlasReady replays lastInfo, so that replay does not start
        /// another atlas request.
        /// </summary>
        private bool reapplyingAtlas;

		[Inject]
		private void Init(IEventHUB eventHub)
		{
			_eventHub = eventHub;
			Subscribe();
		}

        private void Subscribe()
		{
			descriptionInfoSubscription = _eventHub.Subscribe<ButtonDescriptionInfo>(OnControlButtonChange);
			coursesSubscription = _eventHub.Subscribe<CourseInfo>(OnControlButtonChange);
            exercisesButtonsSubscription = _eventHub.Subscribe<ExerciseInfo>(OnControlButtonChange);
		}

        private void OnControlButtonChange(ButtonInfo info)
        {
            // Returns before storing lastInfo when the label is gone, so a later atlas callback
            // will not replay this info.
            if (ObjectUtil.IsNull(DescriptionRowHeaderLabel)) return;
            lastInfo = info;
                        
            // The header shows the same localized Info text as the title, upper-cased.
            DescriptionRowHeaderLabel.text = Localization.Get(info.Info).ToUpper();
            ParamTitle.text = Localization.Get(info.Info);
            ParamDescription.text = Localization.Get(info.ExtendedInfo);
            // The request is skipped during a replay and when the info names no atlas; in the
            // latter case any previously loaded atlas is reused.
            if (!reapplyingAtlas && ObjectUtil.IsNotNull(info.Atlas) && !info.Atlas.Equals(string.Empty))
                atlas = atlas = _guiService.GetSpriteAtlas(info.Atlas, HandleOnAtlasReady);
            // With no atlas yet, only the texts change; HandleOnAtlasReady fills in the sprites
            // later by replaying this info.
            if (atlas != null)
            {
                if (ObjectUtil.IsNotNull(info.MiniIcon) && !info.MiniIcon.Equals(string.Empty))
                {
                    ParamMiniSprite.sprite = atlas.GetSprite(info.MiniIcon);
                    ParamMiniSprite.CrossFadeAlpha(1.0f, 1.8f, false);
                }
                else ParamMiniSprite.CrossFadeAlpha(0.0f, 0.0f, false);

                if (ObjectUtil.IsNotNull(info.HeadBackground) && !info.HeadBackground.Equals(string.Empty))
                    HeadBackground.sprite = atlas.GetSprite(info.HeadBackground);
                if (ObjectUtil.IsNotNull(info.TitleSeparator) && !info.TitleSeparator.Equals(string.Empty))
                    TitleSeparator.sprite = atlas.GetSprite(info.TitleSeparator);
                if (ObjectUtil.IsNotNull(info.Icon) && !info.Icon.Equals(string.Empty))
                    ParamSprite.sprite = atlas.GetSprite(info.Icon);

                // The foot image fades out over 0.4 s both when no name is given and when the
                // atlas has no sprite of that name.
                if (ObjectUtil.IsNotNull(FootBackground))
                {
                    if (!info.FootBackground.Equals(string.Empty))
                    {
                        Sprite foot = atlas.GetSprite(info.FootBackground);
                        if (ObjectUtil.IsNotNull(foot))
                        {
                            FootBackground.sprite = foot;
                            FootBackground.CrossFadeAlpha(1.0f, 0.4f, false);
                        }
                        else FootBackground.CrossFadeAlpha(0.0f, 0.4f, false);
                    }
                    else
                        FootBackground.CrossFadeAlpha(0.0f, 0.4f, false);
                }
            }

            // The category image fades out on every change, whether or not an atlas was present.
            CategoryImage.CrossFadeAlpha(0.0f, 0.4f, false);
        }

        /// <summary>
        /// Subscriptions are made in Init, dropped on every disable and made again on enable.
        /// </summary>
        private void OnDisable()
		{
			_eventHub.UnSubscribe<ButtonDescriptionInfo>(descriptionInfoSubscription);
			_eventHub.UnSubscribe<CourseInfo>(coursesSubscription);
			_eventHub.UnSubscribe<ExerciseInfo>(exercisesButtonsSubscription);
			descriptionInfoSubscription = null;
			coursesSubscription = null;
			exercisesButtonsSubscription = null;
		}

        private void OnEnable()
		{
			// Skips when the hub has not been injected yet or the subscriptions are still held, so
			// Subscribe never runs twice over live subscriptions.
			if (_eventHub == null || descriptionInfoSubscription != null) return;
			Subscribe();
		}

        public override void ShowComponent(object screenData)
        {
        }

        private void HandleOnAtlasReady(UnityEngine.Object commonAtlas)
        {
            // Example: an info naming an atlas arrives while atlas is null, so only its texts
            // show; when this runs, lastInfo is replayed and its icons are set from the new atlas.
            atlas = (SpriteAtlas)commonAtlas;
            if (lastInfo != null && !reapplyingAtlas)
            {
                reapplyingAtlas = true;
                OnControlButtonChange(lastInfo);
                reapplyingAtlas = false;
            }
        }
    }
}

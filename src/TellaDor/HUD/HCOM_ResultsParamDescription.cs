/*
 * Shows the results screen's description panel: scenario, vehicle and session-time titles, error
 * counts, and a title, description and icons for whichever result parameter, value or control
 * button the event hub last announced. InitializeComponent reads the exercise's scenario, vehicle
 * and session-time values, subscribes to three hub event types and requests the common sprite
 * atlas with a completion callback. Until the atlas arrives, a scenario icon request is parked in
 * loadParamSprite and OnCommonAtlasReady applies it. OnDisable and OnEnable drop and restore the
 * hub subscriptions, so the panel reacts to events only while enabled.
 */
using Rewired;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TellaDor.Configuration;
using TellaDor.ZMS;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_ResultsParamDescription : AbstractParametersHComponent
    {
        /// <summary>
        /// Used by Subscribe and OnDisable to register and remove all three subscriptions.
        /// </summary>
        private IEventHUB _eventHub = null;

        /// <summary>
        /// Null until the atlas load started in InitializeComponent completes; every sprite lookup
        /// checks it first.
        /// </summary>
        private UnityEngine.U2D.SpriteAtlas commonAtlas;

        private HDES_ResultsParamDescription resultsParamDescription;
        /// <summary>
        /// Scenario icon requested while the atlas was still loading; only the latest request is
        /// kept, and OnCommonAtlasReady applies it and then clears it.
        /// </summary>
        private ExerciseParamValue loadParamSprite;
        /// <summary>
        /// Raw scenario, vehicle type and session time values of the exercise, used as value keys
        /// in _paramDB; each stays null if the context lacks its key.
        /// </summary>
        private string scene;
        private string vehicle;
        private string sessionTime;

        private ParamDB _paramDB;
        /// <summary>
        /// Last parameter from a ResultsParam event; OnParamValueChange reuses its Icon for the
        /// mini sprite.
        /// </summary>
        private ResultsParam _currentParam;

        /// <summary>
        /// Kept so OnDisable can unsubscribe; a non-null paramResultSubscription is how OnEnable
        /// tells that the handlers are already registered.
        /// </summary>
        private Subscription<ResultsParam> paramResultSubscription;
        private Subscription<ResultsParamValue> paramValueSubscription;
        private Subscription<ButtonDescriptionInfo> controlButtonsSubscription;

        [Inject]
        private TellaDor.Services.IVehicleDatabaseService vehicleDb;

        /// <summary>
        /// Zenject calls this with the event hub; the parameter databases are cached here for the
        /// lookups in ShowComponent and the event handlers.
        /// </summary>
        [Inject]
        private void PostInject(IEventHUB eventHub)
        {
            _eventHub = eventHub;
            _paramDB = _configuration.OriginalSimParametersDB;
            _resultDB = _configuration.ResultsParametersDB;
        }

        /// <summary>
        /// The atlas field may stay null until OnCommonAtlasReady runs, which is why icon setters
        /// go through LoadCurrentIcon.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            resultsParamDescription = (HDES_ResultsParamDescription) descriptor;

            _context.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene);
            _context.OriginalExerciseParameteres.TryGetValue("VEHICLE_TYPE", out vehicle);
            _context.OriginalExerciseParameteres.TryGetValue("SESSION_TIME", out sessionTime);

            Subscribe();

            commonAtlas = _guiService.GetSpriteAtlas("HUD_GP_CommonAtlas.spriteatlas", OnCommonAtlasReady);
        }

        /// <summary>
        /// Each title is the localized, upper-cased Title of the option whose key matches the
        /// stored raw value. Error counts come from the results database by key and get an x
        /// prefix: a value of 3 shows as x3, a null value as x0.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
            resultsParamDescription.DescriptionRowHeaderLabel.text = Localization.Get(_paramDB.GetParamByID("VEHICLE_TYPE").GetValue(vehicle).Title).ToUpper();
            resultsParamDescription.DescriptionsRowSceneText.text = Localization.Get(_paramDB.GetParamByID("SCENARIO").GetValue(scene).Title).ToUpper();
            resultsParamDescription.DescriptionsRowExerciseTimeText.text = Localization.Get(_paramDB.GetParamByID("SESSION_TIME").GetValue(sessionTime).Title).ToUpper();
            LoadCurrentIcon(resultsParamDescription.ParamSprite, _paramDB.GetParamByID("SCENARIO").GetValue(scene));

            var securityErrors = _configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals("RESULTS_SECURITY_ERROR")).value;
            var efficiencyErrors = _configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals("RESULTS_EFFICIENCY_ERROR")).value;

            resultsParamDescription.SecurityErrorText.text = "x" + (ObjectUtil.IsNull(securityErrors) ? "0" : securityErrors);
            resultsParamDescription.EfficiencyErrorText.text = "x" + (ObjectUtil.IsNull(efficiencyErrors) ? "0" : efficiencyErrors);
        }

        /// <summary>
        /// Clearing the fields after unsubscribing lets OnEnable subscribe again instead of
        /// skipping.
        /// </summary>
        public void OnDisable()
        {            
            _eventHub.UnSubscribe(paramResultSubscription);
            _eventHub.UnSubscribe(paramValueSubscription);
            _eventHub.UnSubscribe(controlButtonsSubscription);
            paramResultSubscription = null;
            paramValueSubscription = null;
            controlButtonsSubscription = null;
        } 

        public void OnEnable()
        {
            // Skips before InitializeComponent has run, since that method subscribes itself, and
            // when already subscribed, so handlers are never registered twice.
            if (resultsParamDescription == null || paramResultSubscription != null) return;
            Subscribe();
        }

        private void Subscribe()
        {
            paramResultSubscription = _eventHub.Subscribe<ResultsParam>(OnParamChange);
            paramValueSubscription = _eventHub.Subscribe<ResultsParamValue>(OnParamValueChange);
            controlButtonsSubscription = _eventHub.Subscribe<ButtonDescriptionInfo>(OnControlButtonChange);
        }

        /// <summary>
        /// Title and description are always replaced, but icons change only once the atlas is
        /// loaded. A null or empty MiniIcon fades the mini sprite out over 1.8 seconds, while a
        /// null or empty Icon leaves the main sprite as it was.
        /// </summary>
        private void OnControlButtonChange(ButtonDescriptionInfo info)
        {
            resultsParamDescription.ParamTitle.text = Localization.Get(info.Title);
            resultsParamDescription.ParamDescription.text = Localization.Get(info.Description);

            if (commonAtlas != null)
            {
                if (ObjectUtil.IsNotNull(info.MiniIcon) && !info.MiniIcon.Equals(string.Empty))
                {
                    resultsParamDescription.ParamMiniSprite.sprite = commonAtlas.GetSprite(info.MiniIcon);
                    resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(1f, 1.8f, false);
                }
                else                
                    resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(0f, 1.8f, false);

                if (ObjectUtil.IsNotNull(info.Icon) && !info.Icon.Equals(string.Empty))
                    resultsParamDescription.ParamSprite.sprite = commonAtlas.GetSprite(info.Icon);

            }
        } 

        /// <summary>
        /// Remembers the parameter for later value events and fades the mini sprite in with its
        /// icon, or out over 0.4 seconds when it has none.
        /// </summary>
        private void OnParamChange(ResultsParam param)
        {
            if (ObjectUtil.IsNull(param)) return;
            _currentParam = param;
            resultsParamDescription.ParamTitle.text = Localization.Get(param.Title);
            resultsParamDescription.ParamDescription.text = Localization.Get(param.Description);

            if (!string.IsNullOrEmpty(param.Icon))
            {
                if (commonAtlas != null)
                {
                    resultsParamDescription.ParamMiniSprite.sprite = commonAtlas.GetSprite(param.Icon);
                    resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(1f, 1.8f, false);
                }
            }
            else
                resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(0f, 0.4f, false);

            // The main sprite returns to the scenario icon only when the scenario value is found;
            // LoadCurrentIcon defers it if the atlas is not loaded yet.
            if (ObjectUtil.IsNotNull(_paramDB.GetParamByID("SCENARIO").GetValue(scene)))
                LoadCurrentIcon(resultsParamDescription.ParamSprite, _paramDB.GetParamByID("SCENARIO").GetValue(scene));
        }

        /// <summary>
        /// Selecting a value clears the title and description, keeps the mini icon of the parameter
        /// from the last ResultsParam event, and resets the main sprite to the scenario icon.
        /// </summary>
        private void OnParamValueChange(ResultsParamValue paramValue)
        {
            if (ObjectUtil.IsNull(paramValue)) return;

            resultsParamDescription.ParamTitle.text = string.Empty; 
            resultsParamDescription.ParamDescription.text = string.Empty;

            if (!string.IsNullOrEmpty(_currentParam.Icon))
            {
                if (commonAtlas != null)
                {
                    resultsParamDescription.ParamMiniSprite.sprite = commonAtlas.GetSprite(_currentParam.Icon);
                    resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(1f, 1.8f, false);
                }
            }
            else
                resultsParamDescription.ParamMiniSprite.CrossFadeAlpha(0f, 0.4f, false);

            LoadCurrentIcon(resultsParamDescription.ParamSprite, _paramDB.GetParamByID("SCENARIO").GetValue(scene));
        }

        /// <summary>
        /// Sets the sprite at once when the atlas is ready; otherwise stores paramValue,
        /// overwriting any earlier pending one, and drops paramSprite, since OnCommonAtlasReady
        /// applies the pending icon to ParamSprite.
        /// </summary>
        private void LoadCurrentIcon(Image paramSprite, ExerciseParamValue paramValue)
        {
            if (commonAtlas == null)
            {
                loadParamSprite = paramValue;
            }
            else paramSprite.sprite = commonAtlas.GetSprite(paramValue.Icon);
        }

        /// <summary>
        /// Completion callback for the atlas request; the pending icon is cleared after use so it
        /// is applied only once.
        /// </summary>
        private void OnCommonAtlasReady(UnityEngine.Object atlas)
        {
            commonAtlas = (UnityEngine.U2D.SpriteAtlas)atlas;

            if (loadParamSprite != null)
            {
                LoadCurrentIcon(resultsParamDescription.ParamSprite, loadParamSprite);
                loadParamSprite = null;
            }
        }
    }
}

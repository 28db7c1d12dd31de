/*
 * Builds and maintains a free-practice setup menu with one selection row for each parameter of the
 * exercise template. Rows are grouped under category header rows and chained for up/down key
 * navigation between a cancel button and an accept button. Row values come from a per-instance
 * copy of the simulation parameter database, narrowed to what the template allows and to what the
 * selected vehicle, scenario, weather and snow thickness support. Value changes arrive as
 * ExerciseParamValue events on the event hub: OnParamValueChange updates the shared flags through
 * the selection-logic methods, then calls the Refresh methods, which show or hide rows and rewrite
 * each Button's navigation so up/down steps over hidden rows. Injection and InitializeComponent
 * must run before ShowComponent, which creates the rows that every later refresh looks up in
 * menuButtons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TellaDor.ZMS;
using TellaDor.Configuration;
using TellaDor.Services;
using VehicleDynamics;

namespace TellaDor.HUD
{
    /// <summary>
    /// Keeps all menu state in fields shared by the event handler and the refresh passes. The
    /// parameter copy, the support lists and the hub subscriptions are created once, while the row
    /// widgets and menuButtons are rebuilt on every ShowComponent.
    /// </summary>
    public class HCOM_FreePracticeMenu : AbstractParametersHComponent
    {
        /// <summary>
        /// Maps each parameter key, such as "SCENARIO", to its row widget; refresh passes index it
        /// directly, so a key that is read without a ContainsKey guard must exist in the template
        /// or the lookup throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, HWidget> menuButtons;
        /// <summary>
        /// Parameters of the current exercise template; their order sets the row order, and every
        /// refresh pass walks this array and resolves each key against _paramDB.
        /// </summary>
        Param[] exerciseParameters;
        /// <summary>
        /// Full value lists read from _originalParamDB; ShowComponent and the refresh passes
        /// rebuild the narrowed Values of the working copies from these lists, so a value removed
        /// once can come back after a later selection change.
        /// </summary>
        List<ExerciseParamValue> allChargeTypes;
        List<ExerciseParamValue> allTransmissionTypes;
        List<ExerciseParamValue> allTransmissionTypesExercise;
        List<ExerciseParamValue> allThicknessOfSnow;
        List<ExerciseParamValue> allTrafficLevels;
        /// <summary>
        /// allScenarios holds the template-allowed scenarios in template order, including
        /// OffRoadLand; filteredScenarios holds the same list without it, and RefreshScenario
        /// chooses between the two by vehicle category.
        /// </summary>
        List<ExerciseParamValue> allScenarios;
        List<ExerciseParamValue> filteredScenarios;
        /// <summary>
        /// Value strings the current vehicle supports, refilled by selectionLogicTypeOfVehicle and
        /// used as filters whenever the charge, snow and transmission rows are rebuilt.
        /// </summary>
        List<string> chargeTypeParam;
        List<string> thicknessOfSnowParam;
        List<string> transmissionTypeByVehicle;
        /// <summary>
        /// Whether the traffic row is shown; SelectionLogicScene and selectionLogicThicknessOfSnow
        /// both write it, so whichever of them ran last decides.
        /// </summary>
        bool trafficParameterVisibility;
        /// <summary>
        /// True when the selected weather type has an intensity; drives the visibility of the
        /// WEATHER_INTENSITY row and the navigation around it.
        /// </summary>
        bool weatherIntensity;
        bool weatherAllowsChains;
        /// <summary>
        /// Vehicle feature flags, recomputed from the vehicle database by
        /// selectionLogicTypeOfVehicle; RefreshComponent shows, hides and re-links rows from them.
        /// </summary>
        bool hasChargeType;
        bool hasSpeedLimiter;
        bool hasParkingSensor;
        bool hasBrakeAssistant;
        bool hasCruiseSpeed;
        bool hasBlindSpot;
        bool hasChargeViscosity;
        bool hasThicknessOfSnow;
        bool hasChainsAvailable;
        bool hasInclinometer;
        /// <summary>
        /// hasChainsAvailable AND weatherAllowsChains; both the weather and the vehicle selection
        /// methods recompute it because either input can change.
        /// </summary>
        bool hasChainsForCurrentWeather;
        /// <summary>
        /// Category of the selected vehicle; OnParamValueChange compares it before and after a
        /// vehicle change to decide whether the scenario row must be rebuilt.
        /// </summary>
        VehicleType _vehicleType;
        bool hasChargeVerticalPosition;
        bool hasChargeLongitudinalPosition;
        bool hasChargeLateralPosition;
        /// <summary>
        /// True when the template contains WEIGHT_CHARGE; when false, hasChargeType stays false for
        /// every vehicle, so all charge rows stay hidden.
        /// </summary>
        bool exerciseWithLoadParams;
        /// <summary>
        /// _originalParamDB is only read here; _paramDB holds the copies whose Values the menu
        /// narrows and hands to the row widgets.
        /// </summary>
        ParamDB _originalParamDB;
        ParamDB _paramDB;
        /// <summary>
        /// Values of the current selections; incoming events equal to these are ignored, so
        /// re-publishing an unchanged selection triggers no refresh.
        /// </summary>
        string currentVehicleType;
        string currentScene;
        string currentThicknessOfSnow;
        string currentWeatherType;
        HDES_FreePracticeMenu freePracticeDescriptor;
        Subscription<ExerciseParamValue> paramValueSubscription;
        Subscription<HWID_ExerciseParameterHSelectionButton> subsExerParamHSelectionButton;
        /// <summary>
        /// Guards that keep subscription and Initialize to a single run even if injection happens
        /// again.
        /// </summary>
        bool subscribed = false;
        bool initialized = false;
        FreePracticeScreenData freePracticeScreenData = null;
        IEventHUB _eventHub = null;

        /// <summary>
        /// Injected by Zenject; looked up by the vehicle's menu key string to read category,
        /// transmissions, load types and on-board features.
        /// </summary>
        [Inject]
        IVehicleDatabaseService vehicleDb;

        /// <summary>
        /// Set both from the GetSpriteAtlas return value and from HandleOnAtlasReady; the
        /// edge-sprite step in ShowComponent is skipped while it is null.
        /// </summary>
        UnityEngine.U2D.SpriteAtlas atlas;
        /// <summary>
        /// ScrollRect on the same GameObject, cached in Awake; it may be null when the object has
        /// none.
        /// </summary>
        ScrollRect _cachedUIDragScrollView;

        /// <summary>
        /// Type.ToString gives the full type name, e.g. "TellaDor.HUD.HCOM_FreePracticeMenu", which
        /// is used in the log lines of ShowComponent.
        /// </summary>
        public override string ComponentID
        {
            get { return this.GetType() + ""; }
        }
        private void Awake()
        {
            _cachedUIDragScrollView = GetComponent<ScrollRect>();
        }

        /// <summary>
        /// Runs its body only once: takes the original database from the configuration, builds the
        /// working copy and the empty support lists, and starts the atlas load.
        /// </summary>
        void Initialize()
        {
            if (!initialized)
            {
                initialized = true;

                // _configuration must be usable at this point, because the working copy is built
                // from it right away.
                _originalParamDB = _configuration.OriginalSimParametersDB;
                _paramDB = this.CreateSimulationParameters();

                menuButtons = new Dictionary<string, HWidget>();
                chargeTypeParam = new List<string>();
                transmissionTypeByVehicle = new List<string>();
                allTransmissionTypesExercise = new List<ExerciseParamValue>();
                thicknessOfSnowParam = new List<string>();
                // The three charge position flags start true; selectionLogicTypeOfVehicle
                // overwrites them from the vehicle database when the vehicle row is set up.
                this.hasChargeLateralPosition = this.hasChargeLongitudinalPosition = this.hasChargeVerticalPosition = true;
                // The callback stores whatever atlas object it receives, so the field ends up
                // holding the most recent of the returned value and the callback value.
                this.atlas = this._guiService.GetSpriteAtlas("HUD_GP_CommonAtlas.spriteatlas", HandleOnAtlasReady);
            }
        }

        /// <summary>
        /// Builds the working database: every parameter of the original is fetched through
        /// GetClonedParamByID, registered with AddParameter and collected, and the Parameters array
        /// is then set to those same objects in the original order. ShowComponent and the refresh
        /// passes replace Values only on these objects, and they reread the full lists from
        /// _originalParamDB.
        /// </summary>
        private ParamDB CreateSimulationParameters()
        {
            ParamDB db = new ParamDB();
            List<ExerciseParam> parameters = new List<ExerciseParam>();

            foreach (ExerciseParam originalParameter in _originalParamDB.Parameters)
            {
                ExerciseParam clonedParameter = _originalParamDB.GetClonedParamByID(originalParameter.key);
                db.AddParameter(clonedParameter);

                parameters.Add(clonedParameter);
            }

            db.Parameters = parameters.ToArray();
            return db;
        }

        /// <summary>
        /// Called by Zenject after injection. On the first call it keeps the hub and subscribes to
        /// two event types; it then runs Initialize on every call, which Initialize's own flag
        /// reduces to one run. OnDestroy releases both subscriptions.
        /// </summary>
        [Inject]
        void PostInject(IEventHUB eventHub)
        {
            if (!subscribed)
            {
                subscribed = true;

                this._eventHub = eventHub;

                // Every ExerciseParamValue published on the hub reaches OnParamValueChange, which
                // filters by the value's ID.
                this.paramValueSubscription = this._eventHub.Subscribe<ExerciseParamValue>(OnParamValueChange);
                // When a selection row is published on the hub, OnClickFromOkButton moves focus to
                // the accept button.
                this.subsExerParamHSelectionButton = this._eventHub.Subscribe<HWID_ExerciseParameterHSelectionButton>(OnClickFromOkButton);
            }

            this.Initialize();
        }

        /// <summary>
        /// Receives the loaded atlas; the cast throws InvalidCastException if the object is not a
        /// SpriteAtlas.
        /// </summary>
        void HandleOnAtlasReady(UnityEngine.Object commonAtlas)
        {
            this.atlas = (UnityEngine.U2D.SpriteAtlas)commonAtlas;
        }

        /// <summary>
        /// Must run before ShowComponent: it stores the descriptor (the cast throws for any other
        /// type), takes its grid as MenuGrid, forces a layout pass and gives the accept button's
        /// HButtonAcceptExerciseAction a reference to this component.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            this.freePracticeDescriptor = (HDES_FreePracticeMenu)descriptor;
            this.MenuGrid = this.freePracticeDescriptor.GridGameObject;
            this.MenuGrid.SetLayoutHorizontal();
            this.MenuGrid.SetLayoutVertical();
            this.freePracticeDescriptor.AcceptButton.GetComponent<HButtonAcceptExerciseAction>().ExerciseParametersComponent = this;
        }

        /// <summary>
        /// Builds the rows for the exercise in screenData, which must be a non-null
        /// FreePracticeScreenData. For each template parameter in order, it adds a category header
        /// when the category is new, creates a row widget, links it into the up/down chain, narrows
        /// its values and runs per-key setup. It then links the last row to the accept button, runs
        /// the three refresh passes with publishing, applies the edge sprites and selects the first
        /// row. At least one template parameter is needed, because the first row is selected at the
        /// end.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
            Debug.Log("Showing component [" + this.ComponentID + "] data [" + screenData.GetType() + "]");

            this.freePracticeScreenData = (FreePracticeScreenData)screenData;
            this.exerciseConfiguration = this.freePracticeScreenData.ExerciseConfiguration;
            UnityEngine.Debug.Log("ExerciseConfiguration [" + exerciseConfiguration.ToString() + "]");

            this.exerciseParameters = this.freePracticeScreenData.ExerciseConfiguration.ExerciseTemplate.Parameters;
            // Computed before the loop because the VEHICLE_TYPE branch reads it through
            // selectionLogicTypeOfVehicle.
            this.exerciseWithLoadParams = this.exerciseParameters.ToList().Exists(x => x.key.Equals("WEIGHT_CHARGE"));

            HWidget prevMenuWidget = null;
            HWidget firstMenuWidget = null;
            Button firstMenuWidgetButton = null;
            Button lastMenuWidgetButton = null;

            // Categories that already have a header row; ArrayList.Contains compares with Equals,
            // so each distinct category gets one header, placed just before the first row of that
            // category.
            ArrayList parametersParent = new ArrayList();
            menuButtons.Clear();
            // Local that shadows the currentScene field: the SCENARIO branch sets it and the
            // SPAWN_POINT branch reads it. When SPAWN_POINT comes before SCENARIO in the template,
            // SPAWN_POINT keeps only the values whose Reference equals the empty string.
            string currentScene = string.Empty;

            for (int i = 0; i < this.exerciseParameters.Length; i++)
            {
                // The row is built from the working copy; the template entry supplies only the key
                // and the list of allowed values.
                ExerciseParam param = _paramDB.GetParamByID(this.exerciseParameters[i].key);
                Debug.Log("Param [" + param.key + "] value [" + param.value + "] values [" + param.Values.Length + "]\n");

                // Header rows are never linked into the navigation chain; the first header's
                // Button is kept only to receive an edge sprite.
                if (!parametersParent.Contains(param.Category))
                {
                    HWidget parentHUI =
                        _guiService.CreateHUDElement(HWID_ExerciseParamHUnselectableButton.ToString(), MenuGrid.gameObject);
                    parentHUI.ParentComponent = this;
                    parentHUI.ApplyData(param.Category);

                    if (firstMenuWidgetButton == null)
                        firstMenuWidgetButton = parentHUI.GetComponent<Button>();

                    parametersParent.Add(param.Category);
                }

                // The widget prefab is chosen by the runtime type name of the parameter, so each
                // parameter class maps to its own kind of row.
                HWidget menuWidget = _guiService.CreateHUDElement(param.GetType() + "", MenuGrid.gameObject);
                menuWidget.ParentComponent = this;
                // Navigation is a struct, so each assignment to a Button stores a copy, and the
                // local can then be edited for the next target without changing the copy already
                // stored. For the first row, the cancel button keeps its up link and now goes down
                // to this row; this row goes up to cancel and has no down link until the next row
                // arrives.
                if (firstMenuWidget == null)
                {
                    firstMenuWidget = menuWidget;
                    Navigation parentNavigation = new Navigation();
                    parentNavigation.mode = Navigation.Mode.Explicit;
                    parentNavigation.selectOnDown = menuWidget.GetComponent<Button>();
                    parentNavigation.selectOnUp =
                        this.freePracticeDescriptor.CancelButton.navigation.selectOnUp;
                    this.freePracticeDescriptor.CancelButton.navigation = parentNavigation;

                    parentNavigation.selectOnDown = null;
                    parentNavigation.selectOnUp = this.freePracticeDescriptor.CancelButton;
                    menuWidget.GetComponent<Button>().navigation = parentNavigation;
                    // KeyNavegation keeps the same base links on the widget. The refresh passes
                    // read these stored links and only ever overwrite Button.navigation, so the
                    // base chain stays intact and repeated refreshes do not compound.
                    menuWidget.KeyNavegation = parentNavigation;
                }
                else
                {
                    // For every later row, the previous row keeps its up link and now goes down to
                    // this row, and this row goes up to the previous one. With rows A, B and C the
                    // chain is Cancel↔A↔B↔C, and after the loop C↔Accept.
                    Navigation parentNavigation = new Navigation();
                    parentNavigation.mode = Navigation.Mode.Explicit;
                    parentNavigation.selectOnDown = menuWidget.GetComponent<Button>();
                    parentNavigation.selectOnUp = prevMenuWidget.GetComponent<Button>().navigation.selectOnUp;

                    prevMenuWidget.GetComponent<Button>().navigation = parentNavigation;
                    prevMenuWidget.KeyNavegation = parentNavigation;

                    parentNavigation.selectOnDown = null;
                    parentNavigation.selectOnUp = prevMenuWidget.GetComponent<Button>();
                    menuWidget.GetComponent<Button>().navigation = parentNavigation;
                    menuWidget.KeyNavegation = parentNavigation;
                }

                // Keeps only the stored values the template allows, in template order. Example:
                // template values ["B","A"] with stored values A, B, C give B, A; template entries
                // that have no stored value are skipped.
                List<string> exercisePossibleValues = this.exerciseParameters[i].values.ToList();
                param.Values = param.Values.Where(exerciseParamValue => exercisePossibleValues.Contains(exerciseParamValue.Value))
                                            .OrderBy(exerciseParamValue => exercisePossibleValues.IndexOf(exerciseParamValue.Value)).ToArray();
                // Runs only when SCENARIO is reached. The vehicle category is read here so that
                // RefreshScenario can later choose between the on-road and all-terrain lists.
                if (param.key.Equals("SCENARIO"))
                {
                    // Uses the first value of VEHICLE_TYPE in the working copy as it stands at
                    // this point; if VEHICLE_TYPE comes later in the template, that value has not
                    // yet been narrowed in this pass.
                    this._vehicleType = this.vehicleDb.GetByMenuKey(this._paramDB.GetParamByID("VEHICLE_TYPE").Values[0].Value).VehicleType();

                    // Both arrays are indexed by each value's position in the template list, so
                    // both keep template order. offRoadScenarios receives every matched scenario
                    // and onRoadScenarios every one except OffRoadLand, and a slot stays null when
                    // no stored scenario has that value.
                    ExerciseParamValue[] onRoadScenarios = new ExerciseParamValue[exercisePossibleValues.Count];
                    ExerciseParamValue[] offRoadScenarios = new ExerciseParamValue[exercisePossibleValues.Count];

                    allScenarios = new List<ExerciseParamValue>(this._originalParamDB.GetParamByID("SCENARIO").Values);
                    foreach (ExerciseParamValue aScenery in allScenarios)
                    {
                        if (exercisePossibleValues.Contains(aScenery.Value))
                        {
                            int index = exercisePossibleValues.IndexOf(aScenery.Value);
                            // Each kept scenario is copied once through CopyExerciseParamValue,
                            // and the same copy goes into both arrays.
                            ExerciseParamValue sceneryCopy = new ExerciseParamValue();
                            sceneryCopy = sceneryCopy.CopyExerciseParamValue(aScenery);
                            offRoadScenarios[index] = sceneryCopy;
                            if (!aScenery.Value.Equals("OffRoadLand"))
                            {
                                onRoadScenarios[index] = sceneryCopy;
                            }
                        }
                    }

                    this.allScenarios = offRoadScenarios.ToList();
                    // Nulls are dropped here. Example: template [A, OffRoadLand, C] gives
                    // allScenarios [A, OffRoadLand, C] and filteredScenarios [A, C].
                    this.filteredScenarios = onRoadScenarios.Where(x => x != null).ToList();

                    // The first allowed scenario becomes the starting selection;
                    // SelectionLogicScene also sets the field currentScene and the traffic
                    // visibility from it.
                    currentScene = param.Values[0].Value;
                    this.SelectionLogicScene(param.Values[0]);
                }
                else if (param.key.Equals("WEATHER_TYPE"))
                {
                    currentWeatherType = param.Values[0].Value;
                    this.selectionLogicWeatherType(param.Values[0]);
                }
                else if (param.key.Equals("SPAWN_POINT"))
                {
                    // Narrows spawn points to those whose Reference equals the scene chosen by the
                    // SCENARIO branch of this pass.
                    param.Values = param.Values.Where(exerciseParamValue => exerciseParamValue.Reference.Equals(currentScene)).ToArray();
                }
                else if (param.key.Equals("TRAFFIC_INTENSITY"))
                {
                    this.allTrafficLevels = new List<ExerciseParamValue>(this._originalParamDB.GetParamByID("TRAFFIC_INTENSITY").Values);
                }
                else if (param.key.Equals("VEHICLE_TYPE"))
                {
                    // Fills the vehicle flags and support lists, then rebuilds the scenario row
                    // for the vehicle category; the later TRANSMISSION_TYPE and CHARGE_TYPE
                    // branches filter by the lists this call fills.
                    this.selectionLogicTypeOfVehicle(param.Values[0]);
                    this.RefreshScenario();
                }
                else if (param.key.Equals("TRANSMISSION_TYPE"))
                {
                    List<ExerciseParamValue> paramValues = new List<ExerciseParamValue>();
                    // allTransmissionTypesExercise holds the values the template allows, while the
                    // full list comes from the original database.
                    this.allTransmissionTypes = new List<ExerciseParamValue>(this._originalParamDB.GetParamByID("TRANSMISSION_TYPE").Values);
                    this.allTransmissionTypesExercise = param.Values.ToList();

                    // Reverses the full list when its first entry differs from the template's
                    // first; for a two-entry list this puts the template's first type first.
                    // Example: full [X, Y] with template [Y, X] becomes [Y, X]. The reversed field
                    // is also what RefreshComponent iterates later.
                    if (allTransmissionTypes[0].Value != param.Values[0].Value)
                        allTransmissionTypes.Reverse();

                    // Keeps a transmission only when the current vehicle supports it and the
                    // template allows it; each kept value is rebuilt field by field as a new
                    // ExerciseParamValue, including MiniIcon and HeadBackground.
                    foreach (ExerciseParamValue transmissionType in allTransmissionTypes)
                        if (transmissionTypeByVehicle.Contains(transmissionType.Value) &&
                            this.allTransmissionTypesExercise.Exists(x => x.Value == transmissionType.Value))
                        {
                            ExerciseParamValue transmissionCopy = new ExerciseParamValue(transmissionType.ID, transmissionType.Title, transmissionType.Description, transmissionType.Value, transmissionType.ShowValueAs, transmissionType.Icon, transmissionType.Atlas, transmissionType.AdditionalInfo);
                            transmissionCopy.MiniIcon = transmissionType.MiniIcon;
                            transmissionCopy.HeadBackground = transmissionType.HeadBackground;
                            paramValues.Add(transmissionCopy);
                        }

                    param.Values = paramValues.ToArray();
                }
                else if (param.key.Equals("CHARGE_TYPE"))
                {
                    List<ExerciseParamValue> paramValues = new List<ExerciseParamValue>();
                    // Charge types are filtered by chargeTypeParam, which holds the vehicle's load
                    // types, or only "DIVISIBLE_SOLID" when the vehicle takes no load.
                    this.allChargeTypes = new List<ExerciseParamValue>(this._originalParamDB.GetParamByID("CHARGE_TYPE").Values);

                    foreach (ExerciseParamValue chargeType in allChargeTypes)
                        if (chargeTypeParam.Contains(chargeType.Value))
                        {
                            ExerciseParamValue chargeCopy = new ExerciseParamValue(chargeType.ID, chargeType.Title, chargeType.Description, chargeType.Value, chargeType.ShowValueAs, chargeType.Icon, chargeType.Atlas, chargeType.AdditionalInfo);
                            chargeCopy.MiniIcon = chargeType.MiniIcon;
                            chargeCopy.HeadBackground = chargeType.HeadBackground;
                            paramValues.Add(chargeCopy);
                        }

                    param.Values = paramValues.ToArray();
                }
                else if (param.key.Equals("SNOW_THICKNESS"))
                {
                    // Keeps the full thickness list for RefreshWeatherComponents; the first
                    // allowed thickness becomes the current one and sets traffic visibility,
                    // replacing what the SCENARIO branch set if it ran earlier.
                    this.allThicknessOfSnow = new List<ExerciseParamValue>(this._originalParamDB.GetParamByID("SNOW_THICKNESS").Values);
                    this.selectionLogicThicknessOfSnow(param.Values[0]);
                }
                // The widget receives the parameter with its narrowed Values.
                menuWidget.ApplyData(param);
                lastMenuWidgetButton = menuWidget.GetComponent<Button>();
                prevMenuWidget = menuWidget;
                if (this._cachedUIDragScrollView != null)
                {
                    var data = menuWidget.UIDragScrollViewComponent;
                    if (data != null)
                        data = this._cachedUIDragScrollView;
                }
                // Dictionary.Add throws ArgumentException on a repeated key, so each key may
                // appear only once in the template.
                this.menuButtons.Add(param.key, menuWidget);
            }

            // Closes the chain at the bottom: the last row keeps its up link and goes down to
            // accept, and accept goes up to the last row while keeping its own down link. This
            // step is skipped when the template is empty.
            if (prevMenuWidget != null)
            {
                Navigation lastWidgetOkButtonNavigation = new Navigation();
                lastWidgetOkButtonNavigation.mode = Navigation.Mode.Explicit;
                lastWidgetOkButtonNavigation.selectOnDown = this.freePracticeDescriptor.AcceptButton;
                lastWidgetOkButtonNavigation.selectOnUp = prevMenuWidget.GetComponent<Button>().navigation.selectOnUp;
                prevMenuWidget.GetComponent<Button>().navigation = lastWidgetOkButtonNavigation;
                prevMenuWidget.KeyNavegation = lastWidgetOkButtonNavigation;

                // This edits the local again after the last row's copy has been stored, so the
                // last row's links are not changed.
                lastWidgetOkButtonNavigation.selectOnDown = this.freePracticeDescriptor.AcceptButton.navigation.selectOnDown;
                lastWidgetOkButtonNavigation.selectOnUp = prevMenuWidget.GetComponent<Button>();
                this.freePracticeDescriptor.AcceptButton.navigation = lastWidgetOkButtonNavigation;
            }

            // The refreshes run only after all rows exist, because they look rows up by key across
            // the whole menu. RefreshComponent(true) also reapplies the transmission and charge
            // rows and force-publishes the vehicle parameter.
            this.RefreshSceneComponents();
            RefreshWeatherComponents();
            this.RefreshComponent(true);

            // Edge sprites are applied only once the atlas is loaded: the first header gets FIRST,
            // or ALONE when the template has a single parameter, and the last row gets LAST.
            if (firstMenuWidgetButton != null && this.atlas != null)
            {
                Button menuWidgetButton = firstMenuWidgetButton.GetComponent<Button>();
                if (this.exerciseParameters.Length > 1)
                {
                    HSelectionButton.ChangeSprite(menuWidgetButton, TellaDor.HUD.BUTTON_POSITION_SPRITE.FIRST, atlas);
                }
                else
                {
                    HSelectionButton.ChangeSprite(menuWidgetButton, TellaDor.HUD.BUTTON_POSITION_SPRITE.ALONE, atlas);
                }
            }

            if (lastMenuWidgetButton != null && this.atlas != null)
            {
                Button menuWidgetButton = lastMenuWidgetButton.GetComponent<Button>();
                // Button reference comparison; LAST is skipped when it is the same Button as the
                // first header.
                if (lastMenuWidgetButton != firstMenuWidgetButton)
                {
                    HSelectionButton.ChangeSprite(menuWidgetButton, TellaDor.HUD.BUTTON_POSITION_SPRITE.LAST, atlas);
                }
            }

            Debug.Log("END: Showing component [" + this.ComponentID + "]");

            // The layout is recomputed after the refresh passes have hidden or shown rows.
            this.MenuGrid.SetLayoutHorizontal();
            this.MenuGrid.SetLayoutVertical();
            // Focus starts on the first parameter row, not on its category header.
            EventSystem.current.SetSelectedGameObject(firstMenuWidget.gameObject);
        }

        /// <summary>
        /// Ignores events until ShowComponent has filled menuButtons. Dispatch uses the value's ID,
        /// a camel-case name separate from the uppercase parameter keys, and each branch returns
        /// early when the value equals the current selection.
        /// </summary>
        void OnParamValueChange(ExerciseParamValue paramValue)
        {
            if (this.menuButtons.Count > 0)
            {
                if (paramValue.ID.Equals("vehicleType"))
                {
                    if (!paramValue.Value.Equals(this.currentVehicleType))
                    {
                        // The category is compared before selectionLogicTypeOfVehicle overwrites
                        // _vehicleType, so switching between two vehicles of the same category
                        // leaves the scenario row as it is.
                        bool vehicleTypeRefresh = !(this._vehicleType == this.vehicleDb.GetByMenuKey(paramValue.Value).VehicleType());
                        this.selectionLogicTypeOfVehicle(paramValue);
                        // Publishing is on, so the transmission and charge rows are reapplied and
                        // the vehicle parameter is force-published.
                        this.RefreshComponent(true);
                        if (vehicleTypeRefresh)
                            this.RefreshScenario();
                    }
                }
                else if (paramValue.ID.Equals("weatherType"))
                {
                    // A weather change can alter intensity visibility, the snow choices and chain
                    // availability, so the intensity and snow rows are refreshed and
                    // RefreshComponent(false) re-links the chain-dependent rows without
                    // re-publishing.
                    if (!paramValue.Value.Equals(this.currentWeatherType))
                    {
                        selectionLogicWeatherType(paramValue);
                        this.RefreshWeatherComponents();
                        this.RefreshComponent(false);
                    }
                }
                else if (paramValue.ID.Equals("scenario"))
                {
                    if (!paramValue.Value.Equals(this.currentScene))
                    {
                        // The scene flags are set first because both refresh passes read
                        // trafficParameterVisibility.
                        this.SelectionLogicScene(paramValue);
                        this.RefreshWeatherComponents();
                        this.RefreshSceneComponents();
                        if (this.menuButtons.ContainsKey("SPAWN_POINT"))
                        {
                            // The spawn list is rebuilt from a fresh copy of the original values,
                            // because the working copy is already narrowed to the previous scene;
                            // it keeps values the template allows that reference the new scene, in
                            // template order.
                            ExerciseParam spawnParam = _paramDB.GetParamByID("SPAWN_POINT");
                            List<string> spawnPossibleValues = this.exerciseParameters.First(x => x.key.Equals("SPAWN_POINT")).values.ToList();
                            spawnParam.Values = this._originalParamDB.GetClonedParamByID("SPAWN_POINT").Values
                                .Where(v => spawnPossibleValues.Contains(v.Value) && v.Reference.Equals(this.currentScene))
                                .OrderBy(v => spawnPossibleValues.IndexOf(v.Value)).ToArray();
                            ((HWID_ExerciseParameterHSelectionButton)this.menuButtons["SPAWN_POINT"]).ApplyData(spawnParam);
                        }
                    }
                }
                else if (paramValue.ID.Equals("snowThickness"))
                {
                    // Snow thickness affects only traffic visibility, so only the scene-dependent
                    // rows are refreshed.
                    if (!paramValue.Value.Equals(this.currentThicknessOfSnow))
                    {
                        selectionLogicThicknessOfSnow(paramValue);
                        this.RefreshSceneComponents();
                    }
                }
            }
        }

        /// <summary>
        /// The published button is not inspected; any such event moves focus to the accept button.
        /// </summary>
        void OnClickFromOkButton(HWID_ExerciseParameterHSelectionButton button)
        {
            EventSystem.current.SetSelectedGameObject(this.freePracticeDescriptor.AcceptButton.gameObject);
        }

        /// <summary>
        /// Shows traffic only when the value is exactly the string "0.0"; for example "0.00" hides
        /// it.
        /// </summary>
        void selectionLogicThicknessOfSnow(ExerciseParamValue thicknessOfSnow)
        {
            this.currentThicknessOfSnow = thicknessOfSnow.Value;
            this.trafficParameterVisibility = this.currentThicknessOfSnow.Equals("0.0");
        }

        /// <summary>
        /// Records the weather selection and derives three flags from it. Intensity and chain
        /// support are true only when the value's HasIntensity or AllowsChains string equals "1".
        /// </summary>
        void selectionLogicWeatherType(ExerciseParamValue weatherType)
        {
            this.currentWeatherType = weatherType.Value;
            this.weatherIntensity = weatherType.HasIntensity.Equals("1");
            // Icy.ToString().ToUpper() is "ICY", so snow thickness choices are limited to "0.0"
            // only for that weather value.
            this.hasThicknessOfSnow = !weatherType.Value.Equals(WeatherGroundMaterialData.Weather.Icy.ToString().ToUpper());
            this.weatherAllowsChains = weatherType.AllowsChains.Equals("1");

            // Recomputed here because the weather can change chain availability without any
            // vehicle change.
            this.hasChainsForCurrentWeather = hasChainsAvailable && weatherAllowsChains;
        }

        /// <summary>
        /// Reads each feature of the vehicle record found by menu key, refills the transmission and
        /// charge support lists and updates the category.
        /// </summary>
        void selectionLogicTypeOfVehicle(ExerciseParamValue vehicleType)
        {
            this.currentVehicleType = vehicleType.Value;
            // A null value falls back to "RIGID_TRUCK" before any database lookup.
            if (this.currentVehicleType is null)
            {
                this.currentVehicleType = "RIGID_TRUCK";
            }

            // Transmission names come from TransmissionType.ToString, so they must match the Value
            // strings of the transmission parameter to pass the filters.
            transmissionTypeByVehicle.Clear();
            foreach (TransmissionType transmissionType in vehicleDb.GetByMenuKey(this.currentVehicleType).TransmissionTypeList())
                transmissionTypeByVehicle.Add(transmissionType.ToString());
            chargeTypeParam.Clear();
            // Charge rows need both WEIGHT_CHARGE in the template and a vehicle that allows load.
            this.hasChargeType = exerciseWithLoadParams && vehicleDb.GetByMenuKey(this.currentVehicleType).AllowableLoadType();
            if (hasChargeType)
            {
                foreach (LoadTypeId chargeType in vehicleDb.GetByMenuKey(this.currentVehicleType).AllowableLoadTypeList())
                    chargeTypeParam.Add(chargeType.ToString());
            }
            else
            {
                // Without charge support, the list holds only "DIVISIBLE_SOLID", which is what the
                // charge-type filter then keeps.
                chargeTypeParam.Add("DIVISIBLE_SOLID");
            }
            this.hasBlindSpot = vehicleDb.GetByMenuKey(this.currentVehicleType).BlindSpotOnBoardOnBoard();
            this.hasCruiseSpeed = vehicleDb.GetByMenuKey(this.currentVehicleType).CruiseSpeedOnBoard();
            this.hasParkingSensor = vehicleDb.GetByMenuKey(this.currentVehicleType).ParkingSensorOnBoard();
            this.hasSpeedLimiter = vehicleDb.GetByMenuKey(this.currentVehicleType).SpeedLimiterOnBoard();
            this.hasChargeViscosity = vehicleDb.GetByMenuKey(this.currentVehicleType).AllowableLoadViscosity();
            this.hasChainsAvailable = vehicleDb.GetByMenuKey(this.currentVehicleType).HasChainsAvailable();
            // Recomputed here because a vehicle change can alter chain availability under the same
            // weather.
            this.hasChainsForCurrentWeather = hasChainsAvailable && weatherAllowsChains;
            this.hasInclinometer = vehicleDb.GetByMenuKey(this.currentVehicleType).Inclinometer();
            this.hasBrakeAssistant = vehicleDb.GetByMenuKey(this.currentVehicleType).BrakeAssistantDevice();
            this.hasChargeLongitudinalPosition = vehicleDb.GetByMenuKey(this.currentVehicleType).LongitudinalLoadPosition();
            this.hasChargeLateralPosition = vehicleDb.GetByMenuKey(this.currentVehicleType).LateralLoadPosition();
            this.hasChargeVerticalPosition = vehicleDb.GetByMenuKey(this.currentVehicleType).VerticalLoadPosition();

            // Updated last, after OnParamValueChange has already compared the old category with
            // the new one.
            this._vehicleType = vehicleDb.GetByMenuKey(this.currentVehicleType).VehicleType();
        }

        /// <summary>
        /// Records the scene and shows traffic when its HasTraffic string is "1".
        /// </summary>
        void SelectionLogicScene(ExerciseParamValue currentScenary)
        {
            this.currentScene = currentScenary.Value;
            this.trafficParameterVisibility = currentScenary.HasTraffic.Equals("1");
        }

        /// <summary>
        /// Rewrites Button.navigation of WEATHER_TYPE and DAYTIME from stored links so they step
        /// over the intensity row when it is hidden, shows or hides that row, and narrows snow
        /// thickness. When WEATHER_TYPE or DAYTIME exists and intensity is off, a WEATHER_INTENSITY
        /// row is required, because it is read without a guard.
        /// </summary>
        public void RefreshWeatherComponents()
        {
            for (int i = 0; i < this.exerciseParameters.Length; i++)
            {
                ExerciseParam param = _paramDB.GetParamByID(this.exerciseParameters[i].key);

                if (param.key.Equals("WEATHER_TYPE"))
                {
                    // With intensity off, WEATHER_TYPE goes down to the intensity row's stored
                    // down link, so WEATHER_TYPE → WEATHER_INTENSITY → DAYTIME becomes
                    // WEATHER_TYPE → DAYTIME.
                    if (!weatherIntensity)
                    {
                        Navigation parentNavigation = new Navigation();
                        parentNavigation.mode = Navigation.Mode.Explicit;
                        parentNavigation.selectOnDown = this.menuButtons["WEATHER_INTENSITY"].KeyNavegation.selectOnDown;
                        parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                        this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                    }
                    else
                    {
                        // With intensity on, the stored links are restored, undoing any earlier
                        // skip.
                        Navigation parentNavigation = new Navigation();
                        parentNavigation.mode = Navigation.Mode.Explicit;
                        parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                        parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                        this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                    }
                }
                else if (param.key.Equals("WEATHER_INTENSITY"))
                {
                    if (!weatherIntensity)
                    {
                        // The hidden row's value is set to "NONE", so a hidden intensity does not
                        // keep the previous weather's level.
                        this.menuButtons[param.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetParamValue(param.key, "NONE");
                    }
                    else
                    {
                        this.menuButtons[param.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetExerciseParam(param);
                    }
                }
                else if (param.key.Equals("DAYTIME"))
                {
                    Navigation parentNavigation = new Navigation();
                    parentNavigation.mode = Navigation.Mode.Explicit;
                    // DAYTIME goes up past the hidden intensity row by taking that row's stored up
                    // link.
                    if (!weatherIntensity)
                    {
                        parentNavigation.selectOnUp = this.menuButtons["WEATHER_INTENSITY"].KeyNavegation.selectOnUp;
                    }
                    else
                    {
                        parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                    }

                    // The down link also steps over the traffic row when traffic is hidden and no
                    // WIND_INTENSITY row is present, using the traffic row's stored down link.
                    if (!trafficParameterVisibility && !menuButtons.ContainsKey("WIND_INTENSITY"))
                    {
                        parentNavigation.selectOnDown = this.menuButtons["TRAFFIC_INTENSITY"].KeyNavegation.selectOnDown;
                    }
                    else
                    {
                        parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                    }

                    this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                }
                else if (param.key.Equals("SNOW_THICKNESS"))
                {
                    // For Icy weather, only the first "0.0" entry is copied (the loop stops
                    // there), so the row offers no other thickness; if no such entry exists, the
                    // row gets an empty array.
                    if (!hasThicknessOfSnow)
                    {
                        List<ExerciseParamValue> paramValues = new List<ExerciseParamValue>();

                        foreach (ExerciseParamValue value in allThicknessOfSnow)
                        {
                            if (value.Value == "0.0")
                            {
                                ExerciseParamValue thicknessCopy = new ExerciseParamValue(value.ID, value.Title, value.Description, value.Value, value.ShowValueAs, value.Icon, value.Atlas, value.AdditionalInfo);
                                thicknessCopy.MiniIcon = value.MiniIcon;
                                thicknessCopy.HeadBackground = value.HeadBackground;
                                paramValues.Add(thicknessCopy);
                                break;
                            }
                        }

                        param.Values = paramValues.ToArray();
                    }
                    else
                    {
                        // Otherwise the full list from the original database is restored.
                        param.Values = allThicknessOfSnow.ToArray();
                    }

                    ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).ApplyData(param);
                }
            }
        }

        /// <summary>
        /// Puts the scenario list for the vehicle category into the SCENARIO row, and moves the
        /// selection off OffRoadLand when the new vehicle may not use it.
        /// </summary>
        public void RefreshScenario()
        {
            for (int i = 0; i < this.exerciseParameters.Length; i++)
            {
                ExerciseParam param = _paramDB.GetParamByID(this.exerciseParameters[i].key);

                if (param.key.Equals("SCENARIO"))
                {
                    // OFF_ROAD and MILITARY vehicles get allScenarios, which includes OffRoadLand;
                    // every other category gets filteredScenarios.
                    param.Values = _vehicleType == VehicleType.OFF_ROAD || _vehicleType == VehicleType.MILITARY? allScenarios.ToArray() : filteredScenarios.ToArray();
                    // When the current scene is OffRoadLand and the category does not allow it,
                    // the first allowed scenario becomes current. The scene flags are set before
                    // the two refreshes because they read traffic visibility.
                    if (this.currentScene == "OffRoadLand" && (_vehicleType != VehicleType.OFF_ROAD && _vehicleType != VehicleType.MILITARY))
                    {
                        this.currentScene = param.Values[0].Value;
                        this.SelectionLogicScene(param.Values[0]);
                        this.RefreshWeatherComponents();
                        this.RefreshSceneComponents();
                    }
                    ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).ApplyData(param);
                    
                }
            }
        }
        /// <summary>
        /// Shows or hides the traffic row and rewrites the links of WIND_DIRECTION and VEHICLE_TYPE
        /// from their stored values, so navigation steps over the traffic row while it is hidden.
        /// </summary>
        public void RefreshSceneComponents()
        {
            for (int i = 0; i < this.exerciseParameters.Length; i++)
            {
                ExerciseParam param = _paramDB.GetParamByID(this.exerciseParameters[i].key);

                if (param.key.Equals("WIND_DIRECTION"))
                {
                    // With traffic hidden, WIND_DIRECTION goes down to the traffic row's stored
                    // down link, which skips it.
                    if (!trafficParameterVisibility)
                    {
                        Navigation parentNavigation = new Navigation();
                        parentNavigation.mode = Navigation.Mode.Explicit;
                        parentNavigation.selectOnDown = this.menuButtons["TRAFFIC_INTENSITY"].KeyNavegation.selectOnDown;
                        parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                        this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                    }
                    else
                    {
                        Navigation parentNavigation = new Navigation();
                        parentNavigation.mode = Navigation.Mode.Explicit;
                        parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                        parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                        this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                    }
                }
                else if (param.key.Equals("TRAFFIC_INTENSITY"))
                {
                    // A hidden traffic row gets the value "0.00"; a shown one is re-bound to its
                    // parameter.
                    if (!trafficParameterVisibility)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetParamValue(param.key, "0.00");
                    }
                    else
                    {
                        this.menuButtons[param.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetExerciseParam(param);
                    }
                }
                else if (param.key.Equals("VEHICLE_TYPE"))
                {
                    // With traffic hidden, VEHICLE_TYPE's up link is taken from the first present
                    // key in the list TRAFFIC_INTENSITY, WIND_DIRECTION, WIND_INTENSITY, DAYTIME,
                    // WEATHER_TYPE, SPAWN_POINT, SESSION_TIME; when the traffic row exists, this
                    // is the row above it. If none is present, the up link stays empty.
                    if (!trafficParameterVisibility)
                    {
                        Navigation parentNavigation = new Navigation();
                        parentNavigation.mode = Navigation.Mode.Explicit;
                        parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;

                        if (this.menuButtons.ContainsKey("TRAFFIC_INTENSITY"))
                            parentNavigation.selectOnUp = this.menuButtons["TRAFFIC_INTENSITY"].KeyNavegation.selectOnUp;
                        else if (this.menuButtons.ContainsKey("WIND_DIRECTION"))
                            parentNavigation.selectOnUp = this.menuButtons["WIND_DIRECTION"].KeyNavegation.selectOnUp;
                        else if (this.menuButtons.ContainsKey("WIND_INTENSITY"))
                            parentNavigation.selectOnUp = this.menuButtons["WIND_INTENSITY"].KeyNavegation.selectOnUp;
                        else if (this.menuButtons.ContainsKey("DAYTIME"))
                            parentNavigation.selectOnUp = this.menuButtons["DAYTIME"].KeyNavegation.selectOnUp;
                        else if (this.menuButtons.ContainsKey("WEATHER_TYPE"))
                            parentNavigation.selectOnUp = this.menuButtons["WEATHER_TYPE"].KeyNavegation.selectOnUp;
                        else if (this.menuButtons.ContainsKey("SPAWN_POINT"))
                            parentNavigation.selectOnUp = this.menuButtons["SPAWN_POINT"].KeyNavegation.selectOnDown;
                        else if (this.menuButtons.ContainsKey("SESSION_TIME"))
                            parentNavigation.selectOnUp = this.menuButtons["SESSION_TIME"].KeyNavegation.selectOnUp;

                        this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                    }
                    else
                    {
                        Navigation parentNavigation = new Navigation();
                        parentNavigation.mode = Navigation.Mode.Explicit;
                        parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                        parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                        this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the vehicle-dependent state. It rebuilds the transmission and charge value
        /// lists, shows or hides the charge, assistant and sensor rows, sets hidden toggles to
        /// "DEACTIVATE", and rewrites the Button.navigation of neighbours so up/down skips hidden
        /// rows. When publish is true, the rebuilt rows are reapplied and the vehicle parameter is
        /// force-published at the end.
        /// </summary>
        public void RefreshComponent(bool publish)
        {
            // Stays null when the template has no VEHICLE_TYPE, which skips the final publication.
            ExerciseParam vehicleParam = null;
            for (int i = 0; i < this.exerciseParameters.Length; i++)
            {
                ExerciseParam param = _paramDB.GetParamByID(this.exerciseParameters[i].key);
                if (param.key.Equals("VEHICLE_TYPE"))
                {
                    vehicleParam = param;
                }
                else if (param.key.Equals("TRANSMISSION_TYPE"))
                {
                    // Same filter as in ShowComponent: the vehicle must support the transmission
                    // and the template must allow it, in the order of the possibly reversed
                    // allTransmissionTypes.
                    List<ExerciseParamValue> paramValues = new List<ExerciseParamValue>();

                    foreach (ExerciseParamValue transmissionType in allTransmissionTypes)
                        if (transmissionTypeByVehicle.Contains(transmissionType.Value) &&
                            this.allTransmissionTypesExercise.Exists(x => x.Value == transmissionType.Value))
                        {
                            ExerciseParamValue transmissionCopy = new ExerciseParamValue(transmissionType.ID, transmissionType.Title, transmissionType.Description, transmissionType.Value, transmissionType.ShowValueAs, transmissionType.Icon, transmissionType.Atlas, transmissionType.AdditionalInfo);
                            transmissionCopy.MiniIcon = transmissionType.MiniIcon;
                            transmissionCopy.HeadBackground = transmissionType.HeadBackground;
                            paramValues.Add(transmissionCopy);
                        }

                    param.Values = paramValues.ToArray();
                    if (publish)
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).ApplyData(param);

                    // Without charge support, the transmission row goes down past all charge rows
                    // to the first present key among ABS, ASR, TC, ESP, SPEED_LIMITER,
                    // PARKING_SENSOR, BRAKE_ASSISTANT and INCLINOMETER, or to accept. These keys
                    // are tested for presence only, not for visibility.
                    if (!hasChargeType)
                    {
                        Navigation parentNavigation = new Navigation();
                        parentNavigation.mode = Navigation.Mode.Explicit;

                        if (this.menuButtons.ContainsKey("ABS"))
                            parentNavigation.selectOnDown = this.menuButtons["ABS"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("ASR"))
                            parentNavigation.selectOnDown = this.menuButtons["ASR"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("TC"))
                            parentNavigation.selectOnDown = this.menuButtons["TC"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("ESP"))
                            parentNavigation.selectOnDown = this.menuButtons["ESP"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("SPEED_LIMITER"))
                            parentNavigation.selectOnDown = this.menuButtons["SPEED_LIMITER"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("PARKING_SENSOR"))
                            parentNavigation.selectOnDown = this.menuButtons["PARKING_SENSOR"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("BRAKE_ASSISTANT"))
                            parentNavigation.selectOnDown = this.menuButtons["BRAKE_ASSISTANT"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("INCLINOMETER"))
                            parentNavigation.selectOnDown = this.menuButtons["INCLINOMETER"].gameObject.GetComponent<Button>();
                        else
                            parentNavigation.selectOnDown = this.freePracticeDescriptor.AcceptButton;

                        parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                        this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                    }
                    else
                    {
                        Navigation parentNavigation = new Navigation();
                        parentNavigation.mode = Navigation.Mode.Explicit;
                        parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                        parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                        this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                    }
                }
                else if (param.key.Equals("CHARGE_TYPE"))
                {
                    // The charge-type row is hidden without charge support; otherwise its values
                    // are rebuilt from the vehicle's load types in original database order, and
                    // the row is reapplied only when publishing.
                    if (!hasChargeType)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        List<ExerciseParamValue> paramValues = new List<ExerciseParamValue>();

                        foreach (ExerciseParamValue chargeType in allChargeTypes)
                            if (chargeTypeParam.Contains(chargeType.Value))
                            {
                                ExerciseParamValue chargeCopy = new ExerciseParamValue(chargeType.ID, chargeType.Title, chargeType.Description, chargeType.Value, chargeType.ShowValueAs, chargeType.Icon, chargeType.Atlas, chargeType.AdditionalInfo);
                                chargeCopy.MiniIcon = chargeType.MiniIcon;
                                chargeCopy.HeadBackground = chargeType.HeadBackground;
                                paramValues.Add(chargeCopy);
                            }

                        param.Values = paramValues.ToArray();
                        this.menuButtons[param.key].gameObject.SetActive(true);

                        if (publish)
                            ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).ApplyData(param);
                    }
                }
                else if (param.key.Equals("WEIGHT_CHARGE"))
                {
                    // The weight row is hidden without charge support. With viscosity, it keeps
                    // its stored links; without viscosity, its down link skips the hidden
                    // viscosity row.
                    if (!hasChargeType)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        if (!hasChargeViscosity)
                        {
                            // When no position row applies, the weight row goes down to the first
                            // present assistant row among ABS…BRAKE_ASSISTANT, or to accept.
                            if (!hasChargeVerticalPosition && !hasChargeLateralPosition && !hasChargeLongitudinalPosition)
                            {
                                Navigation parentNavigation = new Navigation();
                                parentNavigation.mode = Navigation.Mode.Explicit;
                                if (this.menuButtons.ContainsKey("ABS"))
                                    parentNavigation.selectOnDown = this.menuButtons["ABS"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("ASR"))
                                    parentNavigation.selectOnDown = this.menuButtons["ASR"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("TC"))
                                    parentNavigation.selectOnDown = this.menuButtons["TC"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("ESP"))
                                    parentNavigation.selectOnDown = this.menuButtons["ESP"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("SPEED_LIMITER"))
                                    parentNavigation.selectOnDown = this.menuButtons["SPEED_LIMITER"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("PARKING_SENSOR"))
                                    parentNavigation.selectOnDown = this.menuButtons["PARKING_SENSOR"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("BRAKE_ASSISTANT"))
                                    parentNavigation.selectOnDown = this.menuButtons["BRAKE_ASSISTANT"].gameObject.GetComponent<Button>();
                                else
                                    parentNavigation.selectOnDown = this.freePracticeDescriptor.AcceptButton;

                                parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                                this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                            }
                            else
                            {
                                // Otherwise it goes down to the first applicable position row, in
                                // the order vertical, lateral, longitudinal; that row's key must
                                // exist in menuButtons.
                                Navigation parentNavigation = new Navigation();
                                parentNavigation.mode = Navigation.Mode.Explicit;
                                if (hasChargeVerticalPosition)
                                {
                                    parentNavigation.selectOnDown = this.menuButtons["VERT_POSITION_CHARGE"].gameObject.GetComponent<Button>();
                                }
                                else if (hasChargeLateralPosition)
                                {
                                    parentNavigation.selectOnDown = this.menuButtons["LAT_POSITION_CHARGE"].gameObject.GetComponent<Button>();
                                }
                                else if (hasChargeLongitudinalPosition)
                                {
                                    parentNavigation.selectOnDown = this.menuButtons["POSITION_CHARGE"].gameObject.GetComponent<Button>();
                                }
                                parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                                this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                            }
                        }
                        else
                        {
                            Navigation parentNavigation = new Navigation();
                            parentNavigation.mode = Navigation.Mode.Explicit;
                            parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                            parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                            this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                        }
                        this.menuButtons[param.key].gameObject.SetActive(true);
                    }
                }
                else if (param.key.Equals("CHARGE_VISCOSITY"))
                {
                    // Viscosity is shown only when both charge and viscosity apply, and its down
                    // link follows the same position-first, assistant-second rule as the weight
                    // row.
                    if (!hasChargeType)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        if (!hasChargeViscosity)
                        {
                            this.menuButtons[param.key].gameObject.SetActive(false);
                        }
                        else
                        {
                            if (!hasChargeVerticalPosition && !hasChargeLateralPosition && !hasChargeLongitudinalPosition)
                            {
                                Navigation parentNavigation = new Navigation();
                                parentNavigation.mode = Navigation.Mode.Explicit;
                                if (this.menuButtons.ContainsKey("ABS"))
                                    parentNavigation.selectOnDown = this.menuButtons["ABS"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("ASR"))
                                    parentNavigation.selectOnDown = this.menuButtons["ASR"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("TC"))
                                    parentNavigation.selectOnDown = this.menuButtons["TC"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("ESP"))
                                    parentNavigation.selectOnDown = this.menuButtons["ESP"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("SPEED_LIMITER"))
                                    parentNavigation.selectOnDown = this.menuButtons["SPEED_LIMITER"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("PARKING_SENSOR"))
                                    parentNavigation.selectOnDown = this.menuButtons["PARKING_SENSOR"].gameObject.GetComponent<Button>();
                                else if (this.menuButtons.ContainsKey("BRAKE_ASSISTANT"))
                                    parentNavigation.selectOnDown = this.menuButtons["BRAKE_ASSISTANT"].gameObject.GetComponent<Button>();
                                else
                                    parentNavigation.selectOnDown = this.freePracticeDescriptor.AcceptButton;

                                parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                                this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                            }
                            else
                            {
                                Navigation parentNavigation = new Navigation();
                                parentNavigation.mode = Navigation.Mode.Explicit;
                                if (hasChargeVerticalPosition)
                                    parentNavigation.selectOnDown = this.menuButtons["VERT_POSITION_CHARGE"].gameObject.GetComponent<Button>();
                                else if (hasChargeLateralPosition)
                                    parentNavigation.selectOnDown = this.menuButtons["LAT_POSITION_CHARGE"].gameObject.GetComponent<Button>();
                                else if (hasChargeLongitudinalPosition)
                                    parentNavigation.selectOnDown = this.menuButtons["POSITION_CHARGE"].gameObject.GetComponent<Button>();

                                parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                                this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                            }
                            this.menuButtons[param.key].gameObject.SetActive(true);
                        }
                    }
                }
                else if (param.key.Equals("VERT_POSITION_CHARGE"))
                {
                    // With vertical position available and charge support, the vertical row goes
                    // up to the row below charge type (that row's stored down link); without
                    // charge support, it uses VEHICLE_TYPE's stored down link.
                    if (!hasChargeVerticalPosition)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        if (!hasChargeType)
                        {
                            Navigation parentNavigation = new Navigation();
                            parentNavigation.mode = Navigation.Mode.Explicit;
                            parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                            parentNavigation.selectOnUp = this.menuButtons["VEHICLE_TYPE"].KeyNavegation.selectOnDown;
                            this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                        }
                        else
                        {
                            Navigation parentNavigation = new Navigation();
                            parentNavigation.mode = Navigation.Mode.Explicit;
                            parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                            parentNavigation.selectOnUp = this.menuButtons["CHARGE_TYPE"].KeyNavegation.selectOnDown;
                            this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                        }
                        this.menuButtons[param.key].gameObject.SetActive(true);
                    }
                }
                else if (param.key.Equals("LAT_POSITION_CHARGE"))
                {
                    // The lateral row is only shown or hidden; its links stay as currently set on
                    // its Button.
                    if (!hasChargeLateralPosition)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        this.menuButtons[param.key].gameObject.SetActive(true);
                    }
                }
                else if (param.key.Equals("POSITION_CHARGE"))
                {
                    // With lateral position absent, the longitudinal row goes up to the nearest
                    // shown row above it: vertical, then viscosity, then weight.
                    if (!hasChargeLongitudinalPosition)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                    }
                    else
                    {
                        if (!hasChargeLateralPosition)
                        {
                            Navigation parentNavigation = new Navigation();
                            parentNavigation.mode = Navigation.Mode.Explicit;
                            if (hasChargeVerticalPosition)
                                parentNavigation.selectOnUp = this.menuButtons["VERT_POSITION_CHARGE"].gameObject.GetComponent<Button>();
                            else if (hasChargeViscosity)
                                parentNavigation.selectOnUp = this.menuButtons["CHARGE_VISCOSITY"].gameObject.GetComponent<Button>();
                            else
                                parentNavigation.selectOnUp = this.menuButtons["WEIGHT_CHARGE"].gameObject.GetComponent<Button>();

                            parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                            this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                        }
                        else
                        {
                            Navigation parentNavigation = new Navigation();
                            parentNavigation.mode = Navigation.Mode.Explicit;
                            parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                            parentNavigation.selectOnUp = this.menuButtons["LAT_POSITION_CHARGE"].gameObject.GetComponent<Button>();
                            this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                        }
                        this.menuButtons[param.key].gameObject.SetActive(true);
                    }
                }
                else if (param.key.Equals("ABS") || param.key.Equals("TC"))
                {
                    // ABS and TC go up to the nearest shown charge row, in the order longitudinal
                    // (only if its key exists), lateral, vertical, viscosity. Without charge
                    // support, they go up to TRANSMISSION_TYPE when present, else VEHICLE_TYPE;
                    // with charge support and no position or viscosity row, they go up to
                    // WEIGHT_CHARGE.
                    Navigation parentNavigation = new Navigation();
                    parentNavigation.mode = Navigation.Mode.Explicit;
                    if (hasChargeLongitudinalPosition && this.menuButtons.ContainsKey("POSITION_CHARGE"))
                        parentNavigation.selectOnUp = this.menuButtons["POSITION_CHARGE"].gameObject.GetComponent<Button>();
                    else if (hasChargeLateralPosition)
                        parentNavigation.selectOnUp = this.menuButtons["LAT_POSITION_CHARGE"].gameObject.GetComponent<Button>();
                    else if (hasChargeVerticalPosition)
                        parentNavigation.selectOnUp = this.menuButtons["VERT_POSITION_CHARGE"].gameObject.GetComponent<Button>();
                    else if (hasChargeViscosity)
                        parentNavigation.selectOnUp = this.menuButtons["CHARGE_VISCOSITY"].gameObject.GetComponent<Button>();
                    else if (!hasChargeType)
                    {
                        parentNavigation.selectOnUp = this.menuButtons.ContainsKey("TRANSMISSION_TYPE") ?
                                                    this.menuButtons["TRANSMISSION_TYPE"].gameObject.GetComponent<Button>() :
                                                    this.menuButtons["VEHICLE_TYPE"].gameObject.GetComponent<Button>();
                    }
                    else
                        parentNavigation.selectOnUp = this.menuButtons["WEIGHT_CHARGE"].gameObject.GetComponent<Button>();

                    parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                    this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                }
                else if (param.key.Equals("ESP"))
                {
                    // ESP's down link skips every hidden row below it. The nesting tests the speed
                    // limiter, cruise speed, blind spot, brake assistant and chains in turn, and
                    // when all are off it goes down to the first of the parking sensor,
                    // inclinometer, breathalyzer (when configured) or accept.
                    if (!hasSpeedLimiter)
                    {
                        if (!hasCruiseSpeed)
                        {
                            if (!hasBlindSpot)
                            {
                                if (!hasBrakeAssistant)
                                {
                                    if (!hasChainsForCurrentWeather)
                                    {
                                        Navigation parentNavigation = new Navigation();
                                        parentNavigation.mode = Navigation.Mode.Explicit;

                                        if (hasParkingSensor)
                                            parentNavigation.selectOnDown = this.menuButtons["PARKING_SENSOR"].gameObject.GetComponent<Button>();
                                        else if (hasBrakeAssistant && this.menuButtons.ContainsKey("BRAKE_ASSISTANT"))
                                            parentNavigation.selectOnDown = this.menuButtons["BRAKE_ASSISTANT"].gameObject.GetComponent<Button>();
                                        else if (hasInclinometer && this.menuButtons.ContainsKey("INCLINOMETER"))
                                            parentNavigation.selectOnDown = this.menuButtons["INCLINOMETER"].gameObject.GetComponent<Button>();
                                        else
                                        {
                                            // The breathalyzer row is chosen only when the
                                            // configuration has "Product_Has_BreathalyzerLevel"
                                            // and its value is true; a missing key leaves
                                            // hasBreathalyzer false. The `&` evaluates both
                                            // operands.
                                            bool hasBreathalyzer = false;
                                            if (this._configuration.TryGetValue("Product_Has_BreathalyzerLevel", out hasBreathalyzer) & hasBreathalyzer)
                                                parentNavigation.selectOnDown = this.menuButtons["BREATHALYZER_LEVEL"].gameObject.GetComponent<Button>();
                                            else
                                                parentNavigation.selectOnDown = this.freePracticeDescriptor.AcceptButton;
                                        }

                                        parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                                        this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                                    }
                                    else
                                    {
                                        // With chains usable, ESP goes down to CHAINS when
                                        // present, then the inclinometer, the parking sensor, the
                                        // breathalyzer or accept.
                                        Navigation parentNavigation = new Navigation();
                                        parentNavigation.mode = Navigation.Mode.Explicit;

                                        if (this.menuButtons.ContainsKey("CHAINS"))
                                            parentNavigation.selectOnDown = this.menuButtons["CHAINS"].gameObject.GetComponent<Button>();
                                        else if (hasInclinometer && this.menuButtons.ContainsKey("INCLINOMETER"))
                                            parentNavigation.selectOnDown = this.menuButtons["INCLINOMETER"].gameObject.GetComponent<Button>();
                                        else if (hasParkingSensor && this.menuButtons.ContainsKey("PARKING_SENSOR"))
                                            parentNavigation.selectOnDown = this.menuButtons["PARKING_SENSOR"].gameObject.GetComponent<Button>();
                                        else
                                        {
                                            bool hasBreathalyzer = false;
                                            if (this._configuration.TryGetValue("Product_Has_BreathalyzerLevel", out hasBreathalyzer) & hasBreathalyzer)
                                                parentNavigation.selectOnDown = this.menuButtons["BREATHALYZER_LEVEL"].gameObject.GetComponent<Button>();
                                            else
                                                parentNavigation.selectOnDown = this.freePracticeDescriptor.AcceptButton;
                                        }

                                        parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                                        this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                                    }
                                }
                                else
                                {
                                    // With a brake assistant, ESP goes down to the parking sensor
                                    // when shown and present; otherwise it tries BRAKE_ASSISTANT,
                                    // CHAINS, the inclinometer, the breathalyzer and finally
                                    // accept.
                                    Navigation parentNavigation = new Navigation();
                                    parentNavigation.mode = Navigation.Mode.Explicit;

                                    if (hasParkingSensor && this.menuButtons.ContainsKey("PARKING_SENSOR"))
                                        parentNavigation.selectOnDown = this.menuButtons["PARKING_SENSOR"].gameObject.GetComponent<Button>();
                                    else if (this.menuButtons.ContainsKey("BRAKE_ASSISTANT"))
                                        parentNavigation.selectOnDown = this.menuButtons["BRAKE_ASSISTANT"].gameObject.GetComponent<Button>();
                                    else if (this.menuButtons.ContainsKey("CHAINS"))
                                        parentNavigation.selectOnDown = this.menuButtons["CHAINS"].gameObject.GetComponent<Button>();
                                    else if (hasInclinometer && this.menuButtons.ContainsKey("INCLINOMETER"))
                                        parentNavigation.selectOnDown = this.menuButtons["INCLINOMETER"].gameObject.GetComponent<Button>();
                                    else
                                    {
                                        bool hasBreathalyzer = false;
                                        if (this._configuration.TryGetValue("Product_Has_BreathalyzerLevel", out hasBreathalyzer) & hasBreathalyzer)
                                            parentNavigation.selectOnDown = this.menuButtons["BREATHALYZER_LEVEL"].gameObject.GetComponent<Button>();
                                        else
                                            parentNavigation.selectOnDown = this.freePracticeDescriptor.AcceptButton;
                                    }

                                    parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                                    this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                                }
                            }
                            else
                            {
                                // With a blind spot sensor but no speed limiter or cruise speed,
                                // ESP goes down to the row that PARKING_SENSOR's stored links
                                // point up to.
                                Navigation parentNavigation = new Navigation();
                                parentNavigation.mode = Navigation.Mode.Explicit;
                                parentNavigation.selectOnDown = this.menuButtons["PARKING_SENSOR"].KeyNavegation.selectOnUp;
                                parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                                this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                            }
                        }
                        else
                        {
                            if (!hasBlindSpot)
                            {
                                Navigation parentNavigation = new Navigation();
                                parentNavigation.mode = Navigation.Mode.Explicit;
                                // Goes down to the cruise speed row, or to the row the accept
                                // button currently goes up to when that row is absent.
                                parentNavigation.selectOnDown = this.menuButtons.ContainsKey("CRUISE_SPEED") ? this.menuButtons["CRUISE_SPEED"].gameObject.GetComponent<Button>() : this.freePracticeDescriptor.AcceptButton.navigation.selectOnUp;
                                parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                                this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                            }
                            else
                            {
                                // With both cruise speed and blind spot, ESP goes down to the row
                                // that BLIND_SPOT_SENSOR's stored links point up to.
                                Navigation parentNavigation = new Navigation();
                                parentNavigation.mode = Navigation.Mode.Explicit;
                                parentNavigation.selectOnDown = this.menuButtons["BLIND_SPOT_SENSOR"].KeyNavegation.selectOnUp;
                                parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                                this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                            }
                        }
                    }
                    else
                    {
                        // With a speed limiter, the row directly below ESP is shown, so the stored
                        // links apply unchanged.
                        Navigation parentNavigation = new Navigation();
                        parentNavigation.mode = Navigation.Mode.Explicit;
                        parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                        parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                        this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                    }
                }
                else if (param.key.Equals("SPEED_LIMITER"))
                {
                    // Speed limiter, cruise speed, blind spot, parking sensor, chains and
                    // inclinometer rows share one rule: when the flag is false, the row is hidden
                    // and its value set to "DEACTIVATE"; otherwise the row is shown and re-bound
                    // to its parameter through SetExerciseParam.
                    if (!hasSpeedLimiter)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetParamValue(param.key, "DEACTIVATE");
                    }
                    else
                    {
                        this.menuButtons[param.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetExerciseParam(param);
                    }
                }
                else if (param.key.Equals("CRUISE_SPEED"))
                {
                    if (!hasCruiseSpeed)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetParamValue(param.key, "DEACTIVATE");
                    }
                    else
                    {
                        this.menuButtons[param.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetExerciseParam(param);
                    }
                }
                else if (param.key.Equals("BLIND_SPOT_SENSOR"))
                {
                    if (!hasBlindSpot)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetParamValue(param.key, "DEACTIVATE");
                    }
                    else
                    {
                        this.menuButtons[param.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetExerciseParam(param);
                    }
                }
                else if (param.key.Equals("PARKING_SENSOR"))
                {
                    if (!hasParkingSensor)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetParamValue(param.key, "DEACTIVATE");
                    }
                    else
                    {
                        this.menuButtons[param.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetExerciseParam(param);
                    }

                    // Parking-sensor links are computed whether the row is shown or hidden,
                    // starting from its stored links.
                    Navigation parentNavigation = new Navigation();
                    parentNavigation.mode = Navigation.Mode.Explicit;
                    parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                    parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                    // Without a blind spot sensor, the up link goes to the nearest row above:
                    // cruise speed or speed limiter when the vehicle has them, otherwise the first
                    // present key from ESP back to VEHICLE_TYPE.
                    if (!hasBlindSpot)
                    {
                        if (hasCruiseSpeed)
                            parentNavigation.selectOnUp = this.menuButtons["CRUISE_SPEED"].gameObject.GetComponent<Button>();
                        else if (hasSpeedLimiter)
                            parentNavigation.selectOnUp = this.menuButtons["SPEED_LIMITER"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("ESP"))
                            parentNavigation.selectOnUp = this.menuButtons["ESP"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("ASR"))
                            parentNavigation.selectOnUp = this.menuButtons["ASR"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("TC"))
                            parentNavigation.selectOnUp = this.menuButtons["TC"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("ABS"))
                            parentNavigation.selectOnUp = this.menuButtons["ABS"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("POSITION_CHARGE"))
                            parentNavigation.selectOnUp = this.menuButtons["POSITION_CHARGE"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("TRANSMISSION_TYPE"))
                            parentNavigation.selectOnUp = this.menuButtons["TRANSMISSION_TYPE"].gameObject.GetComponent<Button>();
                        else
                            parentNavigation.selectOnUp = this.menuButtons["VEHICLE_TYPE"].gameObject.GetComponent<Button>();
                    }
                    // Without a brake assistant, the down link goes to CHAINS when usable, then
                    // the inclinometer, breathalyzer or tiredness row; when none matches, the
                    // stored down link remains.
                    if (!hasBrakeAssistant)
                    {
                        if (hasChainsForCurrentWeather)
                            parentNavigation.selectOnDown = this.menuButtons["CHAINS"].gameObject.GetComponent<Button>();
                        else if (hasInclinometer && this.menuButtons.ContainsKey("INCLINOMETER"))
                            parentNavigation.selectOnDown = this.menuButtons["INCLINOMETER"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("BREATHALYZER_LEVEL"))
                            parentNavigation.selectOnDown = this.menuButtons["BREATHALYZER_LEVEL"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("TIREDNESS_LEVEL"))
                            parentNavigation.selectOnDown = this.menuButtons["TIREDNESS_LEVEL"].gameObject.GetComponent<Button>();
                    }
                    this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation
                        = parentNavigation;
                }
                else if (param.key.Equals("BRAKE_ASSISTANT"))
                {
                    // Brake-assistant links start from the stored ones; the up link skips a
                    // missing parking sensor using the same fallback list as the parking row.
                    Navigation parentNavigation = new Navigation();
                    parentNavigation.mode = Navigation.Mode.Explicit;
                    parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                    parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                    if (!hasParkingSensor)
                    {
                        if (hasBlindSpot)
                            parentNavigation.selectOnUp = this.menuButtons["BLIND_SPOT_SENSOR"].gameObject.GetComponent<Button>();
                        else if (hasCruiseSpeed)
                            parentNavigation.selectOnUp = this.menuButtons["CRUISE_SPEED"].gameObject.GetComponent<Button>();
                        else if (hasSpeedLimiter)
                            parentNavigation.selectOnUp = this.menuButtons["SPEED_LIMITER"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("ESP"))
                            parentNavigation.selectOnUp = this.menuButtons["ESP"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("ASR"))
                            parentNavigation.selectOnUp = this.menuButtons["ASR"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("TC"))
                            parentNavigation.selectOnUp = this.menuButtons["TC"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("ABS"))
                            parentNavigation.selectOnUp = this.menuButtons["ABS"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("POSITION_CHARGE"))
                            parentNavigation.selectOnUp = this.menuButtons["POSITION_CHARGE"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("TRANSMISSION_TYPE"))
                            parentNavigation.selectOnUp = this.menuButtons["TRANSMISSION_TYPE"].gameObject.GetComponent<Button>();
                        else
                            parentNavigation.selectOnUp = this.menuButtons["VEHICLE_TYPE"].gameObject.GetComponent<Button>();
                    }
                    // When chains are not usable, the down link skips CHAINS: it goes to the
                    // inclinometer when the vehicle has one (looked up without a key check), else
                    // the breathalyzer or tiredness row.
                    if (!hasChainsForCurrentWeather)
                    {
                        if (hasInclinometer)
                            parentNavigation.selectOnDown = this.menuButtons["INCLINOMETER"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("BREATHALYZER_LEVEL"))
                            parentNavigation.selectOnDown = this.menuButtons["BREATHALYZER_LEVEL"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("TIREDNESS_LEVEL"))
                            parentNavigation.selectOnDown = this.menuButtons["TIREDNESS_LEVEL"].gameObject.GetComponent<Button>();
                    }
                    this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation = parentNavigation;
                }
                else if (param.key.Equals("BREATHALYZER_LEVEL"))
                {
                    // The breathalyzer row goes up to INCLINOMETER when the vehicle has one;
                    // otherwise it goes to the first present key from BRAKE_ASSISTANT back to
                    // VEHICLE_TYPE, tested by presence rather than visibility. The down link
                    // always stays as stored.
                    if (!hasInclinometer)
                    {
                        Navigation parentNavigation = new Navigation();
                        parentNavigation.mode = Navigation.Mode.Explicit;
                        if (this.menuButtons.ContainsKey("BRAKE_ASSISTANT"))
                            parentNavigation.selectOnUp = this.menuButtons["BRAKE_ASSISTANT"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("PARKING_SENSOR"))
                            parentNavigation.selectOnUp = this.menuButtons["PARKING_SENSOR"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("ESP"))
                            parentNavigation.selectOnUp = this.menuButtons["ESP"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("ASR"))
                            parentNavigation.selectOnUp = this.menuButtons["ASR"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("TC"))
                            parentNavigation.selectOnUp = this.menuButtons["TC"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("ABS"))
                            parentNavigation.selectOnUp = this.menuButtons["ABS"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("POSITION_CHARGE"))
                            parentNavigation.selectOnUp = this.menuButtons["POSITION_CHARGE"].gameObject.GetComponent<Button>();
                        else if (this.menuButtons.ContainsKey("TRANSMISSION_TYPE"))
                            parentNavigation.selectOnUp = this.menuButtons["TRANSMISSION_TYPE"].gameObject.GetComponent<Button>();
                        else
                            parentNavigation.selectOnUp = this.menuButtons["VEHICLE_TYPE"].gameObject.GetComponent<Button>();

                        parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                        this.menuButtons["BREATHALYZER_LEVEL"].gameObject.GetComponent<Button>().navigation = parentNavigation;
                    }
                    else
                    {
                        Navigation parentNavigation = new Navigation();
                        parentNavigation.mode = Navigation.Mode.Explicit;
                        parentNavigation.selectOnUp = this.menuButtons["INCLINOMETER"].gameObject.GetComponent<Button>();
                        parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                        this.menuButtons["BREATHALYZER_LEVEL"].gameObject.GetComponent<Button>().navigation = parentNavigation;
                    }
                }
                else if (param.key.Equals("CHAINS"))
                {
                    if (!hasChainsForCurrentWeather)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetParamValue(param.key, "DEACTIVATE");
                    }
                    else
                    {
                        this.menuButtons[param.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetExerciseParam(param);
                    }
                }
                else if (param.key.Equals("INCLINOMETER"))
                {
                    // A shown inclinometer keeps its stored links when chains are usable;
                    // otherwise its up link skips CHAINS to the first present key from
                    // BRAKE_ASSISTANT back to VEHICLE_TYPE.
                    if (!hasInclinometer)
                    {
                        this.menuButtons[param.key].gameObject.SetActive(false);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetParamValue(param.key, "DEACTIVATE");
                    }
                    else
                    {
                        this.menuButtons[param.key].gameObject.SetActive(true);
                        ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[param.key]).SetExerciseParam(param);
                        if (!hasChainsForCurrentWeather)
                        {
                            Navigation parentNavigation = new Navigation();
                            parentNavigation.mode = Navigation.Mode.Explicit;
                            parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                            if (this.menuButtons.ContainsKey("BRAKE_ASSISTANT"))
                                parentNavigation.selectOnUp = this.menuButtons["BRAKE_ASSISTANT"].gameObject.GetComponent<Button>();
                            else if (this.menuButtons.ContainsKey("ESP"))
                                parentNavigation.selectOnUp = this.menuButtons["ESP"].gameObject.GetComponent<Button>();
                            else if (this.menuButtons.ContainsKey("ASR"))
                                parentNavigation.selectOnUp = this.menuButtons["ASR"].gameObject.GetComponent<Button>();
                            else if (this.menuButtons.ContainsKey("ABS"))
                                parentNavigation.selectOnUp = this.menuButtons["ABS"].gameObject.GetComponent<Button>();
                            else if (this.menuButtons.ContainsKey("POSITION_CHARGE"))
                                parentNavigation.selectOnUp = this.menuButtons["POSITION_CHARGE"].gameObject.GetComponent<Button>();
                            else if (this.menuButtons.ContainsKey("TRANSMISSION_TYPE"))
                                parentNavigation.selectOnUp = this.menuButtons["TRANSMISSION_TYPE"].gameObject.GetComponent<Button>();
                            else
                                parentNavigation.selectOnUp = this.menuButtons["VEHICLE_TYPE"].gameObject.GetComponent<Button>();

                            this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation
                                = parentNavigation;
                        }
                        else
                        {
                            Navigation parentNavigation = new Navigation();
                            parentNavigation.mode = Navigation.Mode.Explicit;
                            parentNavigation.selectOnDown = this.menuButtons[param.key].KeyNavegation.selectOnDown;
                            parentNavigation.selectOnUp = this.menuButtons[param.key].KeyNavegation.selectOnUp;
                            this.menuButtons[param.key].gameObject.GetComponent<Button>().navigation
                                = parentNavigation;
                        }
                    }
                }
            }
            // `&` evaluates both operands; the vehicle parameter is force-published only when the
            // template has VEHICLE_TYPE and publish is true.
            if (ObjectUtil.IsNotNull(vehicleParam) & publish)
                ((HWID_ExerciseParameterHSelectionButton)this.menuButtons[vehicleParam.key]).ForceParamPublication(vehicleParam);
        }

        /// <summary>
        /// Empty body, so drag events reaching this component do nothing.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
        }
        /// <summary>
        /// Releases the two hub subscriptions taken in PostInject, so the hub stops calling the
        /// handlers of this component once it is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            this._eventHub.UnSubscribe(this.paramValueSubscription);
            this._eventHub.UnSubscribe(this.subsExerParamHSelectionButton);
        }
    }
}

/*
 * Shows a confirmation panel listing an exercise's parameters, split into a scenario/ambient grid
 * and a vehicle grid. Injection stores the configuration, localization and vehicle database
 * services and takes the parameter database from the configuration. InitializeComponent keeps the
 * typed descriptor. ShowComponent passes typed screen data to CreateParamsHUDElement, which adds
 * one info row per parameter, hides rows that the chosen scenario, weather, vehicle or product
 * settings do not support, and fills the rest with a localized title and value. Selection then
 * goes to the accept button, falling back to cancel or the component itself.
 */
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_ExerciseConfirm : AbstractHComponent
    {
        private IConfiguration configuration;
        private ILocalizationService localization;
        private IVehicleDatabaseService vehicleDb;
        protected HDES_ExerciseConfirm ScenaryAmbientDescriptor;
        private ParamDB _paramDB;

        private bool hasTraffic;
        
        [Inject]
        private void OnInject(IConfiguration configuration, ILocalizationService localization, IVehicleDatabaseService vehicleDatabase)
        {
            this.configuration = configuration;
            this.localization = localization;
            this.vehicleDb = vehicleDatabase;

            // The parameter database is read once here, and all later lookups in
            // CreateParamsHUDElement use this instance.
            _paramDB = this.configuration.OriginalSimParametersDB;
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent (screen, descriptor);
            ScenaryAmbientDescriptor = (HDES_ExerciseConfirm) descriptor;
        }

		public override void ShowComponent(object screenData)
		{
		    var data = screenData as HUDExerciseConfirmScreenData;
		    // screenData of any other type, or null, produces no rows, but the selection below
		    // still runs.
		    if (data != null)
		    {
                CreateParamsHUDElement(data);		        
		    }

		    EventSystem.current.SetSelectedGameObject(firtSelectedObject);
        }
		
		private void CreateParamsHUDElement(HUDExerciseConfirmScreenData paramsScreenData)
        {
            GameObject infoButtonPrefab = Resources.Load<GameObject>("XMLParamsInfoButton");
            // A null vehicle value becomes an empty menu key, and that key is then used for every
            // vehicle database lookup below.
            var vehicle = ObjectUtil.IsNotNull(paramsScreenData.Params["VEHICLE_TYPE"]) ? paramsScreenData.Params["VEHICLE_TYPE"] : string.Empty;
            bool showIntensity = true;
            // Both flags start true, so the traffic intensity and weather intensity rows show
            // unless a SCENARIO or WEATHER_TYPE entry turns them off.
            bool showTraffic = true; 
            foreach (KeyValuePair<string, string> entry in paramsScreenData.Params)
            {
                // Every key must exist in the parameter database; there is no null check on
                // param.
                var param = _paramDB.GetParamByID(entry.Key);
                // These three categories go to the scenario grid and any other category goes to
                // the vehicle grid. A row is added for every entry; unsupported ones are only
                // deactivated, not skipped.
                if (param.Category.Equals("PracticeCategory") || param.Category.Equals("AmbientPresetCategory") || param.Category.Equals("UserCategory"))
                {
                    // Create Ambient and Scenario Params
                    GameObject infoButton = HUDTools.AddChild(ScenaryAmbientDescriptor.gridScenaryParameters.gameObject, infoButtonPrefab);
                    HDES_InfoParam buttonComponent = infoButton.GetComponent<HDES_InfoParam>();
                    if (buttonComponent != null)
                    {
                        if (entry.Key.Equals("SCENARIO"))
                        {
                            var scenario = param.GetValue(entry.Value);
                            // The flags change as entries are enumerated, so they only affect
                            // TRAFFIC_INTENSITY or WEATHER_INTENSITY entries that come after
                            // SCENARIO or WEATHER_TYPE. For example, a scenario value whose
                            // HasTraffic is "0" hides a later TRAFFIC_INTENSITY row, while a value
                            // the param does not know (null) keeps it shown.
                            showTraffic = scenario == null || scenario.HasTraffic.Equals("1");
                        }
                        if (entry.Key.Equals("WEATHER_TYPE"))
                        {
                            var wheather = param.GetValue(entry.Value);
                            showIntensity = wheather == null || wheather.HasIntensity.Equals("1");
                        }
                            
                        // Se não tiver a opção de trafego a intensidade de trafego não aparece.
                        if (entry.Key.Equals("TRAFFIC_INTENSITY") && !showTraffic)
                        {
                            infoButton.SetActive(false);
                        }
                        // Se o clima não tiver intensidade a opção de intensidade tambem não aparece.
                        else if (entry.Key.Equals("WEATHER_INTENSITY") && !showIntensity)
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("SNOW_THICKNESS") && !vehicleDb.GetByMenuKey(vehicle).HasSnowThickness())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("WIND_DIRECTION") && !vehicleDb.GetByMenuKey(vehicle).HasWindDirection())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("WIND_INTENSITY") && !vehicleDb.GetByMenuKey(vehicle).HasWindIntensity())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("BREATHALYZER_LEVEL") && (!configuration.TryGetValue("Product_Has_BreathalyzerLevel", out bool hasBL) || !hasBL))
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("TIREDNESS_LEVEL") && (!configuration.TryGetValue("Product_Has_TirednessLevel", out bool hasTL) || !hasTL))
                        {
                            infoButton.SetActive(false);
                        }
                        else
                        {
                            // Rows that pass every check get the localized parameter title and the
                            // localized display text of the chosen value, or "-" when the param
                            // has no entry for that value.
                            buttonComponent.m_Title.text = localization.Get(param.Title);
                            if(param.GetValue(entry.Value) != null)
                                buttonComponent.SetParamValue(localization.Get(param.GetValue(entry.Value).ShowValueAs));
                            else
                                buttonComponent.SetParamValue("-");
                        }
                    }
                }
                else
                {
                    GameObject infoButton = HUDTools.AddChild(ScenaryAmbientDescriptor.gridVehicleParameters.gameObject, infoButtonPrefab);
                    HDES_InfoParam buttonComponent = infoButton.GetComponent<HDES_InfoParam>();
                    if (buttonComponent != null)
                    {
                        // This check runs on its own before the else-if chain, so when the vehicle
                        // disallows load types a CHARGE_TYPE row is deactivated here and again in
                        // the chain.
                        if (entry.Key.Equals("CHARGE_TYPE"))
                        {
                            if (!vehicleDb.GetByMenuKey(vehicle).AllowableLoadType())
                                infoButton.SetActive(false);
                        }

                        // Se não tiver transmissão ficar invisivel
                        if (entry.Key.Equals("TRANSMISSION_TYPE") && vehicleDb.GetByMenuKey(vehicle).TransmissionTypeList().Count <= 0)
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("POSITION_CHARGE") && !vehicleDb.GetByMenuKey(vehicle).LongitudinalLoadPosition())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("LAT_POSITION_CHARGE") && !vehicleDb.GetByMenuKey(vehicle).LateralLoadPosition())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("VERT_POSITION_CHARGE") && !vehicleDb.GetByMenuKey(vehicle).VerticalLoadPosition())
                        {
                            infoButton.SetActive(false);
                        }
                        else if ((entry.Key.Equals("CHARGE_TYPE") || entry.Key.Equals("WEIGHT_CHARGE")) && !vehicleDb.GetByMenuKey(vehicle).AllowableLoadType())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("BLIND_SPOT_SENSOR") && !vehicleDb.GetByMenuKey(vehicle).BlindSpotOnBoardOnBoard())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("CHARGE_VISCOSITY") && !vehicleDb.GetByMenuKey(vehicle).AllowableLoadViscosity())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("SPEED_LIMITER") && !vehicleDb.GetByMenuKey(vehicle).SpeedLimiterOnBoard())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("CRUISE_SPEED") && !vehicleDb.GetByMenuKey(vehicle).CruiseSpeedOnBoard())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("PARKING_SENSOR") && !vehicleDb.GetByMenuKey(vehicle).ParkingSensorOnBoard())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("CHAINS") && !vehicleDb.GetByMenuKey(vehicle).HasChainsAvailable())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("ABS") && !vehicleDb.GetByMenuKey(vehicle).ABS())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("ASR") && !vehicleDb.GetByMenuKey(vehicle).ASR())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("ESP") && !vehicleDb.GetByMenuKey(vehicle).ESP())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("INCLINOMETER") && !vehicleDb.GetByMenuKey(vehicle).Inclinometer())
                        {
                            infoButton.SetActive(false);
                        }
                        else if (entry.Key.Equals("BRAKE_ASSISTANT") && !vehicleDb.GetByMenuKey(vehicle).BrakeAssistantDevice())
                        {
                            infoButton.SetActive(false);
                        }
                        else
                        {
                            buttonComponent.m_Title.text = localization.Get(param.Title);
                            if (param.GetValue(entry.Value) != null)
                                buttonComponent.SetParamValue(localization.Get(param.GetValue(entry.Value).ShowValueAs));
                            else
                                buttonComponent.SetParamValue("-");
                        }
                    }
                }
            }
            // Layout is recomputed on both grids only after all rows exist and their visibility is
            // settled.
            ScenaryAmbientDescriptor.gridScenaryParameters.SetLayoutHorizontal();
            ScenaryAmbientDescriptor.gridScenaryParameters.SetLayoutVertical();
            
            ScenaryAmbientDescriptor.gridVehicleParameters.SetLayoutHorizontal();
            ScenaryAmbientDescriptor.gridVehicleParameters.SetLayoutVertical();
            
            // Resources.UnloadUnusedAssets releases loaded assets that nothing references any
            // more, and GC.Collect forces a full managed collection. Both run on every call that
            // builds rows.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        public GameObject firtSelectedObject
        {
            get
            {
                // Unity's overloaded null check treats a destroyed button as absent too, so the
                // fallback moves to cancel and then to this component's own object.
                if (ScenaryAmbientDescriptor.acceptButton != null)
                    return ScenaryAmbientDescriptor.acceptButton;

                return ScenaryAmbientDescriptor.cancelButton != null ? ScenaryAmbientDescriptor.cancelButton : gameObject;
            }
        }
    }
}

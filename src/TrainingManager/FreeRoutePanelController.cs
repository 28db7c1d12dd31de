/*
 * Drives the edit panel for one free route and its selected node: it shows the stored route and
 * node values in the panel's controls and sends each edit back to the free-route manager.
 * Initialize loads the route under edit, fills the entity lists, copies the stored values into the
 * controls and then enables or greys out each control. Start hooks the toggles and dropdowns that
 * change which fields apply, so those rules run again on every change. Speeds are shown in km/h
 * and stored in m/s. OnDestroy saves or drops the route's script and ends edit mode.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TellaDor.Configuration;
using RouteCreator;
using TellaDor.Utils;
using ExtensionMethods;
using MojoSharp.IO;
using System.IO;
using System.Globalization;
using Worker.Service;

namespace TrainingManager
{
	public class FreeRoutePanelController : PanelController, IInitializable
	{
		[Inject]
		TrainingManagerEditorFreeRouteManager _frManager;
		[Inject]
		TrainingManagerEditorGlobalService tmGlobalService;
		[Inject]
		IConfiguration configuration;
		[Inject]
		TMRuntimeMenu tmRuntimeMenu;
		[Inject]
		FreeRoutesInstaller.FreeRouteSettings _settings = null;
		[Inject]
		ILocalizationService localization;

		[SerializeField] protected MojoPanelController mojoPanelController;
		[SerializeField] private TextMeshProUGUI panelTitle;
		[SerializeField] private TMP_InputField routeNameInputField;
		[SerializeField] private TMP_Dropdown entitytypeDropdown;
		[SerializeField] private Image typeDropdownArrowImage;
		[SerializeField] private TMP_Dropdown entityDropdown;
		[SerializeField] private Image dropdownArrowImage;
		[SerializeField] private TextMeshProUGUI lightsTitleText;
		[SerializeField] private Toggle lightsToggle;
		[SerializeField] private Toggle backwardsLightsToggle;
		[SerializeField] private TMP_Dropdown blinkersDropdown;
		[SerializeField] private Image blinkersDropdownArroWImage;
		[SerializeField] private Toggle backwardsToggle;
		[SerializeField] private Toggle forceSpeedToggle;
		[SerializeField] private TMP_InputField forcedSpeedInputField;
		[SerializeField] private TMP_InputField initialSpeedInputField;
		[SerializeField] private TMP_InputField maxSpeedInputField;
		[SerializeField] private TMP_InputField accelerationInputField;
		[SerializeField] private TMP_InputField brakeIntensityInputField;
		[SerializeField] private Toggle loopToggle;
		[SerializeField] private Toggle chasedToggle;
		[SerializeField] private Toggle passiveToggle;
		[SerializeField] private TextMeshProUGUI nameDisplay;
		[SerializeField] private TextMeshProUGUI extraEntitiesTitleText;
		[SerializeField] private Toggle extraEntitiesRandomizeToggle;
		[SerializeField] private Toggle extraEntitiesToggle;
		[SerializeField] private TMP_InputField extraEntitySecondsInputField;
		[SerializeField] private TMP_InputField extraEntityRndSecPercentageInputField;
		[SerializeField] private TMP_Dropdown extraEntitiesRandomizationListDropdown;
		[SerializeField] private Image extraEntitiesRandomizationListArrowImage;

		/// <summary>
		/// Route that was in edit mode when the panel initialized; display, read-back and play/stop
		/// all go through it, while some setters look the route up again from the selected node.
		/// </summary>
		private RouteCreator.FreeRouteController _underEditionRoute;

		/// <summary>
		/// Last randomize value pushed to the manager; SetExtraEntitiesRandomize only forwards a
		/// toggle change when it differs from this.
		/// </summary>
		bool _extraEntitiesRandomizeTogglePreviousValue;
		bool _panelAdjusted = false;
		bool manyEntities;
		GameObject currentRepeatPanel;

		/// <summary>
		/// Keys for GetField; brakeLights has no case there, so it maps to null.
		/// </summary>
		enum ToggleFieldType
		{
			lightsToggle,
			backwardsLights,
			brakeLights,
			backwardsToggle,
			forceSpeedToggle,
			loopToggle,
			chasedToggle,
			extraEntitiesToggle,
			extraEntitiesRandomizeToggle,
			passiveToggle
		}

		/// <summary>
		/// Keys for GetField; entityNameInputFieldType has no case there, so it maps to null.
		/// </summary>
		enum InputFieldType
		{
			routeNameInputField,
			entityNameInputFieldType,
			forcedSpeedInputField,
			initialSpeedInputField,
			maxSpeedInputField,
			accelerationInputField,
			brakeIntensityInputField,
			extraEntitySecondsInputField,
			extraEntityRndSecPercentageInputField,

		}

		/// <summary>
		/// The script checks and file actions pass through to the Mojo panel; the last two are
		/// keyed by RouteIDName.
		/// </summary>
		public void Validate() => mojoPanelController.ValidateScriptsInTabs();

		public bool IsScriptsCodeOK() => mojoPanelController.IsScriptsCodeOk();

		public void OpenWithNotepad() => mojoPanelController.OpenWithNotepad(RouteIDName);

		public void Refresh() => mojoPanelController.Refresh(RouteIDName);

		/// <summary>
		/// Script file key for the selected route: the configured base name, an underscore and the
		/// route id, so base name "Route" with id 3 gives "Route_3".
		/// </summary>
		private string RouteIDName
		{
			get
			{
				return $"{_settings.routeDefaultSettings.baseName}_{_frManager.GetRouteIdFromSelectedNode()}";
			}
		}

		enum TextType
		{
			label,
			textBoxPlaceHolder,
			textBoxTextComponent
		}

		/// <summary>
		/// Called by the container once dependencies are set. The entity list is filled before
		/// UpdateDataDisplay picks an index from it.
		/// </summary>
		[Inject]
		public void Initialize()
		{
			_underEditionRoute = _frManager.GetUnderEditModeRoute();
			UpdateEntityDropdownOptions(_underEditionRoute.character.type);

			// Reads the base product and country, loads that product's parameters and tests
			// Product_Root against "LOGSIM" ignoring case.
			configuration.TryGetValue("Configuration_TMBaseProduct", out string tmbaseproduct);
			configuration.TryGetValue("Configuration_Country", out string country);
			var productConfig = ProductModelFromFile.Load(tmbaseproduct, country).ProductConfigParameters;
			productConfig.TryGetValue("Product_Root", out Param product);
			bool isLogSim = product.value.Equals("LOGSIM", StringComparison.InvariantCultureIgnoreCase);
			if (isLogSim)
			{
				// Single throws unless exactly one option has this text, so both "Ball" and
				// "Animal" must be in the type dropdown for a LOGSIM product.
				entitytypeDropdown.options.Remove(entitytypeDropdown.options.Single(item => item.text == "Ball"));
				entitytypeDropdown.options.Remove(entitytypeDropdown.options.Single(item => item.text == "Animal"));
			}
			// Setting the baseline before the display loads the stored randomize value means
			// SetExtraEntitiesRandomize sees no change from that load.
			_extraEntitiesRandomizeTogglePreviousValue = _underEditionRoute.routeData.extraEntityRandomize;
			UpdateDataDisplay();
			SetUIAccordingToFreeRouteLogic();

			_tmSceneService.ItemOptionsPanel = this;
		}

		private void Start()
		{
			// Each listener re-runs the enable rules, because forced speed, entity type, extra
			// entities, randomize and passive decide which other fields apply.
			forceSpeedToggle.onValueChanged.AddListener((value) => SetUIAccordingToFreeRouteLogic());
			entitytypeDropdown.onValueChanged.AddListener((value) => SetUIAccordingToFreeRouteLogic());
			extraEntitiesRandomizationListDropdown.onValueChanged.AddListener((value) => _frManager.GetSelectedRoute().SetExtraEntitiesForTMModePlayRoute());
			extraEntitiesToggle.onValueChanged.AddListener((value) => SetUIAccordingToFreeRouteLogic());
			extraEntitiesRandomizeToggle.onValueChanged.AddListener((value) => SetUIAccordingToFreeRouteLogic());
			// When passive is switched on, the previous node's data is copied first, so the rules
			// then run on the refreshed values.
			passiveToggle.onValueChanged.AddListener((value) =>
			{
				if (passiveToggle.isOn)
					SetSelectedDataAsPreviousNode();
				SetUIAccordingToFreeRouteLogic();
			});
			FillProgrammingPanel();

			SetKeyboardMapEnabled(false);
		}

		/// <summary>
		/// Loads the first programming tab for routes that have a script entry. The text cached in
		/// the manager is the default. The script file on disk replaces it only when the file
		/// exists, a hash is recorded for the route and the file's hash differs; that new hash is
		/// then stored. With no recorded hash, the cached text is used even when the file exists.
		/// </summary>
		private void FillProgrammingPanel()
		{
			if (_frManager._routeIdsWithMojoScripts.ContainsKey(_frManager.GetRouteIdFromSelectedNode()))
			{
				var dictRouteIdFile = _frManager._routeIdsWithMojoScripts;
				var routeId = _frManager.GetRouteIdFromSelectedNode();
				var t = dictRouteIdFile[routeId];
				// Only the route's first script is read, so a route with a script entry must list
				// at least one script.
				var file = _frManager.GetSelectedRoute().routeData.Scripts.ElementAt(0);
				var pathToTMExercise = Path.GetFileName(tmGlobalService.ExercisePath);
				var path = FileIO.PathTo(pathToTMExercise, file.FileName);
				if (File.Exists(path))
				{
					var _hash = ScriptHashChecker.StringHashCode(path);
					if (_frManager.ScriptLastHashes.ContainsKey(routeId) && _frManager.ScriptLastHashes[routeId] != _hash )
					{
						_frManager.ScriptLastHashes[routeId] = _hash;
						mojoPanelController.getTabs.ElementAt(0).Value.text = FileIO.ReadScript(path);
						return;
					}
				}
				mojoPanelController.getTabs.ElementAt(0).Value.text = t;
			}
		}

		#region SetData

		public void SetRouteName()
		{
			if (!string.IsNullOrEmpty(routeNameInputField.text))
				SetRouteName(routeNameInputField.text);
		}

		private void SetRouteName(string name)
		{
			_frManager.SetRouteName(_frManager.GetFrcFromSelectedNodeTransform(), name);
			// The name label is read back from route data, so it shows the name the manager kept.
			nameDisplay.text = _underEditionRoute.routeData.name;
		}

		/// <summary>
		/// Swaps the route's character only when the chosen option maps to a prefab whose name
		/// differs from the current character object's name, so choosing the current entity again
		/// does nothing.
		/// </summary>
		public void SetEntityFromDropDownSelection()
		{
			var selectedEntityValue = entityDropdown.options[entityDropdown.value].text;
			var differentEntity = PrefabNameFromId(selectedEntityValue) != _frManager.GetSelectedRoute().character.gameObject.name;
			if (!string.IsNullOrEmpty(selectedEntityValue) & differentEntity)
			{
				// For vehicles, the running character's coroutines are stopped before the entity
				// is replaced.
				if (_frManager.GetSelectedRoute().character.isVehicle)
					_frManager.GetSelectedRoute().character.StopAllCoroutines();

				SetEntityName(PrefabNameFromId(selectedEntityValue));
				// With extra entities on, they are rebuilt so they match the new entity.
				if (extraEntitiesToggle.isOn)
					_frManager.GetSelectedRoute().SetExtraEntitiesForTMModePlayRoute();
			}
		}

		private void SetEntityName(string entityName)
		{
			_frManager.SetEntity(_frManager.GetFrcFromSelectedNodeTransform(), entityName);
		}

		/// <summary>
		/// The light, blinker, backwards and forced-speed setters find the route from the selected
		/// node's route id and write that node's value.
		/// </summary>
		public void SetLights()
		{
			SetLights(lightsToggle.isOn);
		}
		private void SetLights(bool value)
		{
			_frManager.SetLights(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()), value);
		}

		public void SetBackwardsLights()
		{
			SetBackwardsLights(backwardsLightsToggle.isOn);
		}

		private void SetBackwardsLights(bool value)
		{
			_frManager.SetBackwardsLights(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()), value);
		}

		public void SetBlinkerLights()
		{
			SetBlinkerLights(blinkersDropdown.value);
		}
		private void SetBlinkerLights(int value)
		{
			_frManager.SetBlinkerLights(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()), value);
		}

		public void SetBackwards()
		{
			SetBackwards(backwardsToggle.isOn);
		}

		private void SetBackwards(bool value)
		{
			_frManager.SetBackwards(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()), value);
		}

		public void SetForceSpeedBool()
		{
			SetForceSpeedBool(forceSpeedToggle.isOn);
		}

		private void SetForceSpeedBool(bool value)
		{
			_frManager.SetForceSpeedBool(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()), value);
		}

		public void SetForcedSpeed()
		{
			if (!string.IsNullOrEmpty(forcedSpeedInputField.text))
			{
				// The comma is swapped for a dot before float.Parse, which uses the invariant
				// culture. Under any culture, "12.5" and "12,5" are read as
				// 12.5. Text that still does not parse throws.
				var stringToConvert = forcedSpeedInputField.text.Replace(',', '.');
				SetForcedSpeed(float.Parse(stringToConvert, CultureInfo.InvariantCulture));
			}
		}

		private void SetForcedSpeed(float kmhspeed)
		{
			// Converts km/h to m/s by multiplying by 1/3.6: 36 km/h is stored as 10.
			// UpdateDataDisplay multiplies by 3.6 to show km/h again.
			kmhspeed *= 0.2777778f;
			_frManager.SetForcedSpeed(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()), kmhspeed);
		}

		public void SetInitialSpeed()
		{
			if (!string.IsNullOrEmpty(initialSpeedInputField.text))
			{
				// The same comma-for-dot parse as the forced speed; text that still does not parse
				// throws.
				var stringToConvert = initialSpeedInputField.text.Replace(',', '.');
				SetInitialSpeed(float.Parse(stringToConvert, CultureInfo.InvariantCulture));
			}
		}

		private void SetInitialSpeed(float initialKmhSpeed)
		{
			// Initial speed is a single route-wide value in m/s, not a node value.
			initialKmhSpeed *= 0.2777778f;
			_frManager.SetInitialSpeed(_frManager.GetUnderEditModeRoute(), initialKmhSpeed);
		}

		public void SetMaxSpeed()
		{
			if (!string.IsNullOrEmpty(maxSpeedInputField.text))
			{
				var stringToConvert = maxSpeedInputField.text.Replace(',', '.');
				SetMaxSpeed(float.Parse(stringToConvert, CultureInfo.InvariantCulture));
			}
		}

		private void SetMaxSpeed(float maxKmhSpeed)
		{
			maxKmhSpeed = maxKmhSpeed * 0.2777778f;
			_frManager.SetMaxSpeed(_frManager.GetUnderEditModeRoute(), maxKmhSpeed);
		}

		public void SetAcceleration()
		{
			if (!string.IsNullOrEmpty(accelerationInputField.text))
			{
				var stringToConvert = accelerationInputField.text.Replace(',', '.');
				// Acceleration is stored as typed, with no unit conversion.
				SetAcceleration(float.Parse(stringToConvert, CultureInfo.InvariantCulture));
			}
		}

		private void SetAcceleration(float acceleration)
		{
			_frManager.SetAcceleration(_frManager.GetUnderEditModeRoute(), acceleration);
		}

		public void SetBrakeIntensity()
		{
			if (!string.IsNullOrEmpty(brakeIntensityInputField.text))
			{
				// Parses with the same comma handling, then clamps to 0–10: "12,5" becomes 10 and
				// "-3" becomes 0.
				var intensity = float.Parse(brakeIntensityInputField.text.Replace(",", "."), CultureInfo.InvariantCulture);
				var validatedIntensity = intensity < 0 ? 0 : intensity > 10 ? 10 : intensity;
				SetBrakeIntensity(validatedIntensity);
			}
		}

		private void SetBrakeIntensity(float brakeIntensity)
		{
			_frManager.SetBrakeIntensity(_frManager.GetUnderEditModeRoute(), brakeIntensity);
			// Writes the node's stored intensity back into the field, so the field shows the value
			// the manager kept.
			brakeIntensityInputField.text = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].BrakeIntensity.ToString();
		}

		public void SetLoop()
		{
			SetLoop(loopToggle.isOn);
		}

		public void SetChased()
		{
			SetChased(chasedToggle.isOn);
		}

		private void SetLoop(bool value)
		{
			_frManager.SetLoop(_frManager.GetUnderEditModeRoute(), value);
		}

		private void SetChased(bool value)
		{
			_frManager.SetChased(_frManager.GetUnderEditModeRoute(), value);

		}

		public void SetExtraEntitiesRandomize()
		{
			// Forwards only a real change from the last pushed value, so a repeated event with the
			// same state does nothing.
			if (!(_extraEntitiesRandomizeTogglePreviousValue == extraEntitiesRandomizeToggle.isOn))
			{
				_extraEntitiesRandomizeTogglePreviousValue = extraEntitiesRandomizeToggle.isOn;
				SetExtraEntitiesRandomize(extraEntitiesRandomizeToggle.isOn);
			}
		}

		private void SetExtraEntitiesRandomize(bool value)
		{
			_frManager.SetExtraEntitiesRandomize(_frManager.GetUnderEditModeRoute(), value);
		}

		public void SetExtraEntity()
		{
			SetExtraEntity(extraEntitiesToggle.isOn);
		}

		private void SetExtraEntity(bool value)
		{
			// Turning extra entities on also turns loop on, in the route and in the toggle; the
			// enable rules then lock the loop toggle while extra entities stay on. Turning it off
			// leaves loop as it is.
			if (value) { 
				SetLoop(value); loopToggle.isOn = value;
			}
			_frManager.SetExtraEntity(_frManager.GetUnderEditModeRoute(), value);
		}

		public void SetExtraEntitySeconds()
		{
			if (!string.IsNullOrEmpty(extraEntitySecondsInputField.text))
			{
				var seconds = float.Parse(extraEntitySecondsInputField.text.Replace(",", "."), CultureInfo.InvariantCulture);
				// Negative seconds become 0; there is no upper limit here.
				var validatedSeconds = seconds < 0 ? 0 : seconds;
				SetExtraEntitySeconds(validatedSeconds);
			}
		}

		private void SetExtraEntitySeconds(float entitySeconds)
		{
			_frManager.SetExtraEntitySeconds(_frManager.GetUnderEditModeRoute(), entitySeconds);
			// The field is rewritten from route data, so it shows what the manager stored.
			extraEntitySecondsInputField.text = _underEditionRoute.routeData.extraEntitySeconds.ToString();
		}

		public void SetExtraEntitiesSecRandomize()
		{
			// int.Parse has no empty check and no comma swap here; empty or decimal text throws.
			var value = int.Parse(extraEntityRndSecPercentageInputField.text);
			SetExtraEntitiesSecRandomizePercentage(value);
		}

		private void SetExtraEntitiesSecRandomizePercentage(int value)
		{
			_frManager.SetExtraEntitiesSecRandomizePercentage(_frManager.GetUnderEditModeRoute(), value);
			extraEntityRndSecPercentageInputField.text = _underEditionRoute.routeData.extraEntitySecRandomizePercentage.ToString();
		}

		public void SetExtraEntitiesRandomizationListOption()
		{
			var value = extraEntitiesRandomizationListDropdown.value;
			SetExtraEntitiesRandomizationListOption(value);
		}

		private void SetExtraEntitiesRandomizationListOption(int value)
		{
			_frManager.SetExtraEntitiesRandomizationListOption(_frManager.GetUnderEditModeRoute(), value);
		}

		public void SetPassive()
		{
			SetPassive(passiveToggle.isOn);
		}

		private void SetPassive(bool value)
		{

			_frManager.SetPassive(_frManager.GetUnderEditModeRoute(), value);
		}


		#endregion

		#region actions

		/// <summary>
		/// Refuses to delete when the route has exactly two nodes and shows a localized popup.
		/// Otherwise the node is removed from the route and its object is destroyed.
		/// </summary>
		public void DeleteNode()
		{
			var frc = _frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode());
			if (frc.routeData.nodes.NodeCount == 2) {
				var hud_not_available_title = localization.Get("hud_not_available_title");
				var loc = localization.Get("locution_1931");
				_frManager.ShowPopUp(hud_not_available_title, loc);
			}
			else
			{
				_frManager.AllSelectedRouteNodesPartOfRenderPath();
				frc.DeleteNode(_frManager._selectedNode);
				Destroy(_frManager._selectedNode.gameObject);
				// Deleting node 0 or 1 moves the character back to the route's start position and
				// rotation.
				if(_frManager._selectedNode.Id == 0 || _frManager._selectedNode.Id == 1) {
					_frManager.GetSelectedRoute().SetCharacterInitPosAndRot();
				}
				// The selection is cleared, so later calls that use the selected node need a new
				// selection.
				_frManager._selectedNode = null;
			}
		}

		public void DeleteRoute()
		{
			_frManager.DeleteFreeRoute(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()));
		}
		#endregion

		#region aux methods

		/// <summary>
		/// Step buttons. Those for brake intensity and seconds call the float helpers; those for
		/// the percentage call the int helpers. Brake steps by 1 within 0–10, seconds by 1 with
		/// floor 1 and no cap (max 0), and the percentage by 10 within 0–100.
		/// </summary>
		public void AddUnitToBrakeIntensity()
		{
			AddToInputField(brakeIntensityInputField, SetBrakeIntensity, 1f, 10);
		}
		public void SubstractUnitToBrakeIntensity()
		{
			SubstractToInputField(brakeIntensityInputField, SetBrakeIntensity, 1, 0);
		}

		public void AddUnitToEntitySeconds()
		{
			AddToInputField(extraEntitySecondsInputField, SetExtraEntitySeconds, 1f, 0);
		}
		public void SubstractUnitToEntitySeconds()
		{
			SubstractToInputField(extraEntitySecondsInputField, SetExtraEntitySeconds, 1, 1);
		}
		public void AddTenToRandoPercentage()
		{
			AddToInputField(extraEntityRndSecPercentageInputField, SetExtraEntitiesSecRandomizePercentage, 10, 100);
		}
		public void SubstractTenToRandomPercentage()
		{
			SubstractToInputField(extraEntityRndSecPercentageInputField, SetExtraEntitiesSecRandomizePercentage, 10);
		}

		/// <summary>
		/// Adds the quantity to the field's number and rounds half away from zero. A max of 0 means
		/// no cap. Example with brake intensity: "9.6" gives 10.6, which rounds to 11 and is capped
		/// at 10. An empty field sends the quantity itself. double.Parse here uses the current
		/// culture, with no comma swap.
		/// </summary>
		private void AddToInputField(TMP_InputField inputField, Action<float> action, float quantity = 1, int max = 0)
		{
			if (!string.IsNullOrEmpty(inputField.text))
			{
				var value = Math.Round(double.Parse(inputField.text) + quantity, 0, MidpointRounding.AwayFromZero);
				if (max != 0)
					value = value > max ? max : value;
				action((float)value);
			}
			else
			{
				action((float)quantity);
			}
		}
		/// <summary>
		/// Subtracts, rounds half away from zero and raises the result to at least min. For seconds
		/// with min 1, "1" gives 0, which becomes 1. An empty field sends 0 whatever min is.
		/// </summary>
		private void SubstractToInputField(TMP_InputField inputField, Action<float> action, float quantity = 1, int min = 0)
		{
			if (!string.IsNullOrEmpty(inputField.text))
			{
				var value = Math.Round(double.Parse(inputField.text) - quantity, 0, MidpointRounding.AwayFromZero);
				value = value < min ? min : value;
				action((float)value);
			}
			else
			{
				action((float)0.0);
			}
		}

		/// <summary>
		/// Integer form used by the percentage buttons: "95" plus 10 gives 105, capped at 100. The
		/// rounded double is converted to int before the cap.
		/// </summary>
		private void AddToInputField(TMP_InputField inputField, Action<int> action, int quantity = 1, int max = 0)
		{
			if (!string.IsNullOrEmpty(inputField.text))
			{
				int value = (int)Convert.ChangeType(Math.Round(double.Parse(inputField.text) + quantity, 0, MidpointRounding.AwayFromZero), typeof(int));
				if (max != 0)
					value = value > max ? max : value;
				action(value);
			}
			else
			{
				action(quantity);
			}
		}
		/// <summary>
		/// Integer form with a fixed floor of 0: "5" minus 10 gives -5, which becomes 0. An empty
		/// field sends 0.
		/// </summary>
		private void SubstractToInputField(TMP_InputField inputField, Action<int> action, int quantity = 1)
		{
			if (!string.IsNullOrEmpty(inputField.text))
			{
				int value = (int)Convert.ChangeType(Math.Round(double.Parse(inputField.text) - quantity, 0, MidpointRounding.AwayFromZero), typeof(int));
				value = value < 0 ? 0 : value;
				action(value);
			}
			else
			{
				action(0);
			}
		}

		/// <summary>
		/// Maps a key to its toggle; keys with no case return null, so callers must pass a mapped
		/// key.
		/// </summary>
		Toggle GetField(ToggleFieldType type)
		{
			switch (type)
			{
				case ToggleFieldType.lightsToggle:
					return lightsToggle;
				case ToggleFieldType.backwardsLights:
					return backwardsLightsToggle;
				case ToggleFieldType.backwardsToggle:
					return backwardsToggle;
				case ToggleFieldType.forceSpeedToggle:
					return forceSpeedToggle;
				case ToggleFieldType.loopToggle:
					return loopToggle;
				case ToggleFieldType.chasedToggle:
					return chasedToggle;
				case ToggleFieldType.extraEntitiesRandomizeToggle:
					return extraEntitiesRandomizeToggle;
				case ToggleFieldType.extraEntitiesToggle:
					return extraEntitiesToggle;
				case ToggleFieldType.passiveToggle:
					return passiveToggle;

				default:
					return null;
			}
		}

		TMP_InputField GetField(InputFieldType type)
		{
			switch (type)
			{
				case InputFieldType.routeNameInputField:
					return routeNameInputField;
				case InputFieldType.forcedSpeedInputField:
					return forcedSpeedInputField;
				case InputFieldType.initialSpeedInputField:
					return initialSpeedInputField;
				case InputFieldType.maxSpeedInputField:
					return maxSpeedInputField;
				case InputFieldType.accelerationInputField:
					return accelerationInputField;
				case InputFieldType.brakeIntensityInputField:
					return brakeIntensityInputField;
				case InputFieldType.extraEntitySecondsInputField:
					return extraEntitySecondsInputField;
				case InputFieldType.extraEntityRndSecPercentageInputField:
					return extraEntityRndSecPercentageInputField;

				default:
					return null;
			}
		}

		/// <summary>
		/// Enables or disables a dropdown and tints every TextMeshPro text under its parent, plus
		/// its arrow image, to match.
		/// </summary>
		private void SetDropdownField(TMP_Dropdown dropdown, bool setAs, Image arrowImage)
		{
			dropdown.interactable = setAs;
			var tmpTexts = dropdown.gameObject.transform.parent.GetComponentsInChildren<TextMeshProUGUI>();
			for (int i = 0; i < tmpTexts.Length; i++)
			{
				tmpTexts[i].color = GetColor(TextType.label, setAs);
			}
			arrowImage.color = GetColor(TextType.label, setAs);
		}

		/// <summary>
		/// Enables or disables an input field and tints the texts under its parent and its
		/// placeholder to match. When the parent holds any Button, it must hold at least two, and
		/// the first two are tinted too.
		/// </summary>
		private void SetField(InputFieldType type, bool setAs)
		{
			GetField(type).interactable = setAs;
			var tmpTexts = GetField(type).gameObject.transform.parent.GetComponentsInChildren<TextMeshProUGUI>();
			for (int i = 0; i < tmpTexts.Length; i++)
			{
				tmpTexts[i].color = GetColor(TextType.label, setAs);
			}
			GetField(type).placeholder.color = GetColor(TextType.textBoxPlaceHolder, setAs);
			var button = GetField(type).gameObject.transform.parent.GetComponentsInChildren<Button>();
			if (button.Length != 0)
			{
				button[0].targetGraphic.color = GetColor(TextType.label, setAs);
				button[1].targetGraphic.color = GetColor(TextType.label, setAs);
			}
		}
		/// <summary>
		/// Same as the input-field version for a toggle; only the first TextMeshPro text under the
		/// parent is tinted, along with the checkmark graphic.
		/// </summary>
		private void SetField(ToggleFieldType type, bool setAs)
		{
			GetField(type).interactable = setAs;
			GetField(type).graphic.color = GetColor(TextType.label, setAs);
			var tmpTextGraphic = GetField(type).gameObject.transform.parent.GetComponentInChildren<TextMeshProUGUI>();
			tmpTextGraphic.color = GetColor(TextType.label, setAs);
			var button = GetField(type).gameObject.transform.parent.GetComponentsInChildren<Button>();
			if (button.Length != 0)
			{
				button[0].targetGraphic.color = GetColor(TextType.label, setAs);
				button[1].targetGraphic.color = GetColor(TextType.label, setAs);
			}

		}

		/// <summary>
		/// Enabled labels and text are opaque white and enabled placeholders are grey
		/// (101,101,101,230). Every disabled element is dark grey (64,64,64,230), whatever its
		/// kind.
		/// </summary>
		private Color32 GetColor(TextType type, bool status)
		{
			Color32 color;
			if (status)
			{
				if (type == TextType.textBoxTextComponent || type == TextType.label)
					color = new Color32(255, 255, 255, 255);
				else
					color = new Color32(101, 101, 101, 230);
			}
			else
			{
				color = new Color32(64, 64, 64, 230);
			}

			return color;
		}

		/// <summary>
		/// Works out which controls apply. Route-level fields (name, type, entity, loop, initial
		/// speed, extra entities) are locked on inner nodes. Light and backwards controls need a
		/// vehicle on a non-passive node. On a non-passive node, forced speed enables the forced
		/// value and locks max speed, acceleration and brake intensity. Passive can't be set on the
		/// first node.
		/// </summary>
		private void SetUIAccordingToFreeRouteLogic()
		{
			var innerNode = _frManager.IsSelectedNodeInner();
			var completeVehicle = _underEditionRoute.character.isVehicle;
			// Counts configured entities of the character's type; with only one there is nothing
			// to choose, so the entity dropdown and the randomize toggle stay locked.
			var optionCount = _settings.characterOptions.Where(option => option.Value.Item2 == _underEditionRoute.character.type).Count();
			var manyEntities = optionCount > 1;

			SetField(InputFieldType.routeNameInputField, !innerNode);
			SetDropdownField(entitytypeDropdown, !innerNode, typeDropdownArrowImage);
			SetDropdownField(entityDropdown, !innerNode & manyEntities, dropdownArrowImage);
			// Loop is locked while extra entities are on, because SetExtraEntity forces loop on.
			SetField(ToggleFieldType.loopToggle, !innerNode && !extraEntitiesToggle.isOn);
			var pasiveAndCompleteVehicle = !passiveToggle.isOn & completeVehicle;
			SetField(ToggleFieldType.lightsToggle, pasiveAndCompleteVehicle);
			SetField(ToggleFieldType.backwardsToggle, pasiveAndCompleteVehicle);
			lightsTitleText.color = GetColor(TextType.label, pasiveAndCompleteVehicle);
			SetField(ToggleFieldType.backwardsLights, pasiveAndCompleteVehicle);
			SetDropdownField(blinkersDropdown, pasiveAndCompleteVehicle, blinkersDropdownArroWImage);
			SetField(InputFieldType.initialSpeedInputField, !innerNode);
			var pasive = !passiveToggle.isOn;
			SetField(ToggleFieldType.forceSpeedToggle, pasive);
			SetField(InputFieldType.forcedSpeedInputField, pasive && forceSpeedToggle.isOn);
			SetField(InputFieldType.maxSpeedInputField, pasive && !forceSpeedToggle.isOn);
			SetField(InputFieldType.accelerationInputField, pasive && !forceSpeedToggle.isOn);
			SetField(InputFieldType.brakeIntensityInputField, pasive && !forceSpeedToggle.isOn);
			SetField(ToggleFieldType.chasedToggle, !passiveToggle.isOn);
			SetField(ToggleFieldType.extraEntitiesToggle, !innerNode);
			extraEntitiesTitleText.color = GetColor(TextType.label, !innerNode && extraEntitiesToggle.isOn);
			SetField(ToggleFieldType.extraEntitiesRandomizeToggle, !innerNode & manyEntities && extraEntitiesToggle.isOn);
			SetField(InputFieldType.extraEntitySecondsInputField, !innerNode && extraEntitiesToggle.isOn);
			SetField(InputFieldType.extraEntityRndSecPercentageInputField, !innerNode && extraEntitiesToggle.isOn);
			// The randomization list also needs a vehicle, several entities and both extra-entity
			// toggles on.
			var randomizeExtraEntities = !innerNode & manyEntities & completeVehicle
				&& extraEntitiesToggle.isOn && extraEntitiesRandomizeToggle.isOn;
			SetDropdownField(extraEntitiesRandomizationListDropdown,
								randomizeExtraEntities,
								extraEntitiesRandomizationListArrowImage);
			SetField(ToggleFieldType.passiveToggle, !_frManager.IsSelectedNodeTheFirst());
		}

		/// <summary>
		/// Copies the stored route and node values into the controls; node values come from the
		/// selected node's id. Speeds are multiplied by 3.6 to show km/h, so 10 m/s shows as 36.
		/// </summary>
		private void UpdateDataDisplay()
		{
			var editNode = localization.Get("locution_1925");
			var editRoute = localization.Get("locution_1917");
			panelTitle.text = _frManager.IsSelectedNodeInner() ? editNode : editRoute;
			routeNameInputField.text = _underEditionRoute.routeData.name;
			var type = (int)_frManager.GetSelectedRoute().character.type;
			// An asset type value of 4 is shown at type-dropdown index 1; every other value is
			// used as the index itself.
			type = type == 4 ? 1 : type;
			entitytypeDropdown.value = type;
			// The entity list must already hold the options for this type, or the index lookup
			// fails.
			entityDropdown.value = IndexFromPrefabName();
			lightsToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].Lights;
			backwardsLightsToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].BacwardsLights;
			blinkersDropdown.value = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].BlinkerLights;
			backwardsToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].Backwards;
			forceSpeedToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].ForceVehicleSpeed;
			forcedSpeedInputField.text = (_underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].forcedSpeed * 3.6f).ToString();
			initialSpeedInputField.text = (_underEditionRoute.routeData.initialSpeed * 3.6f).ToString();
			maxSpeedInputField.text = (_underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].MaxSpeed * 3.6f).ToString();
			accelerationInputField.text = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].AccelerationInms2.ToString();
			brakeIntensityInputField.text = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].BrakeIntensity.ToString();
			loopToggle.isOn = _underEditionRoute.routeData.loop;
			chasedToggle.isOn = _underEditionRoute.routeData.chased;
			extraEntitiesRandomizeToggle.isOn = _underEditionRoute.routeData.extraEntityRandomize;
			extraEntityRndSecPercentageInputField.text = _underEditionRoute.routeData.extraEntitySecRandomizePercentage.ToString();
			extraEntitiesToggle.isOn = _underEditionRoute.routeData.extraEntities;
			extraEntitySecondsInputField.text = _underEditionRoute.routeData.extraEntitySeconds.ToString();
			extraEntitiesRandomizationListDropdown.value = (int)_underEditionRoute.routeData.extraEntitiesRandomizeList;
			passiveToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].IsPasiveNode;
			nameDisplay.text = _underEditionRoute.routeData.name;
		}
		#endregion

		#region UI UPDATERS

		/// <summary>
		/// Updates de entity dropdown list with options for the selected type and set as seleted the entity in course
		/// </summary>
		public void UpdateEntityDropdownAccordingToSelectedType()
		{
			// The type dropdown index is cast straight to AssetType, so the order of its options
			// must follow the enum.
			UpdateEntityDropdownOptions((AssetType)entitytypeDropdown.value);
			entityDropdown.value = IndexFromPrefabName();
			SetEntityFromDropDownSelection();
		}

		/// <summary>
		/// Rebuilds the entity options from the configured characters of the given type, keeping
		/// their order. For vehicles, the logsimVehicle entries are added after the vehicle ones,
		/// so both kinds appear as one list.
		/// </summary>
		private void UpdateEntityDropdownOptions(AssetType type)
		{
			entityDropdown.options.Clear();
			var list = _settings.characterOptions
						.Where(option => option.Value.Item2 == type)
						.Select(option => option.Key).ToList();
			list.ForEach(option => entityDropdown.options.Add(new TMP_Dropdown.OptionData() { text = option }));
			//logsim and logsimvehicles are going to be the same selecting complete vehicle, it cannot be selected in the panel
			if (type == AssetType.vehicle)
			{
				list = _settings.characterOptions
						.Where(option => option.Value.Item2 == AssetType.logsimVehicle)
						.Select(option => option.Key).ToList();
				list.ForEach(option => entityDropdown.options.Add(new TMP_Dropdown.OptionData() { text = option }));
			}
		}

		/// <summary>
		/// The indexer throws when the id is not a configured key; an empty prefab name is only
		/// logged and then returned.
		/// </summary>
		private string PrefabNameFromId(string id)
		{
			var prefabName = _settings.characterOptions[id].Item1;
			if (string.IsNullOrEmpty(prefabName))
				Debug.LogError("No prefab name was ound for the id: " + id);
			return prefabName;
		}

		/// <summary>
		/// Finds the dropdown index of the current character. First throws when no prefab name
		/// matches, so the lookup retries with "_TM" added to the name. If that also fails, the key
		/// is null and an error is logged. FindIndex returns -1 when no option has that id.
		/// </summary>
		private int IndexFromPrefabName()
		{
			string id;
			try
			{
				id = _settings.characterOptions.First(opt => opt.Value.Item1 == _frManager.GetSelectedRoute().character.gameObject.name).Key;
			}
			catch (Exception)
			{
				id = _settings.characterOptions.FirstOrDefault(opt => opt.Value.Item1 == _frManager.GetSelectedRoute().character.gameObject.name + "_TM").Key;
			}
			if (string.IsNullOrEmpty(id))
				Debug.LogError("id not found for prefab name: " + _frManager.GetSelectedRoute().character.gameObject.name);
			var index = entityDropdown.options.FindIndex(option => option.text == id);
			if (ObjectUtil.IsNull(index))
				Debug.LogError("index not found for option id: " + id);
			return index;
		}
		#endregion

		private void SetSelectedDataAsPreviousNode()
		{
			// On the first node there is no previous node, so nothing is copied or redisplayed.
			if (!_frManager.IsSelectedNodeTheFirst())
			{
				_frManager.SetSelectedDataAsPreviousNode();
				UpdateDataDisplay();
			}
		}

		public virtual void ShowMoveGizmo()
		{
			// The node stops taking UI clicks while the move gizmo is shown on it.
			_frManager._selectedNode.SetNodeUIClickable(false);
			_tmSceneService.ShowMoveGizmo(_frManager._selectedNode.gameObject);
		}

		/// <summary>
		/// On close, a non-empty first tab is saved as the route's script. An empty tab on a route
		/// that had a script queues that script file for removal and drops its cached text and
		/// hash. The route then leaves edit mode, input maps are switched back on and the menu is
		/// told the item panel is closed.
		/// </summary>
		void OnDestroy()
		{
			if (ObjectUtil.IsNotNull(_frManager.GetUnderEditModeRoute()))
			{
				var routeHasScript = _frManager._routeIdsWithMojoScripts.ContainsKey(_underEditionRoute.routeData.id);
				var programmingTabEmpty = string.IsNullOrEmpty(mojoPanelController.getTabs.ElementAt(0).Value.text);
				if (!programmingTabEmpty)
				{
					_frManager.UpdateMojoScriptsInManager(_frManager.GetUnderEditModeRoute(), mojoPanelController.getTabs.ElementAt(0).Value.text);
				}
				else
				{
					if (routeHasScript)
					{
						var script = _underEditionRoute.routeData.Scripts.ElementAt(0).FileName;
						tmGlobalService.AddScriptToRemove(script);
						_frManager._routeIdsWithMojoScripts.Remove(_underEditionRoute.routeData.id);
						_frManager.ScriptLastHashes.Remove(_underEditionRoute.routeData.id);
					}
				}
				_frManager.GetUnderEditModeRoute().EditionStatus = false;
			}
			SetInputMapsEnabled(true);
			tmRuntimeMenu.ItemPanelOpen = false;
		}

		/// <summary>
		/// Keeps the panel on screen. If its right edge would pass the screen width, its local x
		/// becomes minus its width; for example, x 1800 with width 300 on a 1920 screen gives local
		/// x -300. If its bottom would drop below 0, local y becomes the height minus the y
		/// position.
		/// </summary>
		public void AdjustEditItemPanelToScreen()
		{
			var tmp = panel.transform.localPosition;
			var position = panel.transform.position;
			var rectParent = (base.transform as RectTransform).rect;
			var rectChild = (panel.transform as RectTransform).rect;
			if ((position.x + rectChild.width) > Screen.width) tmp.x = -rectChild.width;
			if ((position.y - rectChild.height) < 0)
				tmp.y = rectChild.height - position.y;
			panel.transform.localPosition = tmp;
		}

		/// <summary>
		/// The route's line is hidden while it plays and shown again on stop.
		/// </summary>
		public void PlayRouteUnderEdition()
		{
			_underEditionRoute.Play();
			_frManager.SetRouteLineRendererEnabled(_underEditionRoute, false);
		}

		public void StopRouteUnderEdition()
		{
			_underEditionRoute.Stop();
			_frManager.SetRouteLineRendererEnabled(_underEditionRoute, true);
		}
		public void CopyNameToClipboard()
		{
			GUIUtility.systemCopyBuffer = _underEditionRoute.routeData.name;
		}
	}
}

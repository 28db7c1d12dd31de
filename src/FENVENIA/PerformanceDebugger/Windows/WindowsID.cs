/*
 * Static registry that maps each debug window Id to the window type created for it and to the menu
 * category that lists it. The static constructor fills both dictionaries once, before first use,
 * and the lookup methods read them directly. The manager builds its menu from AllCategories and
 * GetIdsForCategory, creates windows through GetTypeForId, and writes Ids as integers to its
 * layout file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENVENIA.PerformanceDebugger.Windows;
using TellaDor.Services;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	public class WindowsID
	{
		/// <summary>
		/// Numbers are explicit because the manager uses them as window indexes and writes them to
		/// the layout file. Renumbering a member makes saved layouts reopen a different window.
		/// </summary>
		public enum Id
		{
			FPS = 1,
			Resolution = 2,
			SystemInfo = 3,
			QualitySettings = 4,
			RenderSettings = 5,
			Cameras = 6,
			CamerasPosition = 7,
			RearviewsPosition = 8,
			Rearviews = 9,
			LODGroups = 10,
			Shaders = 11,
			Vegetation = 12,
			VegetationLOD = 13,
			Bundle = 14,
			LoadedBundles = 15,
			Memory = 16,
			Materials = 17,
			Scenes = 18,
			Input = 19,
			VR = 20,
			Culling = 21,
			GlobalShaderVariables = 22,
			VRCalibration = 23,
			UserVehicle = 24,
			SelrozoDynamic = 25,
			Audio = 26,
			Babel = 27,
			Physics = 28,
			Help = 29,
			Save = 30,
			Terrain = 31,
			Traffic = 32,
			Environment = 33,
			Locution = 34,
			Registry = 35,
			VehicleDynamics = 36,
			PostProcessV2 = 37,
			Antialiasing = 38,
			Lights = 39,
			SpecialScreens = 40,
			WindshieldUserVehicle = 41,
			MotorcycleFileSettings = 42,
			FrameRate = 43,
			RG31IgnitionDebug = 44,
			LMVIgnitionDebug = 45,
			InputDebug = 46,
			ExcavatorDynamic = 47,
			SeceneryCargoManager = 48,
			BabelDashboards = 49,
			SimucubeFileSettings = 50,
			TrainingManagerDebug = 51,
		}

		/// <summary>
		/// Declaration order is the menu order, because AllCategories returns values in that order.
		/// None comes last and is the manager's "no category open" value; it is never drawn as a
		/// button.
		/// </summary>
		public enum Category
		{
			System,
			Settings,
			Services,
			Debug,
			Others,
			None,
		}
		
		/// <summary>
		/// Filled only by FillWindowsIds. An Id without an entry throws in GetTypeForId.
		/// </summary>
		private static Dictionary<Id, Type> windows;
		/// <summary>
		/// Has no entry for None, so asking for None throws KeyNotFoundException.
		/// </summary>
		private static Dictionary<Category, List<Id>> categories;

		/// <summary>
		/// Runs once before any static member is first used. An exception here, such as a repeated
		/// key, leaves the type unusable for the rest of the run, with TypeInitializationException
		/// on each access.
		/// </summary>
		static WindowsID()
		{
			FillDictionary();
		}

		private static void FillDictionary()
		{
			FillWindowsIds();
			// Each list's order is the button order within its category. Only Ids listed here get
			// a button in the manager's menu.
			categories = new Dictionary<Category, List<Id>>()
			{
				{
					Category.System,
					new List<Id>
					{
						Id.FPS,
						Id.Memory,
						Id.SystemInfo,
						Id.Resolution
					}
				},
				{
					Category.Settings,
					new List<Id>
					{
						Id.QualitySettings,
						Id.RenderSettings,
					}
				},
				{
					Category.Services,
					new List<Id>
					{
						Id.Bundle,
						Id.Audio,
						Id.Locution,
						Id.Rearviews,
						Id.RearviewsPosition,
						Id.Cameras,
						Id.CamerasPosition,
						Id.Culling,
						Id.Environment,
						Id.Vegetation,
						Id.Terrain,
						Id.UserVehicle,
						Id.Traffic,
						Id.VR,
						Id.Registry,
						Id.SpecialScreens,
						Id.Save,
						Id.WindshieldUserVehicle,
						Id.FrameRate,
					}
				},
				{
					Category.Debug,
					new List<Id>
					{
						Id.Babel,
						Id.Scenes,
						Id.Physics,
						Id.LoadedBundles,
						Id.Materials,
						Id.GlobalShaderVariables,
						Id.Antialiasing,
						Id.PostProcessV2,
						Id.Lights,
						Id.Help,
						Id.InputDebug,
						Id.BabelDashboards
					}
				},
				{
					Category.Others,
					new List<Id>
					{
						Id.VRCalibration,
						Id.SelrozoDynamic,
						Id.MotorcycleFileSettings,
						Id.RG31IgnitionDebug,
						Id.LMVIgnitionDebug,
						Id.ExcavatorDynamic,
						Id.SeceneryCargoManager,
						Id.SimucubeFileSettings,
						Id.TrainingManagerDebug,
					}
				}
			};
		}

		private static void FillWindowsIds()
		{
			// Add throws on a repeated Id, so each Id can be registered only once.
			windows = new Dictionary<Id, Type>();
			
			windows.Add(Id.FPS, typeof(FPSWindow));
			windows.Add(Id.Help, typeof(HelpWindow));
			windows.Add(Id.Resolution, typeof(ResolutionWindow));
			windows.Add(Id.SystemInfo, typeof(SystemInfoWindow));
			windows.Add(Id.QualitySettings, typeof(QualitySettingsWindow));
			windows.Add(Id.RenderSettings, typeof(RenderSettingsWindow));
			windows.Add(Id.Cameras, typeof(CamerasWindow));
			windows.Add(Id.CamerasPosition, typeof(CamerasPositionWindow));
			windows.Add(Id.Rearviews, typeof(RearviewsWindow));
			windows.Add(Id.RearviewsPosition, typeof(RearviewPositionsWindow));
			windows.Add(Id.LODGroups, typeof(LODGroupWindow));
			windows.Add(Id.Vegetation, typeof(VegetationWindow));
			windows.Add(Id.Terrain, typeof(TerrainWindow));
			windows.Add(Id.Bundle, typeof(BundleWindow));
			windows.Add(Id.LoadedBundles, typeof(LoadedBundleWindow));
			windows.Add(Id.Memory, typeof(MemoryWindow));
			windows.Add(Id.Scenes, typeof(ScenesWindow));
			windows.Add(Id.VR, typeof(VRWindow));
			windows.Add(Id.Culling, typeof(CullingWindow));
			windows.Add(Id.GlobalShaderVariables, typeof(GlobalShaderVariablesWindow));
			windows.Add(Id.VRCalibration, typeof(VRCalibrationWindow));
			windows.Add(Id.ExcavatorDynamic, typeof(ExcavatorDynamicsWindow));
			windows.Add(Id.SelrozoDynamic, typeof(SelrozoDynamicsWindow));
			windows.Add(Id.UserVehicle, typeof(UserVehicleWindow));
			windows.Add(Id.Materials, typeof(MaterialsWindow));
			windows.Add(Id.Audio, typeof(AudioWindow));
			windows.Add(Id.Babel, typeof(BabelWindow));
			windows.Add(Id.Registry, typeof(RegistryWindow));
			windows.Add(Id.Traffic, typeof(TrafficWindow));
			windows.Add(Id.Environment, typeof(EnvironmentWindow));
			windows.Add(Id.Locution, typeof(LocutionWindow));
			windows.Add(Id.Save, typeof(SaveWindow));
			windows.Add(Id.VehicleDynamics, typeof(VehicleDynamicsWindow));
			windows.Add(Id.Physics, typeof(PhysicsWindow));
			windows.Add(Id.Antialiasing, typeof(AntialiasingWindow));
			windows.Add(Id.PostProcessV2, typeof(PostProcessV2Window));
			windows.Add(Id.Lights, typeof(LightsWindow));
			windows.Add(Id.SpecialScreens, typeof(SpecialScreenWindow));
			windows.Add(Id.WindshieldUserVehicle, typeof(WindshieldUserVehicleWindow));
			windows.Add(Id.MotorcycleFileSettings, typeof(MotorcycleFileSettingsWindow));
			windows.Add(Id.FrameRate, typeof(FrameRateWindow));
			windows.Add(Id.RG31IgnitionDebug, typeof(RG31IgnitionDebugWindow));
			windows.Add(Id.LMVIgnitionDebug, typeof(LMVIgnitionDebugWindow));
			windows.Add(Id.InputDebug, typeof(RewiredInputDebugWindow));
			windows.Add(Id.SeceneryCargoManager, typeof(SceneryCargoManagerDebugWindow));
			windows.Add(Id.SimucubeFileSettings, typeof(SimucubeFileSettingsWindow));
			windows.Add(Id.BabelDashboards, typeof(BabelDashboardsDebugWindow));
			windows.Add(Id.TrainingManagerDebug, typeof(TrainingManagerDebugWindow));
		}

		public static List<Id> AllIds()
		{
			// Returns every member in value order: here 51 of them, from FPS (1) to
			// TrainingManagerDebug (51).
			return Enum.GetValues(typeof(Id)).Cast<Id>().ToList();
		}

		public static List<Category> AllCategories()
		{
			// Returns categories in declaration order, with None last.
			return Enum.GetValues(typeof(Category)).Cast<Category>().ToList();
		}

		public static Type GetTypeForId(Id id)
		{
			// Throws KeyNotFoundException for an Id with no registered type.
			return windows[id];
		}

		public static List<Id> GetIdsForCategory(Category category)
		{
			// Returns the stored list itself, so a caller that edits it changes the menu for every
			// later lookup.
			return categories[category];
		}
	}
}

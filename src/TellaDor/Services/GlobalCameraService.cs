/*
 * Loads a screens configuration from Resources once GlobalInitialization has run, choosing the
 * configuration key by whether VR is active. The service is multi-display when any configured
 * screen targets a display other than 0, and in that case it activates each physical display that
 * has a configured screen. Afterwards, cameras are pooled per display index, HUD and game
 * separately, and the helper methods turn a screen position into a display index, viewport rect or
 * resolution. Every helper reads _screensConfiguration, so GlobalInitialization must come first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Configuration;
using Zenject;
using System.Linq;
using TellaDor.Services.VR;

namespace TellaDor.Services
{
	public class GlobalCameraService : MonoBehaviour, IGlobalCameraService
	{
		[Inject]
		private IConfiguration _configuration;

		[Inject]
		private IGlobalVRService _globalVrService;

		private const string MULTI_DISPLAY_CONFIG = "Product_Screens_Configuration";
		private const string MULTI_DISPLAY_CONFIG_VR = "Product_Screens_Configuration_VR";


		/// <summary>
		/// Separate pools let one display index have both a HUD camera and a game camera.
		/// </summary>
		private Dictionary<int, Camera> _hudCameras = new Dictionary<int, Camera>();
		private Dictionary<int, Camera> _gameCameras = new Dictionary<int, Camera>();

		public string ServiceName
		{
			get
			{
				return GetType().ToString();
			}
		}

		public bool IsServiceReady { private set; get; }

		public event ServiceReady OnServiceReady;
		public event ServiceInitializationFailed OnServiceFailed;

		public bool IsMultiDisplay { private set; get; }

		private ScreensConfiguration _screensConfiguration;

		public void GlobalInitialization()
		{
			// Configura qual será o caminho do arquivo de configuração de acordo com o que for retornado em VR ou não
			string screensConfigPath;
			if (_globalVrService.IsVR())
				_configuration.TryGetValue(MULTI_DISPLAY_CONFIG_VR, out screensConfigPath);
			else
				_configuration.TryGetValue(MULTI_DISPLAY_CONFIG, out screensConfigPath);

			_screensConfiguration = Resources.Load<ScreensConfiguration> (screensConfigPath);

			// For example, screens on displays 0, 0 and 0 give false, and screens on displays 0, 1
			// and 2 give true.
			IsMultiDisplay = !(_screensConfiguration.screens.TrueForAll (scr => scr.displayIndex == 0));

			if (IsMultiDisplay)
				ActivateScreens ();

			FinishInitialization();
		}

		private void ActivateScreens()
		{
			// Each connected display is paired with its index; displays with no configured screen
			// stay inactive, and the first matching screen sets the width and height, with a
			// refresh rate of 50.
			foreach (var item in Display.displays.Select((dis, ind)=>new {Val = dis, Index = ind}))
			{
				var screens = _screensConfiguration.screens.Where(cfg => cfg.displayIndex == item.Index).ToList();
				if (screens.Count == 0)
					continue;
				
				var resConfig = screens[0].resolution;
				item.Val.Activate ((int)resConfig.x, (int)resConfig.y, 50);
			}
		}

		private void FinishInitialization()
		{
			IsServiceReady = true;
			if (ObjectUtil.IsNotNull(OnServiceReady))
				OnServiceReady(this);
		}

		public Camera GetCamera(int index, MDCameraType type)
		{
			if (type == MDCameraType.HUD)
				return GetCamera(index, type, ref _hudCameras);

			return GetCamera(index, type, ref _gameCameras);
		}

		/// <summary>
		/// An existing pooled camera is re-enabled and returned as is; a new one is created under
		/// this object, targets the display with the same index and joins the pool.
		/// </summary>
		private Camera GetCamera(int index, MDCameraType type, ref Dictionary<int, Camera> pool)
		{
			if (pool.ContainsKey(index))
			{
				var camera = pool[index];
				camera.enabled = true;
				return camera;
			}

			GameObject camHolder = new GameObject(String.Format("Camera_{0}_{1}", index, type));
			camHolder.transform.parent = transform;
			Camera cam = camHolder.AddComponent<Camera>();
			cam.targetDisplay = index;
			pool.Add(index, cam);

			return cam;
		}

		public void SetDisplay(Camera camera, ScreenConfiguration.ScreenPosition position)
		{
			// First throws when no configured screen has this position. Only the Eyes position
			// renders to both stereo eyes.
			camera.targetDisplay = _screensConfiguration.screens.First (cfg => cfg.screenPosition == position).displayIndex;
			camera.stereoTargetEye = position == ScreenConfiguration.ScreenPosition.Eyes ? StereoTargetEyeMask.Both : StereoTargetEyeMask.None;
		}

		public void SetDisplay(Canvas canvas, ScreenConfiguration.ScreenPosition position)
		{
			canvas.targetDisplay = _screensConfiguration.screens.First (cfg => cfg.screenPosition == position).displayIndex;
		}

		public void SetViewportRect(Camera camera, ScreenConfiguration.ScreenPosition position, bool isGlobalViewport = false)
		{
			if (IsMultiDisplay || isGlobalViewport)
			{
				camera.rect = new Rect(0,0,1,1);
				return;
			}
			
			// On one display the screens split the width evenly in list order; for example, with 3
			// screens, the second gets x = 0.333 and width 0.333.
			var viewportWidth = 1f/_screensConfiguration.screens.Count;
			var index = _screensConfiguration.screens.IndexOf(_screensConfiguration.screens.First(scr => scr.screenPosition == position));
			camera.rect = new Rect(viewportWidth*index,0,viewportWidth,1);
		}

		public float Width(ScreenConfiguration.ScreenPosition position)
		{
			var resolution = _screensConfiguration.screens.First (scr => scr.screenPosition == position).resolution;
			return resolution.x;
		}

		public float Height(ScreenConfiguration.ScreenPosition position)
		{
			var resolution = _screensConfiguration.screens.First (scr => scr.screenPosition == position).resolution;
			return resolution.y;
		}

		public float FullWidth(List<ScreenConfiguration.ScreenPosition> positions)
		{
			// Sums the widths of the listed positions, giving 0 when none match.
			return _screensConfiguration.screens.Where(c => positions.Contains(c.screenPosition)).Sum(c => c.resolution.x);
		}

		public float FullHeight(List<ScreenConfiguration.ScreenPosition> positions)
		{
			// Takes the tallest matching screen; Max throws when no position matches.
			return _screensConfiguration.screens.Where(c => positions.Contains(c.screenPosition)).Max(c => c.resolution.y);
		}

		public int NumLogicScreens()
		{
			return _screensConfiguration.screens.Count;
		}

		public ScreensConfiguration GetScreensConfig()
		{
			return _screensConfiguration;
		}

	}
}

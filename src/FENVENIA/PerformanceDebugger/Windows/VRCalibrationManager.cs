/*
 * Small window that offers a button to open the VR calibration window when an XR device is
 * present, and a label otherwise. The main-menu input toggles this window and any window it
 * opened. That binding is made once the input service is ready and removed in DoEnd. Opened
 * windows are child GameObjects tracked by Id in showingWindows.
 */
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.XR;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	public class VRCalibrationManager : BaseWindow
	{
		private bool show = true;
		private Vector2 size = new Vector2(190,100);
		private Dictionary<WindowsID.Id, BaseWindow> showingWindows = new Dictionary<WindowsID.Id, BaseWindow>();
		private Vector2 scroll = Vector2.zero;

		private IInputService inputService;
		private DiContainer container;

		protected override Vector2 WindowSize()
		{
			return size;
		}

		protected override string WindowName()
		{
			return "VR Calibration";
		}

		[Inject]
		private void OnInject(IInputService inputService, DiContainer container)
		{
			this.inputService = inputService;
			this.container = container;
			if (this.inputService.IsServiceReady)
			{
				InitSystem(null);
			}
			else
			{
				this.inputService.OnServiceReady += InitSystem;
			}
			// show starts true, so this toggle hides the window right after injection, and the
			// first main-menu press shows it.
			ChangeAllWindowsStatus(new InputEventData());
		}

		void InitSystem(IService service)
		{
			// Coming from the event, the service is non-null, so the handler detaches itself and
			// binds only once.
			if (service != null)
				this.inputService.OnServiceReady -= InitSystem;
			inputService.SubscribeButtonPressed(ChangeAllWindowsStatus, TellaDorInputs.TellaDorMainMenu);
		}

		protected override void DoEnd()
		{
			base.DoEnd();
			
			if (inputService != null)
			{
				inputService.UnsubscribeButtonPressed(ChangeAllWindowsStatus, TellaDorInputs.TellaDorMainMenu);
			}
		}

		private void ChangeAllWindowsStatus(InputEventData data)
		{
			show = !show;
			// Applies the new state to every opened window as well as to this one.
			foreach (BaseWindow window in showingWindows.Values)
			{
				window.enabled = show;
			}
			enabled = show;
		}

		private void ResetHeadPosition(InputEventData inputData)
		{
			if (!XRDevice.isPresent)
				return;
			InputTracking.Recenter();
			XRDevice.SetTrackingSpaceType(TrackingSpaceType.Stationary);
		}

		protected override void DoStart()
		{
			VRCalibrationManager[] windows = FindObjectsOfType<VRCalibrationManager>();
			// The search includes this instance, so a count above one means another exists, and
			// this object is destroyed.
			if (windows.Length > 1)
			{
				Destroy(gameObject);
			}
		}

		protected override void PrintWindow()
		{
			scroll = GUILayout.BeginScrollView(scroll);
			// The calibration button is offered only while an XR device is present.
			if (XRDevice.isPresent)
			{
				PrintButton(WindowsID.Id.VRCalibration);
			}
			else
			{
				GUILayout.Label("VR device is not present");
			}
			GUILayout.EndScrollView();
		}

		private void PrintButton(WindowsID.Id id)
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button(id.ToString()))
			{
				SwitchWindow(id);
			}
			GUILayout.EndHorizontal();
		}

		private void SwitchWindow(WindowsID.Id id)
		{
			if (!showingWindows.ContainsKey(id))
				ShowWindow(id);
			else
				HideWindow(id);
		}

		private void ShowWindow(WindowsID.Id id)
		{
			var go = new GameObject(id.ToString());
			var window = (BaseWindow) go.AddComponent(WindowsID.GetTypeForId(id));
			// Injection happens only when a container arrived through OnInject.
			if (container != null)
				container.Inject(window);
			go.transform.parent = transform;
			window.windowIndex = (int) id;
			// Places the new window just right of this one, at the same top edge. With this window
			// at x 10, width 190 and y 20, the new one opens at x 200, y 20.
			window.windowPosition.x = windowPosition.x + windowPosition.width;
			window.windowPosition.y = windowPosition.y;
			showingWindows[id] = window;
		}

		private void HideWindow(WindowsID.Id id)
		{
			Destroy(showingWindows[id].gameObject);
			showingWindows.Remove(id);
		}
		
		public bool IsOpen(WindowsID.Id id)
		{
			return showingWindows.ContainsKey(id);
		}
	}
}

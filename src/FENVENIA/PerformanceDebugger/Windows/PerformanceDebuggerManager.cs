/*
 * Top-level menu that opens and closes the debug windows listed in WindowsID, grouped under
 * category buttons with at most one category expanded. Each opened window is a new child
 * GameObject holding the type mapped to its Id, and showingWindows tracks it by Id. Clicking a
 * window button creates or destroys that window. A keypad-asterisk input, bound once the input
 * service is ready, shows or hides the manager and all its windows together. On start a duplicate
 * manager removes itself; otherwise the manager hides itself and reopens the windows saved by
 * SaveLayout, with their positions and colours.
 */
using System.Collections.Generic;
using System.Linq;
using PerformanceDebugger;
using UnityEngine;
using UnityEngine.Rendering;
using TellaDor.Services;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	public class PerformanceDebuggerManager: BaseWindow
	{
		public GameObject vrpd;

		private bool DebuggerShow = true;
		private Vector2 size = new Vector2(190f, 30f);
		private Dictionary<WindowsID.Id, BaseWindow> showingWindows = new Dictionary<WindowsID.Id, BaseWindow>();
		/// <summary>
		/// Holds all 51 Ids and is used only to size the window height in DoStart.
		/// </summary>
		private List<WindowsID.Id> allIds = WindowsID.AllIds();
		private List<WindowsID.Category> allCategories = WindowsID.AllCategories();
		private Vector2 scroll = Vector2.zero;
		private WindowsID.Category currentOpenedCategory = WindowsID.Category.None;

		private IInputService inputService;
		private DiContainer container;

		protected override Vector2 WindowSize()
		{
			return size;
		}

		protected override string WindowName()
		{
			return "Debugger Manager";
		}

		[Inject]
		private void OnInject(IInputService inputService, DiContainer container)
		{
			this.inputService = inputService;
			this.container = container;
			// If the input service is already ready, the button is bound now. Otherwise InitSystem
			// waits for OnServiceReady.
			if (this.inputService.IsServiceReady)
			{
				InitSystem(null);
			}
			else
			{
				this.inputService.OnServiceReady += InitSystem;
			}
		}

		void InitSystem(IService service)
		{
			// A non-null service means the call came from the event, so the handler detaches
			// itself and the binding happens only once.
			if (service != null)
				this.inputService.OnServiceReady -= InitSystem;
			inputService.SubscribeButtonPressed(ChangeAllWindowsStatus, TellaDorInputs.KeyPadAsterisk);
		}

		private void OnDestroy()
		{
			if (inputService != null)
				inputService.UnsubscribeButtonPressed(ChangeAllWindowsStatus, TellaDorInputs.KeyPadAsterisk);
		}

		private void ChangeAllWindowsStatus(InputEventData data)
		{
			// Every call flips the state. The input data is never read, so DoStart can pass an
			// empty one.
			DebuggerShow = !DebuggerShow;
			foreach (BaseWindow window in showingWindows.Values)
			{
				window.enabled = DebuggerShow;
			}
			enabled = DebuggerShow;
			
			// The VR object is shown or hidden only when an XR device is present.
			if (UnityEngine.XR.XRDevice.isPresent)
				vrpd.SetActive(DebuggerShow);
		}
		
		private bool CheckDuplicateInstance()
		{
			PerformanceDebuggerManager[] windows = FindObjectsOfType<PerformanceDebuggerManager>();

			// The search also finds this instance, so a count above one means another manager
			// exists. This one is then destroyed and DoStart stops.
			if (windows.Length > 1)
			{
				Destroy(gameObject);
				return true;
			}

			return false;
		}

		protected override void DoStart()
		{
			if (CheckDuplicateInstance())
				return;

			// Visibility starts true, so this first toggle hides the manager straight away.
			ChangeAllWindowsStatus(new InputEventData());

			// Turns the VR object off even when no XR device was present during the toggle above.
			vrpd.SetActive(false);
			
			// With 51 Ids the height becomes 30 × 51 / 2 = 765.
			size.y = size.y * allIds.Count / 2;

			// Windows reopened here get enabled = false, because DebuggerShow is already off.
			LoadLayout();
		}

		protected override void PrintWindow()
		{
			CheckDirtyOpen();
			scroll = GUILayout.BeginScrollView(scroll);
			
			foreach (var category in allCategories)
			{
				if (category == WindowsID.Category.None)
					continue;
				
				PrintCategory(category);
			}
			
			GUILayout.EndScrollView();
		}

		private void CheckDirtyOpen()
		{
			// Iterates a copy because HideWindow removes entries, and changing a Dictionary while
			// enumerating it throws.
			foreach (KeyValuePair<WindowsID.Id, BaseWindow> window in showingWindows.ToList())
			{
				if (window.Value.OpenIsDirty)
				{
					HideWindow(window.Key);
				}
			}

		}

		private void PrintCategory(WindowsID.Category category)
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button(category.ToString()))
			{
				// Clicking the open category closes it; clicking a different one switches to it.
				currentOpenedCategory = currentOpenedCategory == category ? WindowsID.Category.None : category;
			}
			GUILayout.EndHorizontal();

			if (currentOpenedCategory != WindowsID.Category.None)
			{
				if (currentOpenedCategory == category)
				{
					// Buttons appear in the order of that category's list in WindowsID.
					foreach (var item in WindowsID.GetIdsForCategory(category))
					{
						PrintButton(item);
					}
				}
			}
		}
		
		private void PrintButton(WindowsID.Id id)
		{
			GUILayout.BeginHorizontal(GUI.skin.box);
			if (GUILayout.Button(id.ToString()))
			{
				SwitchWindow(id);
			}
			GUILayout.EndHorizontal();
		}

		private void SwitchWindow(WindowsID.Id id)
		{
			if (!showingWindows.ContainsKey(id))
			{
				ShowWindow(id);
			}
			else
			{
				HideWindow(id);
			}
		}

		private void ShowWindow(WindowsID.Id id)
        {
            // A scene debugger's container is preferred for injection. The manager's own container
            // is used otherwise, and nothing is injected if neither exists.
            ScenePerformanceDebugger sceneDebugger = FindObjectOfType<ScenePerformanceDebugger>();
            
			var go = new GameObject(id.ToString());
			var window = (BaseWindow) go.AddComponent(WindowsID.GetTypeForId(id));
			if (sceneDebugger != null)
                sceneDebugger.sceneContainer.Inject(window);
			else
                container?.Inject(window);
            // Parenting under the manager means destroying the manager also destroys its open
            // windows.
            go.transform.parent = transform;
			// The Id's number becomes the window index.
			window.windowIndex = (int) id;
			// New windows follow the current shown or hidden state.
			window.enabled = DebuggerShow;
			showingWindows[id] = window;
		}

		private void HideWindow(WindowsID.Id id)
		{
			Destroy(showingWindows[id].gameObject);
			showingWindows.Remove(id);
		}

		public void Save(WindowsID.Id id, string fileName)
		{
			// Does nothing for a window that is not open.
			if (!showingWindows.ContainsKey(id))
				return;

			showingWindows[id].DoSave(fileName);
		}

		public void SaveLayout()
		{
			FileManager.FileWriterUtils.CreateFile("PQPerformanceLayout", "pdlt");

			foreach (var id in showingWindows.Keys)
			{
				// The Save window is left out of the layout, so LoadLayout never reopens it.
				if (id == WindowsID.Id.Save)
					continue;
				
				// Each record is id, position, colour. LoadLayout reads them back in the same
				// order, so both methods must change together.
				FileManager.FileWriterUtils.Write((int)id);
				FileManager.FileWriterUtils.Write(showingWindows[id].windowPosition);
				FileManager.FileWriterUtils.Write(showingWindows[id].currentColor);
			}

			FileManager.FileWriterUtils.CloseFile();
		}

		public bool IsOpen(WindowsID.Id id)
		{
			return showingWindows.ContainsKey(id);
		}

		private void LoadLayout()
		{
			// Without a layout file, no windows are reopened.
			if (!FileManager.FileReaderUtils.OpenFile("PQPerformanceLayout", "pdlt"))
				return;

			while (!FileManager.FileReaderUtils.EndOfFile())
			{
				// A stored number with no registered type makes GetTypeForId throw.
				WindowsID.Id id = (WindowsID.Id) FileManager.FileReaderUtils.ReadInt();
				
				ShowWindow(id);
				showingWindows[id].windowPosition = FileManager.FileReaderUtils.ReadRect();
				showingWindows[id].currentColor = FileManager.FileReaderUtils.ReadColor();
			}

			FileManager.FileReaderUtils.CloseFile();
		}
	}
}

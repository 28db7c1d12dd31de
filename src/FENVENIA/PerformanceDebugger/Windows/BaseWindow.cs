/*
 * Base class for collapsible IMGUI debug windows that survive scene loads. Subclasses give the
 * size and contents through WindowSize and PrintWindow, and can use the DoStart, DoEnd, DoOnGUI
 * and DoSave hooks. Start runs DoStart, places the options button at the window's top right and
 * opens the window. Each OnGUI tints the background, draws the main window, draws an options
 * window holding RGB sliders for the tint directly below it if that window is shown, then calls
 * DoOnGUI. PrintFloat and PrintVector3 are layout helpers that pair a slider with a text field.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public abstract partial class BaseWindow : MonoBehaviour
    {
        /// <summary>
        /// Labels for the collapse button: shown while the window is open or closed.
        /// </summary>
        public const string OpenSymbol = "▼";
        public const string ClosedSymbol = "▶";

        public const int FoldoutSize = 25;
        public const int SetSize = 30;
        
        /// <summary>
        /// Used as the IMGUI window ID, so each live window needs its own; the options window uses
        /// this value plus 99.
        /// </summary>
        public int windowIndex = 0;
        public Rect windowPosition = new Rect();

        /// <summary>
        /// Only the height is used, as the height of a collapsed window.
        /// </summary>
        private readonly Vector2 ClosedWindowSize = new Vector2(50, 50);
        private readonly Rect OpenCloseButtonRect = new Rect(6.95f, 1.88f, 20, 15);

        private Vector2 optionsSize = new Vector2(110, 45);
        /// <summary>
        /// Its x is replaced in Start so the button sits at the window's right edge.
        /// </summary>
        private Rect optionsButtonRect = new Rect(6.95f, 1.88f, 20, 15);
        private float optionsOffset = 10;
        private readonly string OptionsSymbol = "⦿";
        private bool showOptions = false;
        private bool isOpen = true;
        public Rect optionPosition;
       
        public bool OpenIsDirty { get; protected set; }

        protected BaseWindow()
        {
            currentColor = Color.white;
        }

        protected abstract Vector2 WindowSize();
        protected abstract void PrintWindow();

        /// <summary>
        /// Removes every "Window" from the type name, so a type named "StatsWindow" shows "Stats".
        /// </summary>
        protected virtual string WindowName() { return this.GetType().Name.Replace("Window", ""); }
        protected virtual void DoStart() { }
        protected virtual void DoEnd() { }
        public virtual void DoSave(string fileName) { }
        protected virtual void DoOnGUI() { }

        void Awake()
        {
            // Keeps the window and its settings alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            DoStart();
            
            // Right-aligns the options button with a 10 px margin: for a window 300 wide, x = 300
            // - (20 + 10) = 270.
            optionsButtonRect.x = WindowSize().x - (optionsButtonRect.width + optionsOffset);
            // The options window is at least as wide as the main window: width 300 gives 300,
            // width 80 keeps 110.
            optionsSize.x = optionsSize.x > WindowSize().x ? optionsSize.x : WindowSize().x;
            
            Open();
        }

        void OnDestroy()
        {
            DoEnd();
        }

        void OnGUI()
        {
            // The tint affects only the windows drawn in this pass and is reset to white at the
            // end.
            GUI.backgroundColor = currentColor;
            
            windowPosition = GUI.Window(windowIndex, windowPosition, WindowFunc, WindowName());

            if (showOptions)
            {
                // Recomputed every pass so the options window follows the main window when it is
                // dragged.
                UpdateOptionsPosition();
                PrintOptionsWindow();
            }

            DoOnGUI();

            GUI.backgroundColor = Color.white;
        }

        /// <summary>
        /// Contents are drawn only while open, but the collapse and options buttons are always
        /// drawn.
        /// </summary>
        void WindowFunc(int windowID)
        {
            PrintHeader();
            
            if (isOpen)
                PrintWindow();

            if (GUI.Button(optionsButtonRect, OptionsSymbol))
                SwapOptions();
            
            // Called after the buttons so they get their clicks before the drag area does.
            GUI.DragWindow();
        }

        void PrintHeader()
        {
            if (GUI.Button(OpenCloseButtonRect, isOpen ? OpenSymbol : ClosedSymbol))
            {
                SwapOpened();
            }
        }

        void SwapOpened()
        {
            if (isOpen)
                Close();
            else
                Open();
        }

        void Open()
        {
            isOpen = true;
            windowPosition.width = WindowSize().x;
            windowPosition.height = WindowSize().y;
        }

        /// <summary>
        /// Only the height shrinks, and collapsing also hides the options window.
        /// </summary>
        void Close()
        {
            isOpen = false;
            windowPosition.width = windowPosition.width;
            windowPosition.height = ClosedWindowSize.y;
            HideOptions();
        }

        void SwapOptions()
        {
            if (showOptions)
                HideOptions();
            else
                ShowOptions();
        }

        void ShowOptions()
        {
            showOptions = true;
            // Places the options window flush under the main window's bottom edge.
            optionPosition = new Rect(windowPosition.x, windowPosition.y + windowPosition.height, optionsSize.x, optionsSize.y);
        }

        void UpdateOptionsPosition()
        {
            optionPosition.x = windowPosition.x;
            optionPosition.y = windowPosition.y + windowPosition.height;
        }

        void HideOptions()
        {
            showOptions = false;
        }

        void PrintOptionsWindow()
        {
            // GUILayout.Window sizes the window to its contents, starting from optionPosition.
            optionPosition = GUILayout.Window(windowIndex + 99, optionPosition, ColorWindow, "Options");
        }

        /// <summary>
        /// Edits only red, green and blue; alpha is left as it is.
        /// </summary>
        void ColorWindow(int id)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("R: ");
            currentColor.r = GUILayout.HorizontalSlider(currentColor.r, 0, 1);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("G: ");
            currentColor.g = GUILayout.HorizontalSlider(currentColor.g, 0, 1);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("B: ");
            currentColor.b = GUILayout.HorizontalSlider(currentColor.b, 0, 1);
            GUILayout.EndHorizontal();
        }
        
        /// <summary>
        /// Puts the label on its own row, then the three components side by side on the next row.
        /// </summary>
        protected Vector3 PrintVector3(string label, Vector3 value, float step)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            value.x = PrintFloat("", value.x, step);
            value.y = PrintFloat("", value.y, step);
            value.z = PrintFloat("", value.z, step);
            GUILayout.EndHorizontal();

            return value;
        }

        /// <summary>
        /// The slider range is re-centred on the current value each call: value 5 with step 1 gives
        /// 4 to 6, so one drag moves by at most step, and larger changes take repeated drags or
        /// typing.
        /// </summary>
        protected float PrintFloat(string label, float value, float step, bool newLine = false)
        {
            if(newLine)
                GUILayout.BeginHorizontal();
            
            if(!String.IsNullOrEmpty(label))
                GUILayout.Label(label);
            value = GUILayout.HorizontalSlider(value, value - step, value + step);
            
             float parsed;
             // Parses with the invariant culture, so "1.5" and "1,000.5" are accepted; text that
             // does not parse keeps the slider's value.
             if (float.TryParse(GUILayout.TextField(value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsed))
                 value = parsed;
            
            if(newLine)
                GUILayout.EndHorizontal();

            return value;
        }

        protected static float ParseField(string text, float fallback)
        {
            // Unlike PrintFloat, parses with the current thread culture and returns fallback on
            // failure.
            return float.TryParse(text, out var value) ? value : fallback;
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Creates each special screen from the product's prefab the first time it is shown, places
    /// its cameras on the requested pixel rectangle (origin and size), hands it the values it is shown with and hides it again. The
    /// rectangle is given across all the logic screens; on a multi-display set-up, where each
    /// display is one screen wide, its x picks the display it goes to.
    /// </summary>
    public class SpecialScreenManager : MonoBehaviour
    {
        private readonly Dictionary<SpecialScreenID, GameObject> screens = new Dictionary<SpecialScreenID, GameObject>();
        private DiContainer container;
        private bool isMultiDisplay;
        private int numLogicScreens;

        public SpecialScreenConfigurableSetting ConfigurableSetting { get; set; }

        public void Initialize(DiContainer container, bool isMultiDisplay, int numLogicScreens)
        {
            this.container = container;
            this.isMultiDisplay = isMultiDisplay;
            this.numLogicScreens = numLogicScreens;
        }

        public void ShowScreen(SpecialScreenID id, float xPos, float yPos, float width, float height, params object[] optionals)
        {
            if (!screens.TryGetValue(id, out var screen))
            {
                var prefab = ConfigurableSetting != null ? ConfigurableSetting.GetPrefab(id) : null;
                if (prefab == null)
                {
                    Debug.LogWarning("No special screen defined for " + id);
                    return;
                }
                screen = container.InstantiatePrefab(prefab, transform);
                screens.Add(id, screen);
            }
            int display = 0;
            if (isMultiDisplay && Screen.width > 0)
            {
                display = Mathf.Clamp((int)(xPos / Screen.width), 0, Mathf.Max(numLogicScreens - 1, 0));
                xPos -= display * Screen.width;
            }
            foreach (var screenCamera in screen.GetComponentsInChildren<Camera>(true))
            {
                screenCamera.targetDisplay = display;
                screenCamera.pixelRect = new Rect(xPos, yPos, width, height);
            }
            screen.SetActive(true);
            Debug.Log($"Special screen {id} shown: {screen.name} at ({xPos}, {yPos}) {width}x{height} on display {display}");
            screen.GetComponent<TellaDor.HUD.SpecialScreen>()?.SetParams(optionals);
        }

        public void HideScreen(SpecialScreenID id)
        {
            if (screens.TryGetValue(id, out var screen)) screen.SetActive(false);
        }

        public void HideAll()
        {
            foreach (var screen in screens.Values) screen.SetActive(false);
        }
    }
}

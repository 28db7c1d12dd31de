// Stand-in for Rewired's CustomController: a controller fed by code; a button value set on it reaches the actions its maps bind to that element.
using System.Collections.Generic;

namespace Rewired
{
    public class CustomController
    {
        internal readonly List<ControllerMap> maps = new List<ControllerMap>();

        /// <summary>Sets the button element; the bound actions see it from the next read of a frame.</summary>
        public void SetButtonValueById(int elementId, bool value)
        {
            foreach (var map in maps)
                foreach (var button in map.buttonMaps)
                    if (button.elementIdentifierId == elementId) ReInput.SetButton(button.actionId, value);
        }
    }
}

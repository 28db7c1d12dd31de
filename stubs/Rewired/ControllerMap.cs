// Stand-in for Rewired's ControllerMap: a controller's button elements bound to actions, as the start sets them.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public class ControllerMap
    {
        public readonly ControllerType controllerType;
        internal readonly List<ActionElementMap> buttonMaps;

        public ControllerMap(ControllerType controllerType, params ActionElementMap[] buttonMaps)
        {
            this.controllerType = controllerType;
            this.buttonMaps = buttonMaps.ToList();
        }

        public ActionElementMap GetFirstButtonMapWithAction(int actionId) => buttonMaps.FirstOrDefault(m => m.actionId == actionId);

        public bool ContainsAction(int actionId) => buttonMaps.Any(m => m.actionId == actionId);
    }
}

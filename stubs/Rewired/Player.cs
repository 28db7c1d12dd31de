// Stand-in for Rewired's Player: reads the action values set on ReInput; holds the custom controllers and maps that the start gives it, as the input manager's data would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        public readonly int id;
        public readonly string name;
        public readonly ControllerHelper controllers = new ControllerHelper();

        internal Player(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public bool GetButton(int actionId) => ReInput.Action(actionId).current != 0f;

        public bool GetButtonDown(int actionId)
        {
            var v = ReInput.Action(actionId);
            return v.current != 0f && v.previous == 0f;
        }

        public bool GetButtonUp(int actionId)
        {
            var v = ReInput.Action(actionId);
            return v.current == 0f && v.previous != 0f;
        }

        public float GetAxis(int actionId) => ReInput.Action(actionId).current;

        public double GetButtonTimePressed(int actionId)
        {
            var v = ReInput.Action(actionId);
            return v.current != 0f ? Time.unscaledTime - v.pressedAt : 0d;
        }

        public class ControllerHelper
        {
            public readonly List<CustomController> CustomControllers = new List<CustomController>();
            public readonly MapHelper maps = new MapHelper();

            public void AddController(CustomController controller, bool removeFromOtherPlayers) => CustomControllers.Add(controller);

            public class MapHelper
            {
                private readonly List<ControllerMap> all = new List<ControllerMap>();

                public IEnumerable<ControllerMap> GetAllMaps(ControllerType controllerType) => all.Where(m => m.controllerType == controllerType);

                /// <summary>Gives the controller the map; its button values then reach the map's actions.</summary>
                public void AddMap(CustomController controller, ControllerMap map)
                {
                    all.Add(map);
                    controller.maps.Add(map);
                }
            }
        }
    }
}

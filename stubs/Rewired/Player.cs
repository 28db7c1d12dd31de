// Stand-in for Rewired's Player: reads the action values set on ReInput.
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        public readonly int id;
        public readonly string name;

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

    }
}

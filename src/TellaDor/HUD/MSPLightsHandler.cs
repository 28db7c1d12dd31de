using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the machinery lamp panels: the key and lamp-test state in fields its panels read,
    /// and the turn-signal lamps blinking from the bus when polled.
    /// </summary>
    public abstract class MSPLightsHandler : GenericPanelHandler
    {
        public const float BlinkSeconds = 0.5f;

        protected int _keyState = -1;
        protected bool _isEngineRunning;
        protected bool _isInitialAnimation;

        protected override int KeyState { get => _keyState; set => _keyState = value; }
        protected override bool IsEngineRunning { get => _isEngineRunning; set => _isEngineRunning = value; }
        protected override bool IsInitialAnimation { get => _isInitialAnimation; set => _isInitialAnimation = value; }

        /// <summary>
        /// While the key is on and the lamp test is over, the left lamp blinks while the left
        /// blinker or the hazard is on, and the right one likewise.
        /// </summary>
        protected void CheckBlinkers(Image left, Image right)
        {
            if (_keyState == -1 || _isInitialAnimation) return;
            bool lit = Mathf.Repeat(Time.time, BlinkSeconds * 2) < BlinkSeconds;
            bool warning = TryRead(DataBusKey.WarningLights);
            SetActive(left, lit && (warning || TryRead(DataBusKey.LeftBlinkerLights)));
            SetActive(right, lit && (warning || TryRead(DataBusKey.RightBlinkerLights)));
        }
    }
}

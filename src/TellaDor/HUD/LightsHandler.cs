using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Blinks a panel's turn-signal lamps: the left lamp while the left blinker or the hazard is
    /// on, the right one likewise, half a period lit and half dark, while the key is on and the
    /// lamp test is over.
    /// </summary>
    public class LightsHandler
    {
        public const float BlinkSeconds = 0.5f;

        private readonly Image _leftBlinker;
        private readonly Image _rightBlinker;
        private readonly ICoroutineService _coroutineService;
        private IEnumerator<float> _blinking;
        private bool _left, _right;

        public bool IsEngineRunning { get; set; }
        public int KeyState { get; set; } = -1;
        public bool IsInitialAnimation { get; set; }

        public LightsHandler(HDES_TP_Lights descriptor, ICoroutineService coroutineService)
            : this(descriptor.LeftBlinker, descriptor.RightBlinker, coroutineService)
        {
        }

        public LightsHandler(HDES_BP_Lights descriptor, ICoroutineService coroutineService)
            : this(descriptor.LeftBlinker, descriptor.RightBlinker, coroutineService)
        {
        }

        private LightsHandler(Image leftBlinker, Image rightBlinker, ICoroutineService coroutineService)
        {
            _leftBlinker = leftBlinker;
            _rightBlinker = rightBlinker;
            _coroutineService = coroutineService;
        }

        /// <summary>
        /// Starts blinking the lamps the values ask for, or stops when none does.
        /// </summary>
        public void CheckBlinkers(bool left, bool right, bool warning)
        {
            _left = left || warning;
            _right = right || warning;
            if (!_left && !_right)
            {
                ShutoffBlinkers();
                return;
            }
            if (_blinking == null) _blinking = _coroutineService.StartCoroutine(this, Blink());
        }

        public void ShutoffBlinkers()
        {
            if (_blinking != null) _coroutineService.StopCoroutine(this, _blinking);
            _blinking = null;
            _left = _right = false;
            if (!IsInitialAnimation) Show(false, false);
        }

        public void OnDestroy()
        {
            _coroutineService.StopAllCoroutines(this);
            _blinking = null;
        }

        private IEnumerator<float> Blink()
        {
            bool lit = true;
            while (true)
            {
                if (KeyState >= 0 && !IsInitialAnimation) Show(lit && _left, lit && _right);
                yield return CoroutineUtils.WaitForSeconds(BlinkSeconds);
                lit = !lit;
            }
        }

        private void Show(bool left, bool right)
        {
            if (_leftBlinker != null) _leftBlinker.enabled = left;
            if (_rightBlinker != null) _rightBlinker.enabled = right;
        }
    }
}

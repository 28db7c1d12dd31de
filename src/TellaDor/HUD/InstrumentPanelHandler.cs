using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// What the live instrument panels (data bus keys) and the instructor's mirror of them
    /// (telemetry ids) share: each lamp image is bound to a key (InitDict); the panel follows the
    /// ignition key (-1 off, 0 on, 1 start) and the engine state, runs a lamp test when the key
    /// is turned on, darkens every lamp when it is turned off, and while the key is on lights
    /// every lamp whose key reads on.
    /// </summary>
    public abstract class InstrumentPanelHandler<TKey> : AbstractHComponent
    {
        /// <summary>
        /// How long every lamp stays lit after the key is turned on.
        /// </summary>
        public const float InitialAnimationSeconds = 2f;

        [Inject]
        protected ICoroutineService coroutineService;

        protected bool Initialized;
        protected Dictionary<TKey, List<Image>> sprites = new Dictionary<TKey, List<Image>>();
        protected bool panelInitialized;
        private Coroutine initialAnimation;

        protected virtual bool IsEngineRunning { get; set; }
        protected virtual int KeyState { get; set; } = -1;
        protected virtual bool IsInitialAnimation { get; set; }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            InitDict();
            panelInitialized = true;
        }

        protected virtual void Update()
        {
        }

        protected virtual void InitDict()
        {
        }

        protected void AddSprite(TKey key, Image image)
        {
            if (!sprites.TryGetValue(key, out List<Image> images)) sprites[key] = images = new List<Image>();
            images.Add(image);
        }

        /// <summary>
        /// Whether the key has a value, and whether that value lights its lamps.
        /// </summary>
        protected abstract bool TryReadLamp(TKey key, out bool on);

        /// <summary>
        /// Turning the key on from off runs the lamp test; turning it off darkens every lamp and
        /// cancels a running test.
        /// </summary>
        protected virtual void OnIgnitionKey(int keyState)
        {
            int previous = KeyState;
            KeyState = keyState;
            if (KeyState < 0 && previous >= 0)
            {
                if (initialAnimation != null) StopCoroutine(initialAnimation);
                IsInitialAnimation = false;
                ForceDisplayIndicators(false);
            }
            else if (KeyState >= 0 && previous < 0)
            {
                initialAnimation = StartCoroutine(InitialAnimation());
            }
        }

        protected virtual void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
        }

        private IEnumerator InitialAnimation()
        {
            IsInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(InitialAnimationSeconds);
            DisplayIndicators(false);
            IsInitialAnimation = false;
        }

        /// <summary>
        /// Each bound lamp shows its key's value, or the given state when the key has none.
        /// </summary>
        protected virtual void DisplayIndicators(bool state)
        {
            foreach (var sprite in sprites)
                foreach (var image in sprite.Value) SetActive(image, TryReadLamp(sprite.Key, out bool on) ? on : state);
        }

        /// <summary>
        /// Every bound lamp lit (or dark) whatever its key says: the lamp test.
        /// </summary>
        protected virtual void ForceDisplayIndicators(bool state)
        {
            foreach (var sprite in sprites)
                foreach (var image in sprite.Value) SetActive(image, state);
        }

        /// <summary>
        /// The lamps bound to a key follow it while the key is on and the lamp test is over.
        /// </summary>
        protected void ApplyLamps(TKey key, bool on)
        {
            if (IsInitialAnimation || KeyState < 0 || !sprites.ContainsKey(key)) return;
            foreach (var image in sprites[key]) SetActive(image, on);
        }

        protected void SetActive(Graphic graphic, bool state)
        {
            if (graphic != null) graphic.enabled = state;
        }

        protected void SetActive(GameObject gameObject, bool state)
        {
            if (gameObject != null) gameObject.SetActive(state);
        }
    }
}

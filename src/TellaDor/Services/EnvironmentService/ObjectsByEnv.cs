/*
 * Shows or hides its own GameObject when the environment service enables or disables one chosen
 * modifier. If the service is ready, Start subscribes to the modifier events at once; otherwise it
 * waits for the service's ready event. OnDestroy removes all three handlers.
 */
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services;
using TellaDor.Utils;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Clase que activa o desactiva objetos según el entorno
    /// </summary>
    public class ObjectsByEnv : MonoBehaviour
    {
        #region Injection

        [Inject]
        IEnvironmentService _envService;

        #endregion Injection

        #region Serializable Variables

        /// <summary>
        /// Compared with each event's ModifierType; events for other modifiers leave the object as
        /// it is.
        /// </summary>
        [SerializeField] EnvironmentParams.TModifiers _modifier = default;

        #endregion Serializable Variables

        #region Unity LifeCycle

        /// <summary>
        /// Reads the injected service, so injection must have happened before Start.
        /// </summary>
        void Start()
        {
            if (_envService.IsServiceReady)
                SubscribeToChanges();
            else
                _envService.OnServiceReady += OnServiceReady;
        }

        void OnServiceReady(IService service)
        {
            SubscribeToChanges();
        }

        /// <summary>
        /// These subscriptions survive deactivation of the GameObject, which is what lets
        /// OnModifierEnabled reactivate it later.
        /// </summary>
        void SubscribeToChanges()
        {
            _envService.OnModifierEnabled += OnModifierEnabled;
            _envService.OnModifierDisabled += OnModifierDisabled;
        }

        /// <summary>
        /// The GameObject is activated or deactivated, and only for the one
        /// configured modifier.
        /// </summary>
        void OnModifierEnabled(IModifierEnvironment environmentModifier)
        {
            if (environmentModifier.ModifierType.Equals(_modifier))
                gameObject.SetActive(true);
        }

        void OnModifierDisabled(IModifierEnvironment environmentModifier)
        {
            if (environmentModifier.ModifierType.Equals(_modifier))
                gameObject.SetActive(false);
        }

        /// <summary>
        /// Removing a handler that was never added does nothing in C#, so this works whichever
        /// branch Start took.
        /// </summary>
        void OnDestroy()
        {
            _envService.OnServiceReady -= OnServiceReady;
            _envService.OnModifierEnabled -= OnModifierEnabled;
            _envService.OnModifierDisabled -= OnModifierDisabled;
        }

        #endregion Unity LifeCycle
    }
}

/*
 * Sits between the input's consumers and an injected IInputService, and by default forwards every
 * query and subscription to it unchanged; subclasses override the virtual members to change what
 * passes through. Its readiness follows the wrapped service: GlobalInitialization starts that
 * service when it is global and not yet ready, and reports ready only after it is. Initialize,
 * Tick and Dispose do nothing here, so subclasses can hook into the container's lifecycle.
 */
using System;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// A link of the input decorator chain: it faces the consumers (or the filter before it) and
    /// passes every call on to the input service it wraps, which it brings up with itself.
    /// </summary>
    public abstract class InputFilter : IInputService, IGlobalService, IInitializable, ITickable, IDisposable
    {
        [Inject] protected IInputService input;

        /// <summary>
        /// The runtime type's name, so each subclass reports under its own name.
        /// </summary>
        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public virtual void Initialize()
        {
        }

        public virtual void Tick()
        {
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Ready once the wrapped service is; a failure of the wrapped service is passed on.
        /// </summary>
        public void GlobalInitialization()
        {
            // A wrapped service that is already ready, or is not global and so cannot be started
            // here, makes this filter ready at once.
            if (input.IsServiceReady || !(input is IGlobalService inner))
            {
                Ready(input);
                return;
            }
            // Subscribing before starting the wrapped service catches readiness raised during that
            // call.
            input.OnServiceReady += Ready;
            // Failures are raised again with this filter as the failing service, keeping the
            // wrapped service's type, code and message.
            input.OnServiceFailed += (service, type, code, message) => OnServiceFailed?.Invoke(this, type, code, message);
            inner.GlobalInitialization();
        }

        private void Ready(IService service)
        {
            // Removing the handler keeps a later ready event of the wrapped service from raising
            // this one again.
            input.OnServiceReady -= Ready;
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// Each member below only forwards; a subclass overrides one to filter it.
        /// </summary>
        public virtual bool GetButton(int actionId) => input.GetButton(actionId);
        public virtual bool GetButtonDown(int actionId) => input.GetButtonDown(actionId);
        public virtual bool GetButtonUp(int actionId) => input.GetButtonUp(actionId);
        public virtual double GetButtonTimePressed(int actionId) => input.GetButtonTimePressed(actionId);
        public virtual float GetAxis(int actionId) => input.GetAxis(actionId);

        public virtual void SubscribeButtonPressed(Action<InputEventData> callback, int actionId) => input.SubscribeButtonPressed(callback, actionId);
        public virtual void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId) => input.UnsubscribeButtonPressed(callback, actionId);
        public virtual void SubscribeButtonReleased(Action<InputEventData> callback, int actionId) => input.SubscribeButtonReleased(callback, actionId);
        public virtual void UnsubscribeButtonReleased(Action<InputEventData> callback, int actionId) => input.UnsubscribeButtonReleased(callback, actionId);
        public virtual void SubscribeAxis(Action<InputEventData> callback, int actionId) => input.SubscribeAxis(callback, actionId);
        public virtual void UnsubscribeAxis(Action<InputEventData> callback, int actionId) => input.UnsubscribeAxis(callback, actionId);
    }
}

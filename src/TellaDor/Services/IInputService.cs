using System;

namespace TellaDor.Services
{
    /// <summary>
    /// The user's input by action id: buttons and axes polled each frame, and press, release and
    /// axis events for subscribers.
    /// </summary>
    public interface IInputService : IService
    {
        bool GetButton(int actionId);
        bool GetButtonDown(int actionId);
        bool GetButtonUp(int actionId);
        double GetButtonTimePressed(int actionId);
        float GetAxis(int actionId);

        void SubscribeButtonPressed(Action<InputEventData> callback, int actionId);
        void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId);
        void SubscribeButtonReleased(Action<InputEventData> callback, int actionId);
        void UnsubscribeButtonReleased(Action<InputEventData> callback, int actionId);
        void SubscribeAxis(Action<InputEventData> callback, int actionId);
        void UnsubscribeAxis(Action<InputEventData> callback, int actionId);
    }
}

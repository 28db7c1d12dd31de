using Rewired;

namespace TellaDor.Services
{
    /// <summary>
    /// Scripting events emulator: lets scripts press buttons and move axes as if the user did.
    /// </summary>
    public class FalseEventsControllerForRewired
    {
        public void SetButton(int actionId, bool pressed) => ReInput.SetButton(actionId, pressed);

        public void SetAxis(int actionId, float value) => ReInput.SetAxis(actionId, value);
    }
}

namespace TellaDor.Services
{
    /// <summary>
    /// What an input event carries: the action and its button and axis values when it fired.
    /// </summary>
    public class InputEventData
    {
        private readonly int actionId;
        private readonly float axis;
        private readonly bool button;

        public InputEventData()
        {
        }

        public InputEventData(int actionId, float axis, bool button)
        {
            this.actionId = actionId;
            this.axis = axis;
            this.button = button;
        }

        public int GetActionId() => actionId;
        public float GetAxis() => axis;
        public bool GetButton() => button;
    }
}

using System;

namespace TellaDor.HUD
{
    /// <summary>
    /// The widgets of one exercise parameter in the exercise parameters panel. No component in the
    /// tree reads them yet.
    /// </summary>
    [Serializable]
    public class HudExerciseParameter
    {
    }
}

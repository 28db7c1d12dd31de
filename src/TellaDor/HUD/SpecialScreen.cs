using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Root of a special screen's prefab: receives the values the screen is shown with.
    /// </summary>
    public abstract class SpecialScreen : MonoBehaviour
    {
        public abstract void SetParams(params object[] optionals);
    }
}

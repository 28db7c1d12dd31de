using UnityEngine;

namespace TrainingManager.UI
{
    /// <summary>
    /// The icon of each parameter value, by the icon name the value carries.
    /// </summary>
    [System.Serializable]
    public class ToggleIconDictionary : Leap.Unity.SerializableDictionary<string, Sprite>
    {
    }
}

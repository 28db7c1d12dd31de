using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// A screen that remembers which of its objects is selected.
    /// </summary>
    public interface IScreenHasSelectableObject
    {
        GameObject firstSelectableObject { get; set; }
        GameObject lastSelectedObject { get; set; }
        GameObject defaultSelectedObjectInScreen { get; set; }
        GameObject lastSelectedObjectInScreen { get; }
    }
}

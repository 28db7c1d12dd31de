using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The station's screen layout, loaded from Resources by the path the configuration names.
/// </summary>
public class ScreensConfiguration : ScriptableObject
{
    public List<ScreenConfiguration> screens = new List<ScreenConfiguration>();
}

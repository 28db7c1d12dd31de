using UnityEngine;

/// <summary>
/// Base of the setting assets that the configuration hands out.
/// </summary>
public class ConfigurableSetting : ScriptableObject
{
    /// <summary>
    /// Where the assets that a setting leaves unused are put out of sight.
    /// </summary>
    public Vector3 unusedAssetsPosition;
}

using System;
using UnityEngine;

/// <summary>
/// One screen of the station: the display it goes to, its resolution and its place.
/// </summary>
[Serializable]
public class ScreenConfiguration
{
    public enum ScreenPosition
    {
        Main,
        Left,
        Right,
        Eyes,
    }

    public int displayIndex;
    public Vector2 resolution;
    public ScreenPosition screenPosition;
}

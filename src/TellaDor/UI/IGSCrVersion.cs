using System;

namespace TellaDor.UI
{
    /// <summary>
    /// Which in-game screens to build: the flat one, the headset one, or both.
    /// </summary>
    [Flags]
    public enum IGSCrVersion
    {
        v2D = 1,
        vVR = 2
    }
}

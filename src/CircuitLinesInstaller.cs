using System;

/// <summary>
/// The training manager editor's circuit lines installer: its settings type.
/// </summary>
public class CircuitLinesInstaller
{
    [Serializable]
    public class CircuitLineSettings
    {
    }
}

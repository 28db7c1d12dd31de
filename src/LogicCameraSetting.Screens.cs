using System.Collections.Generic;

/// <summary>
/// The screens a logic camera renders to, one camera per screen and layer.
/// </summary>
public partial class LogicCameraSetting
{
    public List<ScreenConfiguration> ScreenConfigurations = new List<ScreenConfiguration>();
}

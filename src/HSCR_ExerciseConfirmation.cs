using TellaDor.HUD;

/// <summary>
/// The exercise confirmation screen is prior to the loading.
/// 
/// Ref: 0065-TCCS-SGR.SERVICES.FINSR-S02
/// </summary>
public class HSCR_ExerciseConfirmation : AbstractHScreen
{
    /// <summary>
    /// Set per screen instance, unlike the student info screen, which always shows the background.
    /// </summary>
    public bool ShowMonitorBackground;

    public override void ShowScreen(object screenData)
    {
        base.ShowScreen(screenData);
    }

    public override bool MustShowMonitorBackground()
    {
        return ShowMonitorBackground;
    }

    public override string GetMaterialBackgroundName()
    {
        // Must match a material name in HUDMonitor.layerMaterials (case ignored) for the
        // background effect to apply.
        return "mat_background";
    }
}

using TellaDor.HUD;

/// <summary>
/// The name is a legacy from SimEscar.
/// Originaly this HProxyScreen load the next Maneuver Screen.
/// </summary>
public class HSCR_StudentInfo : AbstractHScreen
{
    // ShowScreen deve ser o metodo principal para extender
    // Contudo, manter a assinatura para uso do SCreen 
    // process antigo
    public override void ShowScreen(object screenData)
    {
        base.ShowScreen(screenData);        
    }

    public override bool MustShowMonitorBackground()
    {
        // This screen always requests the monitor background.
        return true;
    }

    public override string GetMaterialBackgroundName()
    {
        // Same material key as the confirmation screen; a rename has to match the monitor's
        // material list.
        return "mat_background";
    }
}

/// <summary>
/// How a HUD monitor shows its backgrounds: the active one, the passive one with the logo, or
/// nothing.
/// </summary>
public enum BackgroundStates
{
    Active,
    Passive,
    Inactive
}

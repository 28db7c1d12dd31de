/// <summary>
/// Input action ids of the vehicle buttons that the sound managers listen to.
/// </summary>
public enum Inputs
{
    BUTTON_SIREN = 670,
    BUTTON_BUTTON_SIGNAL_LEFT = 673,
    BUTTON_BUTTON_SIGNAL_RIGHT = 674
}

/// <summary>
/// The ignition key positions as the data bus's IgnitionKey value holds them.
/// </summary>
public static class IgnitionStateType
{
    public const int Off = -1;
    public const int Accessories = 0;
}

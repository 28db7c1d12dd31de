namespace VehicleDynamics
{
    /// <summary>
    /// A snow plough blade: how far it is turned and how high it clears.
    /// </summary>
    public interface IBlade
    {
        float TurnPercentage { get; }
        float AffectedHeight { get; }
    }
}

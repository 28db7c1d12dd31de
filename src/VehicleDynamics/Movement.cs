namespace VehicleDynamics
{
    /// <summary>
    /// The fork's current movement.
    /// </summary>
    public enum Movement
    {
        UP,
        DOWN,
        R,
        L,
        PITCH_UP,
        PITCH_DOWN
    }
}

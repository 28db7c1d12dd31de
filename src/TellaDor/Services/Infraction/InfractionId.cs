namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// The driving faults the simulator detects; the number is the fault's id in the reports.
    /// </summary>
    public enum InfractionId
    {
        Collision = 1,
        InstructorCollision = 2,
        ConeCollision = 3,
        SecurityBelt = 4
    }
}

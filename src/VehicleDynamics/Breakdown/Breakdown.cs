namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// One breakdown of the vehicle, told to the breakdown controller's listeners.
    /// </summary>
    public class Breakdown
    {
        public Id Id { get; private set; }
        public bool IsBrokenDown { get; set; }

        public Breakdown(Id id)
        {
            Id = id;
        }
    }
}

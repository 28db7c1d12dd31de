namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// One breakdown of the vehicle, told to the breakdown controller's listeners.
    /// </summary>
    public class Breakdown
    {
        public Id Id { get; private set; }
        public bool IsBrokenDown { get; set; }
        /// <summary>
        /// The localization key of the breakdown's text: its id's name.
        /// </summary>
        public string Locution => Id.ToString();

        public Breakdown(Id id)
        {
            Id = id;
        }
    }
}

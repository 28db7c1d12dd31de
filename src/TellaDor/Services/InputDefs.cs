namespace TellaDor.Services
{
    /// <summary>
    /// Input action ids of the rear-view mirrors' adjustment: cycle the mirror being adjusted,
    /// randomize and check the mirrors' regulation, and the two adjustment axes.
    /// </summary>
    public static class InputDefs
    {
        public const int CHANGE_REARVIEW = 460;
        public const int RANDOMIZE_REARVIEW = 461;
        public const int CHECK_REARVIEW = 462;
        public const int REARVIEW_XAXIS = 463;
        public const int REARVIEW_YAXIS = 464;
    }
}

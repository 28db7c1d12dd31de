namespace TellaDor
{
    /// <summary>
    /// The identity of this simulator's hardware, sent with crash reports.
    /// </summary>
    public class SimulatorInfo
    {
        public string HWID;
        public string SerialNumber;
    }
}

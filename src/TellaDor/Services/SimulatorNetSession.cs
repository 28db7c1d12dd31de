namespace TellaDor.Services
{
    /// <summary>
    /// A simulator found on the network: its serial number, address and port, its trainee, its
    /// status and its row in the instructor's list.
    /// </summary>
    public class SimulatorNetSession
    {
        public string SerialNumber;
        public string Address;
        public int Port;
        public Student Student;
        public string Status;
        public int RowIndex;
    }
}

// Stand-in for the SMKCOM crash-log client: a network reporting service that can't be had here; it writes the report to the log instead (stand-in, not the vendor's code).
namespace SMKCOM
{
    public static class LOG
    {
        public static void sendLog(string serialNumber, string hwid, string type, string message, string timestamp, string group, bool isError)
        {
            UnityEngine.Debug.Log("[Crash log] " + type + " " + group + " " + timestamp + ": " + message);
        }
    }
}

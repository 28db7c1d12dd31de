// Stand-in for the Cerberus licence client (a licence server): no server is reachable, so every
// check is refused and no hardware id or serial number is known.
namespace TellaDor.Services.Simfleet
{
    public class Cerberus : ICerberus
    {
        private const int Refused = 1;
        private const string RefusedMessage = "Licence server not available: licence refused";

        public bool isOK(int code) => false;
        public bool isOKNoActive(int code) => false;
        public string WriteCheckSimRequest() => "<CheckSim/>";
        public string WriteCheckSimLauncherRequest() => "<CheckSimLauncher/>";
        public string CheckSim(string request) => string.Empty;
        public int ReadCheckSimResponse(string response) => Refused;
        public string GetReturnMessagefromCHECKSIM() => RefusedMessage;
        public AuthenticationType GetAuthenticationType() => AuthenticationType.None;
        public bool isBatch() => false;
        public bool IsExecutionAllowed() => false;
        public bool IsUpdateAllowed() => false;
        public string GetHWID() => string.Empty;
        public int ReadGetHWIDResponse(string response) => Refused;
        public string GetReturnMessagefromHWID() => RefusedMessage;
        public string GetHWIDfromHWID() => string.Empty;
        public string GetSerial() => string.Empty;
        public int ReadGetSerialNumberResponse(string response) => Refused;
        public string GetReturnMessagefromSerialNumber() => RefusedMessage;
        public string GetSerialNumberfromSerialNumber() => string.Empty;
    }
}

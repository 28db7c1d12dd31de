/*
 * Declares members only, with no behaviour of its own: the request writers and CheckSim return
 * strings, each Read...Response method takes a response string and returns an int code, and isOK
 * and isOKNoActive take such a code and answer with a bool.
 */
namespace TellaDor.Services.Simfleet
{
    /// <summary>
    /// The licence client: writes the licence-server requests, sends them and reads the answers.
    /// </summary>
    public interface ICerberus
    {
        bool isOK(int code);
        bool isOKNoActive(int code);
        string WriteCheckSimRequest();
        string WriteCheckSimLauncherRequest();
        string CheckSim(string request);
        int ReadCheckSimResponse(string response);
        string GetReturnMessagefromCHECKSIM();
        AuthenticationType GetAuthenticationType();
        bool isBatch();
        bool IsExecutionAllowed();
        bool IsUpdateAllowed();
        string GetHWID();
        int ReadGetHWIDResponse(string response);
        string GetReturnMessagefromHWID();
        string GetHWIDfromHWID();
        string GetSerial();
        int ReadGetSerialNumberResponse(string response);
        string GetReturnMessagefromSerialNumber();
        string GetSerialNumberfromSerialNumber();
    }
}

using UnityEngine;

namespace TellaDor.Login
{
    public interface IExtendedLoggergerinFsmFactory
    {
        GameObject CreateLoginFSM(string product, string country);
        GameObject CreateLoginFSM();
    }
}

/*
 * Callback signature that reports a service that failed, with a group, a code and a message.
 */
namespace TellaDor.Services.Patterns
{
    public delegate void ServiceInitializationFailed(IService service, int group, int code, string message);
}

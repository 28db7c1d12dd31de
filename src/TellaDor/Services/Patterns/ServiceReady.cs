/*
 * Callback signature that receives the service that has become ready.
 */
namespace TellaDor.Services.Patterns
{
    public delegate void ServiceReady(IService service);
}

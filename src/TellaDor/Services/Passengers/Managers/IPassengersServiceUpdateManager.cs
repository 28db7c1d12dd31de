/*
 * Contract for a passengers manager that is driven by a repeated update call.
 */
namespace TellaDor.Services.Passengers.Managers
{
    public interface IPassengersServiceUpdateManager
    {
        void OnUpdate();
    }
}

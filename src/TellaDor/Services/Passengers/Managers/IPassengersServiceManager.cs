/*
 * Contract for a passengers manager with a start step and a finish step.
 */
namespace TellaDor.Services.Passengers.Managers
{
    public interface IPassengersServiceManager
    {
        void Init();
        void Finish();
    }
}

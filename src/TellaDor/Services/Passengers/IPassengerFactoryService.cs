/*
 * Scene service contract that hands out a passenger descriptor for a passenger type and destroys
 * one.
 */
namespace TellaDor.Services.Passengers
{
    public interface IPassengerFactoryService : ISceneService
    {
        PassengerDescriptor AcquirePropPassenger(PassengerType type);
        void DestroyPassenger(PassengerDescriptor passenger);
    }
}

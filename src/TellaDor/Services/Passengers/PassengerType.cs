/*
 * Kinds of passenger that the factory service can be asked for.
 */
namespace TellaDor.Services.Passengers
{
    public enum PassengerType
    {
        Common,
        Handicapped
    }
}

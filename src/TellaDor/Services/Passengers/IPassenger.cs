/*
 * Contract for a passenger that can take a place and give it back.
 */
namespace TellaDor.Services.Passengers
{
    public interface IPassenger
    {
        void ReservePlace(Place place);
        void ReleasePlace();
    }
}

/*
 * Declares a heavy-load mode that can be switched on or off and queried.
 */
namespace VehicleDynamics
{
    public interface IHeavyLoadMode
    {
        bool IsActive { get; }
        void SetActive(bool enable);
    }
}

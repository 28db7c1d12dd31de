/*
 * Declares a kickstand that can be mounted or unmounted and queried.
 */
namespace VehicleDynamics
{
    public interface IKickstand
    {
        bool IsMounted { get; }
        void Mount(bool isMounted);
    }
}

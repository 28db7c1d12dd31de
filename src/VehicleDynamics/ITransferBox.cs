/*
 * Raises a parameterless event when the transfer box becomes engaged.
 */
namespace VehicleDynamics
{
    public interface ITransferBox
    {
        event System.Action OnTransferBoxEngaged;
    }
}

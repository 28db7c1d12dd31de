/*
 * The three transfer positions, matching ITransfer's SetTwoH, SetFourH and SetFourL switches.
 */
namespace VehicleDynamics
{
    public enum TransferState
    {
        TwoH,
        FourH,
        FourL
    }
}

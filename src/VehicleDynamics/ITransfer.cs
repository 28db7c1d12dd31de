/*
 * Declares transfer controls: a TransferState or separate TwoH, FourH and FourL switches,
 * differential block, and chains with their own event.
 */
namespace VehicleDynamics
{
    public interface ITransfer
    {
        event System.Action OnChains;
        void SetTransferInput(TransferState transferInput);
        void SetDifferentialBlock(bool blockInput);
        void SetTwoH(bool twoH);
        void SetFourH(bool fourH);
        void SetFourL(bool fourL);
        void SetChains();
    }
}

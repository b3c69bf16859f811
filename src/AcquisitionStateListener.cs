/*
 * Callback contract receiving acquisition state changes and a closing notice.
 */
namespace ralsalio.prinora.api
{
    public interface AcquisitionStateListener
    {
        void StateChanged(AcquisitionState i__State);
        void Closing();
    }
}

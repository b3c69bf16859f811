/*
 * Callback contract receiving live images with their descriptor and live data, plus a closing
 * notice.
 */
namespace ralsalio.prinora.api
{
    public interface LiveListener
    {
        void Live(AcquisitionDescriptor i__CorrespondingItem, Image i__Image, LiveData i__LiveData);
        void Closing();
    }
}

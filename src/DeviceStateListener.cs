/*
 * Callback contract receiving device state changes by ID and a closing notice.
 */
namespace ralsalio.prinora.api
{
    public interface DeviceStateListener
    {
        void StateChanged(string i__DeviceID, DeviceState i__DeviceState);
        void Closing();
    }
}

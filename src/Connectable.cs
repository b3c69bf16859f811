/*
 * Contract for objects that attach to an Acquisition and later detach.
 */
namespace ralsalio.prinora.api
{
    public interface Connectable
    {
        void Connect(Acquisition acquisition);
        void Disconnect();
    }
}

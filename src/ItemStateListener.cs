/*
 * Callback contract receiving batches of item state data and a closing notice.
 */
using System.Collections.Generic;

namespace ralsalio.prinora.api
{
    public interface ItemStateListener
    {
        void StateChanged(List<ItemStateData> items);
        void Closing();
    }
}

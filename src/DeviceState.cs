/*
 * Enumerates device states passed to DeviceStateListener, including dirty and error.
 */
namespace ralsalio.prinora.api {

public enum DeviceState {
  CONNECTED,
  DISCONNECTED,
  DIRTY,
  DEVICE_ERROR
}

}

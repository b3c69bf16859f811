/*
 * Enumerates acquisition states, from waiting for start to completed or aborted.
 */
namespace ralsalio.prinora.api {
  public enum AcquisitionState {
    WAITING_FOR_START,
    CAPTURING_DATA,
    PROCESSING,
    WAITING_FOR_ACTION,
    COMPLETED,
    ABORTED
  }
}

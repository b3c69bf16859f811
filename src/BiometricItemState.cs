/*
 * Enumerates per-item biometric states: acquisition progress, unavailability, and bypassable or
 * unbypassable failures.
 */
namespace ralsalio.prinora.api {

public enum BiometricItemState {
  OUT_OF_SCENARIO,
  UNACQUIRED,
  OK,
  UNAVAILABLE_PERMANENTLY,
  UNAVAILABLE_TEMPORARLY,
  IN_ACQUISITION,
  IN_PROCESS,
  KO_BYPASSABLE,
  KO_UNBYPASSABLE,
  KO_BYPASSED
}

}

/*
 * Enumerates placement feedback: OK, or the direction or diagonal combination by which the
 * placement is off.
 */
namespace ralsalio.prinora.api {

public enum PlacementInformation {
  PLACEMENT_OK,
  PLACEMENT_TOO_HIGH,
  PLACEMENT_TOO_LOW,
  PLACEMENT_TOO_LEFT,
  PLACEMENT_TOO_RIGHT,
  PLACEMENT_TOO_HIGH_AND_RIGHT,
  PLACEMENT_TOO_HIGH_AND_LEFT,
  PLACEMENT_TOO_LOW_AND_RIGHT,
  PLACEMENT_TOO_LOW_AND_LEFT
}

}

/*
 * Immutable pairing of a biometric item type with its new state, built by Acquisition's item-state
 * adapter for each modified item.
 */
namespace ralsalio.prinora.api {
public class ItemStateData
{
	public ItemStateData(BiometricItemType type, BiometricItemState state)
	{
		this.type = type;
		this.state = state;
	}

	public BiometricItemType GetType() { return type; }

	public BiometricItemState GetState() { return state; }

	private BiometricItemType type;

	private BiometricItemState state;
}

}

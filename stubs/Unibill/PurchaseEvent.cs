// Stand-in for Unibill's PurchaseEvent: the item a completed purchase bought.
public class PurchaseEvent
{
	public readonly PurchasableItem PurchasedItem;

	public PurchaseEvent(PurchasableItem item)
	{
		PurchasedItem = item;
	}
}

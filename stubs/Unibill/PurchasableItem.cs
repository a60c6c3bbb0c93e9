// Stand-in for Unibill's PurchasableItem: an item known by its id; with no store it has no localized price (null).
public class PurchasableItem
{
	public readonly string Id;
	public readonly string localizedPriceString;

	public PurchasableItem(string id)
	{
		Id = id;
	}
}

// Stand-in for Unibill's Unibiller (billing): there is no store. Initialise reports ready, every purchase fails unpaid,
// a restore restores nothing, and only RecordPurchaseForTest (for tests) records a purchase.
using System;
using System.Collections.Generic;

public static class Unibiller
{
	static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
	static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

	public static Action<UnibillState> onBillerReady;
	public static Action<bool> onTransactionsRestored;
	public static Action<PurchasableItem> onPurchaseCancelled, onPurchaseFailed;
	public static Action<PurchaseEvent> onPurchaseCompleteEvent;

	public static bool Initialised { get; private set; }

	public static void Initialise()
	{
		Initialised = true;
		onBillerReady?.Invoke(UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		PurchasableItem item;
		if (!items.TryGetValue(id, out item)) items[id] = item = new PurchasableItem(id);
		return item;
	}

	public static void initiatePurchase(string id)
	{
		onPurchaseFailed?.Invoke(GetPurchasableItemById(id));
	}

	public static int GetPurchaseCount(string id)
	{
		int n;
		purchases.TryGetValue(id, out n);
		return n;
	}

	public static void restoreTransactions()
	{
		onTransactionsRestored?.Invoke(true);
	}

	// For tests only: records a purchase of id and reports it complete.
	public static void RecordPurchaseForTest(string id)
	{
		purchases[id] = GetPurchaseCount(id) + 1;
		onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(GetPurchasableItemById(id)));
	}
}

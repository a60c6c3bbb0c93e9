/*
 * Keeps one persistent object that wires Unibiller's events to logging handlers and starts
 * Unibiller. StaticInitializer calls CreateSingleton, which makes an object kept across scene
 * loads and adds this component. Its Awake subscribes the handlers and then calls
 * Unibiller.Initialise. OnDestroy unsubscribes, and clears Singleton only when this instance is
 * the one stored.
 */
using UnityEngine;

public class UnibillHelper : MonoBehaviour
{

	public static UnibillHelper Singleton {
		get;
		private set;
	}
	
	protected static void CreateSingleton ()
	{
		// Repeated calls do nothing while an instance exists; once it is destroyed, Singleton is
		// null again and a new one is made.
		if (Singleton == null) {
			var GO = new GameObject ("UnibillHelperRigging");
			DontDestroyOnLoad (GO);
			// Awake runs inside AddComponent, so handlers are registered and Unibiller started
			// before Singleton is assigned.
			Singleton = GO.AddComponent<UnibillHelper> ();
		}
	}
	
	public static void StaticInitializer ()
	{ // used to force static initializer to run, and thus add the singleton.
		CreateSingleton ();
	}

	void Awake ()
	{
		InitCallbacksAndUnibiller ();
	}
	
	void OnDestroy ()
	{
		UnregisterCallbacks ();
		if (this == Singleton) 
			Singleton = null;
	}

	private void RegisterCallbacks ()
	{
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onPurchaseCancelled;
		Unibiller.onPurchaseFailed += onPurchaseFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchaseCompleteEvent;
	}
	
	private void UnregisterCallbacks ()
	{
		Unibiller.onBillerReady -= onBillerReady;
		Unibiller.onTransactionsRestored -= onTransactionsRestored;
		Unibiller.onPurchaseCancelled -= onPurchaseCancelled;
		Unibiller.onPurchaseFailed -= onPurchaseFailed;
		Unibiller.onPurchaseCompleteEvent -= onPurchaseCompleteEvent;
	}

	private void InitCallbacksAndUnibiller ()
	{
		// Handlers go first so that events raised once initialisation starts already reach them.
		RegisterCallbacks ();
		Unibiller.Initialise (); // call this last, after everything else has been init'd
	}

	private void onBillerReady (UnibillState result)
	{
		Debug.Log ("onBillerReady:" + result);
	}

	private void onTransactionsRestored (bool success)
	{
		Debug.Log ("onTransactionsRestored restored." + success);
	}

	/// Item purchases cancelled by the user.
	private void onPurchaseCancelled (PurchasableItem item)
	{
		Debug.Log ("onPurchaseCancelled: " + item.Id);
	}

	/// Item purchase failed. 
	private void onPurchaseFailed (PurchasableItem item)
	{
		Debug.Log ("onPurchaseFailed: " + item.Id);
	}

	private void onPurchaseCompleteEvent (PurchaseEvent purchaseEvent)
	{
		Debug.Log ("onPurchaseCompleteEvent: " + purchaseEvent.PurchasedItem.Id);
	}

	/// <summary>
	/// Nothing is returned here; any outcome arrives through the subscribed handlers.
	/// </summary>
	public static void PurchaseItem(string purchaseId)
	{
		Unibiller.initiatePurchase(purchaseId);
	}
	
	
	public static void RestorePurchases()
	{
		Unibiller.restoreTransactions();
	}
}

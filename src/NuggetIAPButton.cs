/*
 * Sells nuggets or one-time unlocks through Unibiller. On enable it shows the store's localized
 * price and greys itself out if its unlock is already recorded in PizzaPrefs. A click in the
 * editor grants the reward directly. On a device, a click subscribes to the purchase events,
 * starts the purchase and sets ProcessingTransaction, which stops repeat purchases until a
 * completion for this iapID, or any failure or cancellation, clears it. giveMoney adds gold,
 * records unlock flags, saves, and deactivates this button and relatedButton.
 */
using UnityEngine;

/// <summary>
/// Wrapper for IAP button to enable connection between onClick and Unibiller calls
/// </summary>
public class NuggetIAPButton : MonoBehaviour {

    public string iapID;
    public int nuggetsToAdd;
    public bool isBundle;
    public bool isMetalDetector;

    public UILabel costLabel;
    public NuggetIAPButton relatedButton; // So bundle can disable purchase nuggets, etc.
    bool deactivated;
    /// <summary>
    /// While true, further clicks only log a warning.
    /// </summary>
    protected bool ProcessingTransaction = false;

    void Awake()
    {
        // The restore handler stays attached for the object's whole lifetime, unlike the purchase
        // handlers, which are attached only for one transaction.
        Unibiller.onTransactionsRestored += HandleonTransactionsRestored;
    }

    void OnDestroy()
    {
        Unibiller.onTransactionsRestored -= HandleonTransactionsRestored;
    }

    void OnEnable()
    {
        UpdateCostLabelFromStorePrice();
        checkToDeactivate();
    }

    void UpdateCostLabelFromStorePrice()
    {
        // The store is not queried in the editor, so the label keeps its existing text there.
        if (Application.isEditor)
        {
            return;
        }

        PurchasableItem item = Unibiller.GetPurchasableItemById(iapID);

        string price = item.localizedPriceString;

        if (price != null)
        {
            setCostLabel(price);
        }
        else
        {
            setCostLabel("...");
        }
    }

    void OnClick()
    {
        // A deactivated button plays a null sound and sells nothing.
        if (deactivated)
        {
            JalvazoAudio.PlayAndForget("HUDNull");
            return;
        }

        if (Application.isEditor)
        {

            giveMoney();
        }
        else if (Unibiller.Initialised)
        {
            if (!ProcessingTransaction)
            {
                RegisterUnibillTransactionCallbacks();
                ProcessingTransaction = true;
                Unibiller.initiatePurchase(iapID);
                Debug.Log("Calling initiatePurchase for iapID:(" + iapID + ")");
            }
            else
            {
                Debug.LogWarning("Already Processing transaction for this purchase type, please wait");
            }
        }
        else
        {
            Debug.LogWarning("Unibiller isn't initialized, can't process transaction");
        }

    }
    void RegisterUnibillTransactionCallbacks()
    {

        if (Unibiller.Initialised)
        {

            Unibiller.onPurchaseCancelled += HandleonPurchaseCancelled;
            Unibiller.onPurchaseFailed += HandleonPurchaseFailed;
            Unibiller.onPurchaseCompleteEvent += HandleonPurchaseCompleteEvent;

        }


    }

    void UnregisterUnibillTransactionCallbacks()
    {
        Unibiller.onPurchaseCancelled -= HandleonPurchaseCancelled;
        Unibiller.onPurchaseFailed -= HandleonPurchaseFailed;
        Unibiller.onPurchaseCompleteEvent -= HandleonPurchaseCompleteEvent;

    }
    void HandleonPurchaseCompleteEvent(PurchaseEvent purchEvent)
    {
        // Every button with a pending purchase receives each completion. Only the one whose iapID
        // matches unregisters and pays out, while the others keep waiting.
        if (purchEvent.PurchasedItem.Id == iapID)
        {
            Debug.Log("Completed purchase for item:" + purchEvent.PurchasedItem.Id);
            UnregisterUnibillTransactionCallbacks();
            ProcessingTransaction = false;
            giveMoney();

        }
        else
        {
            Debug.Log("Completed purchase for unrecognized item:" + purchEvent.PurchasedItem.Id + " in button for:" + iapID);
        }
    }

    void HandleonPurchaseFailed(PurchasableItem item)
    {
        Debug.Log("Failed purchase for item:" + item.Id);
        UnregisterUnibillTransactionCallbacks();
        ProcessingTransaction = false;
    }

    void HandleonPurchaseCancelled(PurchasableItem item)
    {
        Debug.Log("Cancelled purchase for item:" + item.Id);
        UnregisterUnibillTransactionCallbacks();
        ProcessingTransaction = false;
    }

    void HandleonTransactionsRestored(bool success)
    {
        // Only one-time unlocks are restored; consumable nuggets are not re-granted
        if (!success || !(isBundle || isMetalDetector))
        {
            return;
        }

        // Checking the local flags first means an unlock already recorded is not granted again.
        // Otherwise it is granted when the store reports at least one purchase.
        checkToDeactivate();

        if (!deactivated && Unibiller.GetPurchaseCount(iapID) >= 1)
        {
            giveMoney();

        }

    }

    /// <summary>
    /// A flag value of 1 means owned. A button marked both as a bundle and as a metal detector
    /// checks both flags.
    /// </summary>
    public void checkToDeactivate()
    {
        if (isBundle)
        {
            if (PizzaPrefs.GetInt("FarmBundle", 0) == 1)
            {
                deactivateMe();
            }
        }

        if (isMetalDetector)
        {
            if (PizzaPrefs.GetInt("MetalDetector", 0) == 1)
            {
                deactivateMe();
            }
        }
    }

    /// <summary>
    /// Tints the sprite with UIButtonColor's pressed colour and disables that component, so the
    /// button stops reacting visually. The flag makes OnClick refuse. It needs both components on
    /// the same object.
    /// </summary>
    public void deactivateMe()
    {
        deactivated = true;
        UIButtonColor button = GetComponent<UIButtonColor>();
        GetComponent<UISprite>().color = button.pressed;
        button.enabled = false;
    }
    /// <summary>
    /// Gold is added for every purchase type, including unlocks. The bundle also sets the
    /// MetalDetector flag, so a metal detector button sees itself as owned at its next check.
    /// </summary>
    void giveMoney()
    {
        PlayerValues.addGold(nuggetsToAdd);
        if (isMetalDetector)
        {
            PizzaPrefs.SetInt("MetalDetector", 1);
            deactivateMe();
        }
        if (isBundle)
        {
            PizzaPrefs.SetInt("FarmBundle", 1);
            // Unlock characters
            PizzaPrefs.SetInt("FHero_CaptainBulk", 1);
            PizzaPrefs.SetInt("FHero_DrillSarge", 1);
            PizzaPrefs.SetInt("FHero_Cherub", 1);
            PizzaPrefs.SetInt("FHero_DoctorDoogie", 1);
            PizzaPrefs.SetInt("FHero_MadScientist", 1);
            // Unlock metal detector
            PizzaPrefs.SetInt("MetalDetector", 1);
            deactivateMe();
        }
        PizzaPrefs.SaveToDisk();
        // relatedButton is deactivated after every grant, including consumable nugget purchases.
        if (relatedButton != null)
        {
            relatedButton.deactivateMe();
        }
    }

    void setCostLabel(string s)
    {
        costLabel.text = s;
    }
}

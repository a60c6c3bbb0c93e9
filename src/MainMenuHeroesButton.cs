/*
 * Buy-or-select button for one hero, owned when PizzaPrefs holds 1 under playerPref. refresh picks
 * one of four looks: buyable with the gold cost, owned and disabled, selectable, or deselect when
 * this hero is already active during selection. A click either buys with gold or, while the heroes
 * menu is in selecting mode, switches the active hero and returns to the level select.
 */
using UnityEngine;

public class MainMenuHeroesButton : MonoBehaviour {
	public MainMenuHeroesSubmenu subMenu;
	public string playerPref;
	public bool isOwned;
	public UISprite background;
	public UISprite goldIcon;
	public UILabel cost;
	public UILabel purchasedText;
	public string iapID;
	public int goldCost;
	
	private void Awake(){
	}
	
	void OnDestroy()
	{
	}

	void OnEnable()
	{
		refresh();
	}
	
	void OnClick()
	{
		if (isOwned)
		{
			if (MainMenuHeroesMenu.isSelecting)
			{
				JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
				// Clicking the already active hero clears the choice, and any other owned hero
				// becomes active; selection mode ends either way.
				if (PersistentData.activeHero == subMenu.farmHero)
                {
                    MainMenuLevelSelect.instance.selectHero(PersistentData.FarmHero.None);
                }
				else
                {
                    MainMenuLevelSelect.instance.selectHero(subMenu.farmHero);
                }
				MainMenuHeroesMenu.isSelecting = false;
				MainMenuUI.mainMenuUi.backToLevelSelected();
				return;
			}
			// Owned while not selecting: the click only plays the HUDNull sound.
			JalvazoAudio.PlayAndForget("HUDNull");
			return;
		}
		
		// Gold equal to the cost is enough: 100 gold buys a hero costing 100 and leaves 0.
		if (PlayerValues.getGold() >= goldCost)
		{
			PlayerValues.removeGold(goldCost);
			giveStuffAndRefresh();
		}
		else
		{
			JalvazoAudio.PlayAndForget("HUDNull");
			return;
		}
		JalvazoAudio.PlayAndForget("HUDConfirm");
	}

	void updateIsOwnedFromIapPurchaseHistory()
	{	
	}
	
	void giveStuffAndRefresh()
	{
		// The flag is written to disk at once, then refresh reads it back and shows the owned or
		// selectable look.
		PizzaPrefs.SetInt(playerPref, 1);
		PizzaPrefs.SaveToDisk();
		refresh();
	}
	
	public void refresh()
	{
		// Any stored value other than 1, including the default 0 for a missing key, means not
		// owned.
		isOwned = (PizzaPrefs.GetInt(playerPref, 0) == 1);
		
		if (isOwned)
		{
			if (MainMenuHeroesMenu.isSelecting)
			{
				if (PersistentData.activeHero == subMenu.farmHero)
				{
					makeSelectableNone();
				}
				else
				{
					makeSelectable();
				}
			}
			else
			{
				showOwned();
			}
		}
		else
		{
			makeAvailable();
		}
	}
	
	public void makeAvailable()
	{
		this.collider.enabled = true;
		this.background.color = Color.white;
		this.GetComponent<UIButtonColor>().defaultColor = Color.white;
		UpdateCostLabelFromStorePrice();
	}
	
	public void showOwned()
	{
		this.collider.enabled = false;
		cost.text = Language.Get("purchased", "General Strings");
		this.background.color = Color.gray;
		this.GetComponent<UIButtonColor>().defaultColor = Color.gray;
		goldIcon.gameObject.SetActive(false);
	}
	
	public void makeSelectable()
	{
		this.collider.enabled = true;
		this.background.color = Color.white;
		this.GetComponent<UIButtonColor>().defaultColor = Color.white;
		cost.text = Language.Get("selectHero", "General Strings");
		goldIcon.gameObject.SetActive(false);
	}

	public void makeSelectableNone()
	{
		this.collider.enabled = true;
		this.background.color = Color.white;
		this.GetComponent<UIButtonColor>().defaultColor = Color.white;
		cost.text = Language.Get("deselect", "General Strings");
		goldIcon.gameObject.SetActive(false);
	}

	public void disown()
	{
		// Clears the stored flag without writing to disk; refresh runs even when the hero was not
		// owned.
		if(isOwned)
		{
			PizzaPrefs.SetInt(playerPref, 0);
			isOwned = false;
		}
		refresh();
	}
	
	public void setCostLabel(string newText){
		this.cost.text = newText;
	}
	
	void UpdateCostLabelFromStorePrice()
	{
		// Shows goldCost as plain digits with the gold icon, which showOwned and the selectable
		// looks hide again.
		setCostLabel(string.Empty + goldCost);
		goldIcon.gameObject.SetActive(true);
	}
	
	
	private void RegisterUnibillTransactionCallbacks()
	{

	}
	
	private void UnregisterUnibillTransactionCallbacks()
	{

	}
}

/*
 * Shop screen for five power-ups bought with gold. Each owned count is stored in PizzaPrefs.
 * refresh reloads the counts, writes the count, cost and gold labels, and greys out each button
 * unless both its tutorial gate and the player's gold allow that purchase. ButtonPressed checks
 * the tutorial gate, calls the matching buy method, and on success flags that a power-up was
 * bought and completes the purchase tutorial step. Each buy method re-checks gold, deducts the
 * cost, increments and stores the count, refreshes and saves prefs to disk.
 */
using UnityEngine;

// this relys on UIButton Color to get its colors
// Needs to be setup properly in the prefab and these values are never set in code.
// pressed - Buttons can not be pressed color
// defaultColor - Buttons can be pressed color

public class MainMenuPowerUpsMenu : MonoBehaviour
{
	/// <summary>
	/// Assigned in OnEnable and cleared in OnDisable and OnDestroy, so the static Refresh only
	/// reaches an open menu.
	/// </summary>
	public static MainMenuPowerUpsMenu instance;

	public UILabel duplicatorCountLabel;
    public UILabel penCountLabel;
    public UILabel barrelOMeatCountLabel;
    public UILabel bagOMurderbuxCountLabel;
    public UILabel fatBombCountLabel;

	public UILabel duplicatorCostLabel;
    public UILabel penCostLabel;
    public UILabel barrelOMeatCostLabel;
    public UILabel bagOMurderbuxCostLabel;
    public UILabel fatBombCostLabel;

	public UISprite duplicatorButton;
	public UISprite penButton;
	public UISprite barrelButton;
	public UISprite bagButton;
	public UISprite fatBombButton;

    /// <summary>
    /// Cached copies of the prefs counts. The buy methods increment these, so refresh must run
    /// before a buy, or the stored count would restart from 0. OnEnable runs refresh.
    /// </summary>
    private int duplicatorCount;
    private int penCount;
    private int barrelOfMeatCount;
    private int bagOMurderBuxCount;
    private int fatBombCount;

    private void OnEnable()
    {
		// refresh runs before the instance is published, so the static Refresh never reaches a
		// menu that has not drawn yet.
		refresh();
		instance = this;
    }

	private void OnDisable(){
		instance = null;
	}

	private void OnDestroy(){
		instance = null;
	}

	public static void Refresh(){
		// Does nothing while no menu is open.
		if (instance != null){
			instance.refresh();
		}
	}

	/// <summary>
	/// Re-reads every count from prefs rather than trusting the cached fields, then redraws the
	/// whole screen.
	/// </summary>
	public void refresh(){
		duplicatorCount = PizzaPrefs.GetInt( "DuplicatorsOwned", 0 );
		penCount = PizzaPrefs.GetInt( "PensOwned", 0 );
		barrelOfMeatCount = PizzaPrefs.GetInt( "MeatBarrelsOwned", 0 );
		bagOMurderBuxCount = PizzaPrefs.GetInt( "MurderBuxBagsOwned", 0 );
		fatBombCount = PizzaPrefs.GetInt( "FatBombsOwned", 0 );
		
		// Counts show as "x" plus the number, for example "x3".
		duplicatorCountLabel.text = "x" + duplicatorCount;
		penCountLabel.text = "x" + penCount;
		barrelOMeatCountLabel.text = "x" + barrelOfMeatCount;
		bagOMurderbuxCountLabel.text = "x" + bagOMurderBuxCount;
		fatBombCountLabel.text = "x" + fatBombCount;
		
		duplicatorCostLabel.text = "" + PersistentData.data.DuplicatorCost;
		penCostLabel.text = "" + PersistentData.data.PenCost;
		barrelOMeatCostLabel.text = "" + PersistentData.data.BarrelOfMeatCost;
		bagOMurderbuxCostLabel.text = "" + PersistentData.data.BagOfMurderbuxCost;
		fatBombCostLabel.text = "" + PersistentData.data.FatBombCost;
		
		// Also updates the shared gold label on the main menu, since a purchase changes gold.
		MainMenuUI.mainMenuUi.goldLabel.text = PlayerValues.getGold().ToString() + "";

		// A button is usable only when both the tutorial gate and the gold check pass. A greyed
		// button takes its UIButtonColor's pressed colour and has that component disabled. A
		// usable one gets the default colour and the component re-enabled.
		if (MenuTutorials.canPurchasePen() && canBuyPen())
		{
			UIButtonColor color = penButton.GetComponent<UIButtonColor>();
			penButton.color = color.defaultColor;
			color.enabled = true;
		}
		else
		{
			UIButtonColor color = penButton.GetComponent<UIButtonColor>();
			penButton.color = color.pressed;
			color.enabled = false;
		}
		
		if (MenuTutorials.canPurchaseMurderbuxBag() && canAffordBagOfMurderbux())
		{
			UIButtonColor color = bagButton.GetComponent<UIButtonColor>();
			bagButton.color = color.defaultColor;
			color.enabled = true;
		}
		else
		{
			UIButtonColor color = bagButton.GetComponent<UIButtonColor>();
			bagButton.color = color.pressed;
			color.enabled = false;
		}
		
		if (MenuTutorials.canPurchaseMeatBarrel() && canBuyBarrelOfMeat())
		{
			UIButtonColor color = barrelButton.GetComponent<UIButtonColor>();
			barrelButton.color = color.defaultColor;
			color.enabled = true;
		}
		else
		{
			UIButtonColor color = barrelButton.GetComponent<UIButtonColor>();
			barrelButton.color = color.pressed;
			color.enabled = false;
		}
		
		if (MenuTutorials.canPurchaseFatbomb() && canBuyFatBomb())
		{
			UIButtonColor color = fatBombButton.GetComponent<UIButtonColor>();
			fatBombButton.color = color.defaultColor;
			color.enabled = true;
		}
		else
		{
			UIButtonColor color = fatBombButton.GetComponent<UIButtonColor>();
			fatBombButton.color = color.pressed;
			color.enabled = false;
		}
		
		if (MenuTutorials.canPurchaseDuplicator() && canBuyDuplicator())
		{
			UIButtonColor color = duplicatorButton.GetComponent<UIButtonColor>();
			duplicatorButton.color = color.defaultColor;
			color.enabled = true;
		}
		else
		{
			UIButtonColor color = duplicatorButton.GetComponent<UIButtonColor>();
			duplicatorButton.color = color.pressed;
			color.enabled = false;
		}
	}

    /// <summary>
    /// Two failure sounds are possible. A purchase the tutorial blocks plays HUDNull here, while a
    /// lack of gold plays HUDNull inside the buy method. A success plays HUDConfirm in the buy
    /// method and then HUDPurchase here, and refresh runs twice.
    /// </summary>
    public void ButtonPressed( string buttonName )
    {
		if ( buttonName == "BagOfMurderbuxButton" )
		{
			if( MenuTutorials.canPurchaseMurderbuxBag() )
			{
				if (buyBagOfMurderbux()){
					// Stores a flag that at least one power-up has been bought, then completes the
					// purchase tutorial step.
					PizzaPrefs.SetInt("HasBoughtPowerUp", 1);
					MenuTutorials.completeTutorialStep( MenuTutorials.TutorialType.purchasePowerUp );
					refresh();
					JalvazoAudio.PlayAndForget("HUDPurchase");
				}
			}
			else{
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if ( buttonName == "BarrelOfMeatButton" )
		{
			if( MenuTutorials.canPurchaseMeatBarrel() )
			{
				if (buyBarrelOfMeat())
				{
					PizzaPrefs.SetInt("HasBoughtPowerUp", 1);
					MenuTutorials.completeTutorialStep( MenuTutorials.TutorialType.purchasePowerUp );
					refresh();
					JalvazoAudio.PlayAndForget("HUDPurchase");
				}
			}
			else{
					JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if ( buttonName == "DuplicatorButton" )
		{
			if( MenuTutorials.canPurchaseDuplicator() )
			{
				if (buyDuplicator()){
					PizzaPrefs.SetInt("HasBoughtPowerUp", 1);
					MenuTutorials.completeTutorialStep( MenuTutorials.TutorialType.purchasePowerUp );
					refresh();
					JalvazoAudio.PlayAndForget("HUDPurchase");
				}
			}
			else{
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if ( buttonName == "FatBombButton" )
		{
			if( MenuTutorials.canPurchaseFatbomb() )
			{
				if (buyFatBomb())
				{
					PizzaPrefs.SetInt("HasBoughtPowerUp", 1);
					MenuTutorials.completeTutorialStep( MenuTutorials.TutorialType.purchasePowerUp );
					refresh();
					JalvazoAudio.PlayAndForget("HUDPurchase");
				}
			}
			else{
					JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if ( buttonName == "TempHoldingPenButton" )
		{
			if( MenuTutorials.canPurchasePen() )
			{
				if(  buyPen())
				{
					PizzaPrefs.SetInt("HasBoughtPowerUp", 1);
					MenuTutorials.completeTutorialStep( MenuTutorials.TutorialType.purchasePowerUp );
					refresh();
					JalvazoAudio.PlayAndForget("HUDPurchase");
				}
			}
			else{
					JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
    }

    public bool canBuyDuplicator()
    {
		// The same gold test the buy method uses. refresh uses it only to decide whether the
		// button is greyed.
		return PlayerValues.getGold() >= PersistentData.data.DuplicatorCost;
    }

    public bool buyDuplicator()
    {
        // Equal gold is enough. For example, 120 gold and a cost of 100 leaves 20 gold and one
        // more duplicator.
        if ( PlayerValues.getGold() >= PersistentData.data.DuplicatorCost )
        {
            PlayerValues.removeGold( PersistentData.data.DuplicatorCost );
            duplicatorCount++;
            PizzaPrefs.SetInt( "DuplicatorsOwned", duplicatorCount );
            refresh();
            // Saves to disk only after the count and the gold change are both made.
            PizzaPrefs.SaveToDisk();
			JalvazoAudio.PlayAndForget("HUDConfirm");

            return true;
        }
        JalvazoAudio.PlayAndForget("HUDNull");
        return false;
    }

    public bool canBuyPen()
    {
		return PlayerValues.getGold() >= PersistentData.data.PenCost;
    }

    public bool buyPen()
    {
        // Same steps as buyDuplicator, using the pen cost and the PensOwned key.
        if ( PlayerValues.getGold() >= PersistentData.data.PenCost )
        {
            PlayerValues.removeGold( PersistentData.data.PenCost );
            penCount++;
            PizzaPrefs.SetInt( "PensOwned", penCount );
            refresh();
            PizzaPrefs.SaveToDisk();
			JalvazoAudio.PlayAndForget("HUDConfirm");

            return true;
        }
        JalvazoAudio.PlayAndForget("HUDNull");
        return false;
    }

    public bool canBuyBarrelOfMeat()
    {
		return PlayerValues.getGold() >= PersistentData.data.BarrelOfMeatCost;
    }

    public bool buyBarrelOfMeat()
    {
        // Same steps as buyDuplicator, using the barrel cost and the MeatBarrelsOwned key.
        if ( PlayerValues.getGold() >= PersistentData.data.BarrelOfMeatCost )
        {
            PlayerValues.removeGold( PersistentData.data.BarrelOfMeatCost );
            barrelOfMeatCount++;
            PizzaPrefs.SetInt( "MeatBarrelsOwned", barrelOfMeatCount );
            refresh();
            PizzaPrefs.SaveToDisk();
			JalvazoAudio.PlayAndForget("HUDConfirm");

            return true;
        }
        JalvazoAudio.PlayAndForget("HUDNull");
        return false;
    }

    public bool canAffordBagOfMurderbux()
    {
		return PlayerValues.getGold() >= PersistentData.data.BagOfMurderbuxCost;
    }

    public bool buyBagOfMurderbux()
    {
        // Same steps as buyDuplicator, using the bag cost and the MurderBuxBagsOwned key.
        if ( PlayerValues.getGold() >= PersistentData.data.BagOfMurderbuxCost )
        {
            PlayerValues.removeGold( PersistentData.data.BagOfMurderbuxCost );
            bagOMurderBuxCount++;
            PizzaPrefs.SetInt( "MurderBuxBagsOwned", bagOMurderBuxCount );
            refresh();
            PizzaPrefs.SaveToDisk();
			JalvazoAudio.PlayAndForget("HUDConfirm");

            return true;
        }
        JalvazoAudio.PlayAndForget("HUDNull");
        return false;
    }

    public bool canBuyFatBomb()
    {
		return PlayerValues.getGold() >= PersistentData.data.FatBombCost;
    }

    public bool buyFatBomb()
    {
        // Same steps as buyDuplicator, using the fat-bomb cost and the FatBombsOwned key.
        if ( PlayerValues.getGold() >= PersistentData.data.FatBombCost )
        {
            PlayerValues.removeGold( PersistentData.data.FatBombCost );
            fatBombCount++;
            PizzaPrefs.SetInt( "FatBombsOwned", fatBombCount );
            refresh();
            PizzaPrefs.SaveToDisk();
			JalvazoAudio.PlayAndForget("HUDConfirm");

            return true;
        }
        JalvazoAudio.PlayAndForget("HUDNull");
        return false;
    }
}

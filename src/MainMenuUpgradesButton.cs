/*
 * A star-priced upgrade button: refresh reads ownership from the saved pref named playerPref,
 * checks the tutorial lock and star balance, and picks one of three looks that also set
 * isAvailable. OnClick buys only when not owned and available; disown refunds and clears the pref.
 */
using UnityEngine;

public class MainMenuUpgradesButton : MonoBehaviour {

    public MainMenuUpgradesSubmenu subMenu;

    public string playerPref;
    public bool isOwned = false;

    public int starCost = 1;

    public UISprite background;
    public UISprite starSprite;
    public UISprite checkMarkSprite;

    public UILabel cost;

    /// <summary>
    /// Set only by the three look methods, so a button never refreshed refuses clicks.
    /// </summary>
    private bool isAvailable = false;

    void OnClick()
    {
        if(isOwned || !isAvailable) { JalvazoAudio.PlayAndForget("HUDNull"); return; }

        JalvazoAudio.PlayAndForget("HUDPurchase");

        // The balance was checked when refresh last marked the button available.
        PlayerValues.removeStars(starCost);

        PizzaPrefs.SetInt(playerPref, 1);
        PizzaPrefs.SaveToDisk();
        // The whole menu refreshes so other buttons update affordability after the stars drop.
        subMenu.upgradesMenu.refresh(); //will change the frog image...
        AchievementManager.checkNewlyUnlockedAchievements();

        MenuTutorials.completeTutorialStep(MenuTutorials.TutorialType.buyTowerUpgrade);
    }

    public void refresh()
    {
        isOwned = PizzaPrefs.GetInt(playerPref, 0) == 1;

        // The tutorial lock wins even over ownership, so an owned upgrade can show the locked
        // look.
        if(!MenuTutorials.canPurchaseUpgradeOfType(subMenu.upgradeType)) { makeUnavailable(); return; }

        if (isOwned) { showOwned();}
        else if(PlayerValues.getStars() >= starCost) { makeAvailable(); }
        else { makeUnavailable(); }
    }

    public void makeUnavailable()
    {
        isAvailable = false;

        cost.text = "" + starCost;

        background.color = Color.gray;

        GetComponent<UIButtonColor>().defaultColor = Color.gray;
        NGUITools.SetActive(checkMarkSprite.gameObject, false);
        NGUITools.SetActive(starSprite.gameObject, true);
    }

    public void makeAvailable()
    {
        isAvailable = true;

        cost.text = "" + starCost;
        background.color = Color.white;

        GetComponent<UIButtonColor>().defaultColor = Color.white;
        NGUITools.SetActive(checkMarkSprite.gameObject, false);
        NGUITools.SetActive(starSprite.gameObject, true);
    }

    public void showOwned()
    {
        isAvailable = false;

        cost.text = "";
        background.color = Color.white;

        GetComponent<UIButtonColor>().defaultColor = Color.white;
        NGUITools.SetActive(checkMarkSprite.gameObject, true);
        NGUITools.SetActive(starSprite.gameObject, false);
    }

    public void disown()
    {
        // The refund happens only while owned, so a second call returns nothing.
        if(isOwned)
        {
            PizzaPrefs.SetInt(playerPref, 0);
            PlayerValues.addStars(starCost);
            isOwned = false;
        }
        refresh();
    }
}

/*
 * Treats one upgrade type's buttons as an ordered chain. refreshMenu refreshes buttons in order
 * until it reaches one that is not owned, and every later button is made unavailable, so tiers
 * open one at a time. disownMenu and hideMe serve the parent menu's reset and hiding.
 */
using UnityEngine;


public class MainMenuUpgradesSubmenu : MonoBehaviour
{

    public MenuTutorials.UpgradeType upgradeType;

    public MainMenuUpgradesMenu upgradesMenu;
    public MainMenuUpgradesButton[] buttons;

    public void refreshMenu()
    {
        bool canContinue = true;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (canContinue)
            {
                buttons[i].refresh();
                // Can only advance to next button if previous one is unlocked
                canContinue = buttons[i].isOwned;
            }
            else
            {
                buttons[i].makeUnavailable();
            }
        }
    }

    public void disownMenu()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].disown();
        }
    }

    public void hideMe()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Takes a UITweener argument so it can be hooked to a tween's callback, and ignores it.
    /// </summary>
    public void movedOffScreen(UITweener tweener)
    {
        hideMe();
    }

}

/*
 * Stores the player's gold and stars through PizzaPrefs under the keys "Gold" and "Stars". The
 * static fields only mirror the last value read or written. Each getter rereads the stored value,
 * and the add and remove methods call it first so that changes build on the saved total, then
 * write the result back.
 */
using UnityEngine;

public class PlayerValues : MonoBehaviour {
    private const int DEFAULT_STARS = 0;
    private const int DEFAULT_GOLD = 0;

    private static int gold = 0;
    private static int stars;

    public static int getGold() {
        // With no "Gold" key stored, the fallback is PersistentData.data.currentNugz, not
        // DEFAULT_GOLD.
        gold = PizzaPrefs.GetInt("Gold", PersistentData.data.currentNugz);
        return gold;
    }

    public static void setGold(int amount)
    {
        gold = amount;
        PizzaPrefs.SetInt("Gold", gold);
    }

    /// <summary>
    /// Adds to the stored total, so gold saved in an earlier session is kept.
    /// </summary>
    public static void addGold(int amount)
    {
        // Stored 50 plus 20 saves and shows 70.
        gold = getGold() + amount;
        PizzaPrefs.SetInt("Gold", gold);
        // The value is saved even when no main menu or label exists; only the display update is
        // skipped.
        if (MainMenuUI.mainMenuUi != null && MainMenuUI.mainMenuUi.goldLabel != null)
        {
            MainMenuUI.mainMenuUi.goldLabel.text = gold + "";
        }
    }

    public static void removeGold(int amount)
    {
        gold = getGold() - amount;
        PizzaPrefs.SetInt("Gold", gold);
        if (MainMenuUI.mainMenuUi != null && MainMenuUI.mainMenuUi.goldLabel != null)
        {
            MainMenuUI.mainMenuUi.goldLabel.text = gold + "";
        }
    }




    public static int getStars()
    {
        stars = PizzaPrefs.GetInt("Stars", DEFAULT_STARS);
        return stars;
    }

    public static void setStars(int amount)
    {
        stars = amount;
        PizzaPrefs.SetInt("Stars", stars);
    }

    /// <summary>
    /// Adds to the stored total, so stars saved in an earlier session are kept.
    /// </summary>
    public static void addStars(int amount)
    {
        stars = getStars() + amount;
        PizzaPrefs.SetInt("Stars", stars);
        if (MainMenuUI.mainMenuUi != null && MainMenuUI.mainMenuUi.starsLabel != null)
        {
            MainMenuUI.mainMenuUi.starsLabel.text = stars + "";
        }
    }

    public static void removeStars(int amount)
    {
        stars = getStars() - amount;
        PizzaPrefs.SetInt("Stars", stars);
        if (MainMenuUI.mainMenuUi != null && MainMenuUI.mainMenuUi.starsLabel != null)
        {
            // Removing 3 from a stored 3 gives 0, which shows as "100%" once
            // LevelList.hasGottenAllStars() holds.
            if (stars == 0 && LevelList.hasGottenAllStars())
            {
                MainMenuUI.mainMenuUi.starsLabel.text = "100%";
            }
            else
            {
                MainMenuUI.mainMenuUi.starsLabel.text = stars + "";
            }
        }
    }
}

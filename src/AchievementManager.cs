/*
 * Tracks the game's achievements, whose definitions are set in the serialized achievements array,
 * and checks them against gameplay stats, level results and stored preference flags. Awake
 * registers the static instance and restores each achievement's saved state from PizzaPrefs.
 * Callers then poll checkNewlyUnlockedAchievements, which evaluates only the achievements not yet
 * completed, unlocks and saves the ones whose conditions now hold, queues a popup for each and
 * writes prefs to disk once. When the Steam interface is present, unlocking reports the
 * achievement under its GameCenterId, and sortedAchievements orders the list for display.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    public enum AchievementType
    {
        completeGivenLevels,
        completeGivenLevelsWithoutFarmHero,
        completeGivenLevelsNoCowLost,
        earn3StarsInGivenLevels,
        earn3StarsInEveryLevel,
        earnXMurderbuxOverall,
        buildXTowersOverall,
        upgradeXTowersOverall,
        hireAndUpgradeXTimesOverall,
        visitEveryCity,
        purchaseXPercentOfFarmUpgrades,
        bringDownXSpacecraft,
        bringDownXProtestDrones,
        fullyUpgradeHiredHand,
        runOffXProtestorsOverall,
        dragInXAnimalsOverall
    }


    public enum HiredHandType
    {
        dragger,
        meatletCrew,
        prodder,
        security
    }

    [System.Serializable]
    public class Achievement
    {
        /// <summary>
        /// Used both as the localization key and as part of the PizzaPrefs keys, so renaming it
        /// loses saved progress.
        /// </summary>
        public string name;
        public string GameCenterId = string.Empty;
        public AchievementType myType;
        /// <summary>
        /// Target threshold for the counting types; for purchaseXPercentOfFarmUpgrades it is a
        /// percentage (0–100) rather than a count.
        /// </summary>
        public float x;
        /// <summary>
        /// Level identifiers used by the per-level types and ignored by the others.
        /// </summary>
        public string[] levels;
        public HiredHandType hiredHand;
        public bool isCompleted;
        /// <summary>
        /// Fraction from 0 upward; the counting types can push it past 1 when the stat exceeds x.
        /// </summary>
        public float percComplete;

        public string getLocalizedName()
        {
            return Language.Get(name, "Achievements");
        }

        public string getLocalizedDescription()
        {
            // The description key is the name with "Desc" appended, in the same "Achievements"
            // table.
            return Language.Get(name + "Desc", "Achievements");
        }

        /// <summary>
        /// Marks completion, persists it and, when the Steam interface is available, sets and
        /// stores the achievement under GameCenterId.
        /// </summary>
        public void unlock()
        {
            isCompleted = true;
            saveAchievement();

            Debug.Log("chievo!! " + GameCenterId);

            if (Steamworks.SteamInterface != null)
            {
                Steamworks.SteamInterface.Stats.SetAchievement(GameCenterId);
                Steamworks.SteamInterface.Stats.StoreStats();
            }
        }

        public void UpdateGameCenterPercCompleteProgress()
        {
        }

        public void saveAchievement()
        {
            // Once complete, only the flag is written; the stored percentage is left as it was.
            if (isCompleted)
            {
                PizzaPrefs.SetInt("Achieve" + name + "Complete", 1);
            }
            else
            {
                PizzaPrefs.SetInt("Achieve" + name + "Complete", 0);
                PizzaPrefs.SetFloat("Achieve" + name + "Perc", percComplete);
            }
        }

        public void loadAchievement()
        {
            // Re-reporting to Steam on every load re-syncs an unlock that was saved locally.
            if (PizzaPrefs.GetInt("Achieve" + name + "Complete", 0) == 1)
            {
                isCompleted = true;
                Debug.Log("chievo!! " + GameCenterId);
                if (Steamworks.SteamInterface != null)
                {
                    Steamworks.SteamInterface.Stats.SetAchievement(GameCenterId);
                    Steamworks.SteamInterface.Stats.StoreStats();
                }
            }
            else
            {
                // Progress is restored only for incomplete achievements, since getPercComplete
                // reports 1 for completed ones.
                percComplete = PizzaPrefs.GetFloat("Achieve" + name + "Perc", 0);
            }
        }

        public float getPercComplete()
        {
            if (isCompleted)
            {
                return 1f;
            }
            else
            {
                return percComplete;
            }
        }

        /// <summary>
        /// Recomputes percComplete and isCompleted from current game data and returns isCompleted,
        /// except for fullyUpgradeHiredHand, which returns a stored flag directly and leaves both
        /// fields untouched.
        /// </summary>
        public bool checkIfConditionsMet()
        {
            switch (myType)
            {
                case AchievementType.bringDownXProtestDrones:
                    percComplete = (StatTracker.instance.protestorDronesDestroyed / x);
                    isCompleted = (StatTracker.instance.protestorDronesDestroyed >= x);
                    break;

                case AchievementType.bringDownXSpacecraft:
                    percComplete = (StatTracker.instance.ufosDestroyed / x);
                    isCompleted = (StatTracker.instance.ufosDestroyed >= x);
                    break;

                case AchievementType.buildXTowersOverall:
                    percComplete = (StatTracker.getTotalTowersBuilt() / x);
                    isCompleted = (StatTracker.getTotalTowersBuilt() >= x);
                    break;

                case AchievementType.completeGivenLevels:
                    int completed = 0;
                    for (int i = 0; i < levels.Length; i++)
                    {
                        if (LevelList.isLevelComplete(levels[i]))
                        {
                            completed += 1;
                        }
                    }
                    // With 4 levels of which 3 are complete this gives 0.75, and the achievement
                    // stays incomplete until all 4 are.
                    percComplete = ((float)completed / (float)levels.Length);
                    isCompleted = (completed == levels.Length);
                    break;

                case AchievementType.completeGivenLevelsNoCowLost:
                    int noCowsLost = 0;
                    for (int i = 0; i < levels.Length; i++)
                    {
                        // Reads per-level flags stored under the level name plus "WonNoCowsLost";
                        // a missing key counts as not achieved.
                        if (PizzaPrefs.GetInt(levels[i] + "WonNoCowsLost", 0) == 1)
                        {
                            noCowsLost += 1;
                        }
                        // Progress is updated inside the loop, so the final values reflect the
                        // whole array; with an empty array both fields keep their previous values.
                        percComplete = ((float)noCowsLost / (float)levels.Length);
                        isCompleted = (noCowsLost == levels.Length);
                    }
                    break;

                case AchievementType.completeGivenLevelsWithoutFarmHero:
                    int noHero = 0;
                    for (int i = 0; i < levels.Length; i++)
                    {
                        if (PizzaPrefs.GetInt(levels[i] + "WonNoHero", 0) == 1)
                        {
                            noHero += 1;
                        }
                        // Same per-iteration update as the no-cows-lost case, using the
                        // "WonNoHero" flag.
                        percComplete = ((float)noHero / (float)levels.Length);
                        isCompleted = (noHero == levels.Length);
                    }
                    break;

                case AchievementType.dragInXAnimalsOverall:
                    percComplete = (StatTracker.getTotalAnimalsDraggedIn() / x);
                    isCompleted = (StatTracker.getTotalAnimalsDraggedIn() >= x);
                    break;

                case AchievementType.earn3StarsInEveryLevel:
                    int stars = LevelList.getTotalStarsEarned();
                    // Progress is the share of all possible stars across every level; completion
                    // needs the full total.
                    percComplete = ((float)stars / (float)LevelList.numPossibleStars());
                    isCompleted = (percComplete >= 1f);
                    break;

                case AchievementType.earn3StarsInGivenLevels:
                    int starsInGiven = 0;
                    for (int i = 0; i < levels.Length; i++)
                    {
                        starsInGiven = starsInGiven + LevelList.getStars(levels[i]);
                    }
                    // Each level is worth 3 stars; for 2 levels with 5 stars this gives 5/6 ≈
                    // 0.83, not complete until 6.
                    percComplete = starsInGiven / (levels.Length * 3f);
                    isCompleted = (starsInGiven >= (levels.Length * 3));
                    break;

                case AchievementType.earnXMurderbuxOverall:
                    percComplete = (StatTracker.instance.murderBuxEarned / x);
                    isCompleted = (StatTracker.instance.murderBuxEarned >= x);
                    break;

                case AchievementType.fullyUpgradeHiredHand:
                    switch (hiredHand)
                    {
                        case HiredHandType.dragger:
                            return (PizzaPrefs.GetInt("FullyUpgradedDragger", 0) == 1);

                        case HiredHandType.meatletCrew:
                            return (PizzaPrefs.GetInt("FullyUpgradedMeatletCrew", 0) == 1);

                        case HiredHandType.prodder:
                            return (PizzaPrefs.GetInt("FullyUpgradedProdder", 0) == 1);

                        case HiredHandType.security:
                            return (PizzaPrefs.GetInt("FullyUpgradedSecurity", 0) == 1);
                    }
                    break;

                case AchievementType.hireAndUpgradeXTimesOverall:
                    // Hires and upgrades count together; for example, 7 hires plus 3 upgrades
                    // against x = 20 gives 0.5.
                    percComplete = ((StatTracker.getTotalHiredHandsHired() + StatTracker.getTotalHiredHandsUpgraded()) / x);
                    isCompleted = ((StatTracker.getTotalHiredHandsHired() + StatTracker.getTotalHiredHandsUpgraded()) >= x);
                    break;

                case AchievementType.purchaseXPercentOfFarmUpgrades:
                    //48 farm upgrades at time of writing.
                    float AllFarmUpgrades = 48;
                    var myUpgrades = PersistentData.HowManyFarmUpgrades();
                    // With 24 of the 48 upgrades and x = 50, percent is 50, so percComplete is 1
                    // and the achievement completes.
                    float percent = ((myUpgrades / AllFarmUpgrades) * 100);
                    percComplete = (percent / x);

                    isCompleted = (percent >= x);
                    break;

                case AchievementType.runOffXProtestorsOverall:
                    percComplete = (StatTracker.instance.protestorsRunOff / x);
                    isCompleted = (StatTracker.instance.protestorsRunOff >= x);
                    break;

                case AchievementType.upgradeXTowersOverall:
                    percComplete = (StatTracker.getTotalTowersUpgraded() / x);
                    isCompleted = (StatTracker.getTotalTowersUpgraded() >= x);
                    break;

                case AchievementType.visitEveryCity:
                    int cities = 0;
                    // Counts completed levels over the full level list rather than the
                    // achievement's own levels array.
                    for (int i = 0; i < LevelList.instance.levels.Length; i++)
                    {
                        if (LevelList.isLevelComplete(LevelList.instance.levels[i]))
                        {
                            cities += 1;
                        }
                    }
                    percComplete = ((float)cities / (float)LevelList.instance.levels.Length);
                    isCompleted = (cities == LevelList.instance.levels.Length);
                    break;

                default:
                    // Unhandled types keep their previous state, so the return value reflects
                    // whatever isCompleted was.
                    Debug.LogWarning("Unrecognized achievement:" + myType);
                    break;
            }

            return isCompleted;
        }
    }

    public static AchievementManager instance;
    public Achievement[] achievements;

    void Awake()
    {
        // Must run before checkNewlyUnlockedAchievements, which reads only the static instance.
        instance = this;
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].loadAchievement();
        }
    }

    /// <summary>
    /// Returns only achievements that became complete during this call; the list is empty when
    /// nothing new unlocked.
    /// </summary>
    public static List<Achievement> checkNewlyUnlockedAchievements()
    {
        List<Achievement> newlyUnlocked = new List<Achievement>();
        for (int i = 0; i < instance.achievements.Length; i++)
        {
            // Already-completed achievements are skipped, so unlock and its popup happen at most
            // once per achievement per session.
            if (instance.achievements[i].isCompleted)
            {
                continue;
            }
            else if (instance.achievements[i].checkIfConditionsMet())
            {
                instance.achievements[i].unlock();
                newlyUnlocked.Add(instance.achievements[i]);
                instance.achievements[i].saveAchievement();
                AchievementPopup.addAchievementToPop(instance.achievements[i]);
            }
            else
            {
                instance.achievements[i].UpdateGameCenterPercCompleteProgress();
            }
        }

        if (newlyUnlocked.Count > 0)
        {
            // Disk writes happen only when something unlocked, not on every poll.
            PizzaPrefs.SaveToDisk();
        }
        return newlyUnlocked;
    }

    //This is the list of achievements that will be displayed on the achievements page.
    public List<Achievement> sortedAchievements()
    {
        // Completed achievements come first and incomplete ones after, each group in the original
        // array order.
        List<Achievement> sorted = new List<Achievement>();
        List<Achievement> unset = new List<Achievement>();
        for (int i = 0; i < achievements.Length; i++)
        {
            if (achievements[i].isCompleted)
            {
                sorted.Add(achievements[i]);
            }
            else
            {
                unset.Add(achievements[i]);
            }
        }

        for (int i = 0; i < unset.Count; i++)
        {
            sorted.Add(unset[i]);
        }

        return sorted;
    }
}

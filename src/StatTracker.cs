/*
 * Keeps lifetime gameplay counters in memory and mirrors each one into PizzaPrefs under a fixed
 * string key. The counters cover earnings, animals slaughtered, exploded, dragged in and prodded,
 * enemies removed, towers built or upgraded, and staff hired or upgraded. Awake sets the static
 * instance and loads every counter, defaulting to 0. The static methods all go through that
 * instance: each bumps a field and writes the new value back at once, and many then call
 * AchievementManager.checkNewlyUnlockedAchievements. The total getters sum related fields on
 * demand.
 */
using UnityEngine;

public class StatTracker : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awakened tracker. It stays null until Awake runs, so calling any
    /// static method before then throws a NullReferenceException when it dereferences instance.
    /// </summary>
    public static StatTracker instance;

    /// <summary>
    /// Running totals that only grow through earnMurderbux and earnMeat. The amount is added as
    /// given, with no sign check.
    /// </summary>
    public int murderBuxEarned, meatEarned;
    /// <summary>
    /// Each counter below pairs with exactly one PizzaPrefs key. Some key names differ from the
    /// field names, for example murderBuxEarned is stored as "EarnedMurderbux".
    /// </summary>
    public int chickensSlaughtered, cowsSlaughtered, pigsSlaughtered;
    public int chickensExploded, pigsExploded, cowsExploded;
    public int chickensDraggedIn, pigsDraggedIn, cowsDraggedIn;
    public int chickensProdded, pigsProdded, cowsProdded;
    public int ufosDestroyed;
    public int protestorDronesDestroyed, protestorsRunOff;
    public int waterTowersBuilt, cornTowersBuilt, hormoneTowersBuilt, antibioticsTowersBuilt, genetoTowersBuilt, flakTowersBuilt;
    public int waterTowersUpgraded, cornTowersUpgraded, hormoneTowersUpgraded, antibioticsTowersUpgraded, genetoTowersUpgraded, flakTowersUpgraded;
    /// <summary>
    /// Declaration order here differs from the load order in Awake. That has no effect, because
    /// each field is read by its own key.
    /// </summary>
    public int securityHired, draggersHired, meatletCrewHired, proddersHired;
    public int securityUpgraded, draggersUpgraded, meatletCrewUpgraded, proddersUpgraded;

    private void Awake()
    {
        // Assigned before the loads because every following line writes through instance. A later
        // tracker's Awake replaces the reference and reloads from PizzaPrefs. Because every change
        // is written immediately, it picks up the same values.
        instance = this;
        // A default of 0 means a first run, with no stored keys, starts every counter at zero.
        // Each key string must match the one used in the corresponding SetInt call. Otherwise the
        // counter would reload as 0 while saves accumulate under a different key.
        instance.murderBuxEarned = PizzaPrefs.GetInt("EarnedMurderbux", 0);
        instance.meatEarned = PizzaPrefs.GetInt("EarnedMeat", 0);
        instance.chickensSlaughtered = PizzaPrefs.GetInt("ChickensSlaughtered", 0);
        instance.cowsSlaughtered = PizzaPrefs.GetInt("CowsSlaughtered", 0);
        instance.pigsSlaughtered = PizzaPrefs.GetInt("PigsSlaughtered", 0);
        instance.chickensExploded = PizzaPrefs.GetInt("ChickensExploded", 0);
        instance.cowsExploded = PizzaPrefs.GetInt("CowsExploded", 0);
        instance.pigsExploded = PizzaPrefs.GetInt("PigsExploded", 0);
        instance.chickensDraggedIn = PizzaPrefs.GetInt("ChickensDraggedIn", 0);
        instance.cowsDraggedIn = PizzaPrefs.GetInt("CowsDraggedIn", 0);
        instance.pigsDraggedIn = PizzaPrefs.GetInt("PigsDraggedIn", 0);
        instance.chickensProdded = PizzaPrefs.GetInt("ChickensProdded", 0);
        instance.cowsProdded = PizzaPrefs.GetInt("CowsProdded", 0);
        instance.pigsProdded = PizzaPrefs.GetInt("PigsProdded", 0);
        instance.ufosDestroyed = PizzaPrefs.GetInt("UFOsDestroyed", 0);
        instance.protestorDronesDestroyed = PizzaPrefs.GetInt("ProtestorDronesDestroyed", 0);
        instance.protestorsRunOff = PizzaPrefs.GetInt("ProtestorsRunOff", 0);
        instance.waterTowersBuilt = PizzaPrefs.GetInt("WaterTowersBuilt", 0);
        instance.cornTowersBuilt = PizzaPrefs.GetInt("CornTowersBuilt", 0);
        instance.hormoneTowersBuilt = PizzaPrefs.GetInt("HormoneTowersBuilt", 0);
        instance.antibioticsTowersBuilt = PizzaPrefs.GetInt("AntibioticsTowersBuilt", 0);
        instance.genetoTowersBuilt = PizzaPrefs.GetInt("GenetoTowersBuilt", 0);
        instance.flakTowersBuilt = PizzaPrefs.GetInt("FlakTowersBuilt", 0);
        instance.waterTowersUpgraded = PizzaPrefs.GetInt("WaterTowersUpgraded", 0);
        instance.cornTowersUpgraded = PizzaPrefs.GetInt("CornTowersUpgraded", 0);
        instance.hormoneTowersUpgraded = PizzaPrefs.GetInt("HormoneTowersUpgraded", 0);
        instance.antibioticsTowersUpgraded = PizzaPrefs.GetInt("AntibioticsTowersUpgraded", 0);
        instance.genetoTowersUpgraded = PizzaPrefs.GetInt("GenetoTowersUpgraded", 0);
        instance.flakTowersUpgraded = PizzaPrefs.GetInt("FlakTowersUpgraded", 0);
        instance.securityHired = PizzaPrefs.GetInt("SecurityHired", 0);
        instance.proddersHired = PizzaPrefs.GetInt("ProddersHired", 0);
        instance.meatletCrewHired = PizzaPrefs.GetInt("MeatletCrewHired", 0);
        instance.draggersHired = PizzaPrefs.GetInt("DraggersHired", 0);
        instance.securityUpgraded = PizzaPrefs.GetInt("SecurityUpgraded", 0);
        instance.proddersUpgraded = PizzaPrefs.GetInt("ProddersUpgraded", 0);
        instance.meatletCrewUpgraded = PizzaPrefs.GetInt("MeatletCrewUpgraded", 0);
        instance.draggersUpgraded = PizzaPrefs.GetInt("DraggersUpgraded", 0);
    }

    /// <summary>
    /// Recomputed from the four hire counters on every call rather than cached, so it always
    /// reflects the latest increments. Example: 2 draggers, 1 meatlet crew, 0 prodders and 3
    /// security gives 6.
    /// </summary>
    public static int getTotalHiredHandsHired()
    {
        return (instance.draggersHired + instance.meatletCrewHired + instance.proddersHired + instance.securityHired);
    }

    /// <summary>
    /// Counts upgrade actions, not distinct staff. One hired hand upgraded twice adds 2 here.
    /// </summary>
    public static int getTotalHiredHandsUpgraded()
    {
        return (instance.draggersUpgraded + instance.meatletCrewUpgraded + instance.proddersUpgraded + instance.securityUpgraded);
    }

    /// <summary>
    /// Sums all six tower kinds. Example: 3 water, 2 corn and 1 flak, with the rest 0, gives 6.
    /// </summary>
    public static int getTotalTowersBuilt()
    {
        return (instance.waterTowersBuilt + instance.cornTowersBuilt + instance.hormoneTowersBuilt + instance.antibioticsTowersBuilt + 
            instance.genetoTowersBuilt + instance.flakTowersBuilt);
    }

    public static int getTotalTowersUpgraded()
    {
        return (instance.waterTowersUpgraded + instance.cornTowersUpgraded + instance.hormoneTowersUpgraded + instance.antibioticsTowersUpgraded +
            instance.genetoTowersUpgraded + instance.flakTowersUpgraded);
    }

    /// <summary>
    /// The animal totals here and below each combine exactly the chicken, cow and pig counters of
    /// one kind of event.
    /// </summary>
    public static int getTotalAnimalsSlaughtered()
    {
        return (instance.chickensSlaughtered + instance.cowsSlaughtered + instance.pigsSlaughtered);
    }

    public static int getTotalAnimalsExploded()
    {
        return (instance.chickensExploded + instance.cowsExploded + instance.pigsExploded);
    }

    public static int getTotalAnimalsProdded()
    {
        return (instance.chickensProdded + instance.cowsProdded + instance.pigsProdded);
    }

    public static int getTotalAnimalsDraggedIn()
    {
        return (instance.chickensDraggedIn + instance.cowsDraggedIn + instance.pigsDraggedIn);
    }

    /// <summary>
    /// Adds amount, persists the new total, then runs the achievement check, so the check happens
    /// after both the field and the stored value are updated. Example: 100 earned plus 25 stores
    /// 125 before the check.
    /// </summary>
    public static void earnMurderbux(int amount)
    {
        instance.murderBuxEarned += amount;
        PizzaPrefs.SetInt("EarnedMurderbux", instance.murderBuxEarned);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    /// <summary>
    /// Same persist-on-change pattern as earnMurderbux, but this method makes no achievement check.
    /// </summary>
    public static void earnMeat(int amount)
    {
        instance.meatEarned += amount;
        PizzaPrefs.SetInt("EarnedMeat", instance.meatEarned);
    }

    /// <summary>
    /// The prefix ++ increments the field first and passes the new value to SetInt. Example: 4
    /// becomes 5, and 5 is stored. A postfix increment would store the old 4 and leave the saved
    /// value one behind memory.
    /// </summary>
    public static void slaughterChicken()
    {
        PizzaPrefs.SetInt("ChickensSlaughtered", ++instance.chickensSlaughtered);
    }

    public static void slaughterPig()
    {
        PizzaPrefs.SetInt("PigsSlaughtered", ++instance.pigsSlaughtered);
    }

    public static void slaughterCow()
    {
        PizzaPrefs.SetInt("CowsSlaughtered", ++instance.cowsSlaughtered);
    }

    /// <summary>
    /// The drag-in methods follow the same increment-and-store pattern and make no achievement
    /// check.
    /// </summary>
    public static void dragInChicken()
    {
        PizzaPrefs.SetInt("ChickensDraggedIn", ++instance.chickensDraggedIn);
    }

    public static void dragInPig()
    {
        PizzaPrefs.SetInt("PigsDraggedIn", ++instance.pigsDraggedIn);
    }

    public static void dragInCow()
    {
        PizzaPrefs.SetInt("CowsDraggedIn", ++instance.cowsDraggedIn);
    }

    /// <summary>
    /// The explode methods also skip the achievement check. Their counts are only persisted and
    /// summed by getTotalAnimalsExploded.
    /// </summary>
    public static void explodeChicken()
    {
        PizzaPrefs.SetInt("ChickensExploded", ++instance.chickensExploded);
    }

    public static void explodePig()
    {
        PizzaPrefs.SetInt("PigsExploded", ++instance.pigsExploded);
    }

    public static void explodeCow()
    {
        PizzaPrefs.SetInt("CowsExploded", ++instance.cowsExploded);
    }

    /// <summary>
    /// The prod counters persist the same way and feed getTotalAnimalsProdded, with no achievement
    /// check.
    /// </summary>
    public static void prodChicken()
    {
        PizzaPrefs.SetInt("ChickensProdded", ++instance.chickensProdded);
    }

    public static void prodPig()
    {
        PizzaPrefs.SetInt("PigsProdded", ++instance.pigsProdded);
    }

    public static void prodCow()
    {
        PizzaPrefs.SetInt("CowsProdded", ++instance.cowsProdded);
    }

    /// <summary>
    /// Unlike the animal counters, this method runs the achievement check, and it does so after the
    /// new count is stored.
    /// </summary>
    public static void destroyUFO()
    {
        PizzaPrefs.SetInt("UFOsDestroyed", ++instance.ufosDestroyed);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    /// <summary>
    /// Stores the new drone count, then checks achievements. The drone and protestor counters are
    /// kept separately and are not summed anywhere.
    /// </summary>
    public static void destroyProtestorDrone()
    {
        PizzaPrefs.SetInt("ProtestorDronesDestroyed", ++instance.protestorDronesDestroyed);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void runOffProtestor()
    {
        PizzaPrefs.SetInt("ProtestorsRunOff", ++instance.protestorsRunOff);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    /// <summary>
    /// Each tower-build method increments only its own kind, then checks achievements.
    /// getTotalTowersBuilt sees the change on its next call.
    /// </summary>
    public static void buildWaterTower()
    {
        PizzaPrefs.SetInt("WaterTowersBuilt", ++instance.waterTowersBuilt);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void buildCornTower()
    {
        PizzaPrefs.SetInt("CornTowersBuilt", ++instance.cornTowersBuilt);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void buildHormoneTower()
    {
        PizzaPrefs.SetInt("HormoneTowersBuilt", ++instance.hormoneTowersBuilt);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void buildAntibioticsTower()
    {
        PizzaPrefs.SetInt("AntibioticsTowersBuilt", ++instance.antibioticsTowersBuilt);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void buildGenetoTower()
    {
        PizzaPrefs.SetInt("GenetoTowersBuilt", ++instance.genetoTowersBuilt);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    /// <summary>
    /// Identical in shape to the other five build methods. A new tower kind needs a field, a load
    /// line in Awake, a method like this, and an entry in both tower totals.
    /// </summary>
    public static void buildFlakTower()
    {
        PizzaPrefs.SetInt("FlakTowersBuilt", ++instance.flakTowersBuilt);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    /// <summary>
    /// Upgrade counters are independent of the build counters. Nothing here stops upgrades from
    /// exceeding builds for a kind.
    /// </summary>
    public static void upgradeWaterTower()
    {
        PizzaPrefs.SetInt("WaterTowersUpgraded", ++instance.waterTowersUpgraded);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void upgradeCornTower()
    {
        PizzaPrefs.SetInt("CornTowersUpgraded", ++instance.cornTowersUpgraded);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void upgradeHormoneTower()
    {
        PizzaPrefs.SetInt("HormoneTowersUpgraded", ++instance.hormoneTowersUpgraded);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void upgradeAntibioticsTower()
    {
        PizzaPrefs.SetInt("AntibioticsTowersUpgraded", ++instance.antibioticsTowersUpgraded);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void upgradeGenetoTower()
    {
        PizzaPrefs.SetInt("GenetoTowersUpgraded", ++instance.genetoTowersUpgraded);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    /// <summary>
    /// Last of the six tower-upgrade methods. Each adds to getTotalTowersUpgraded and triggers the
    /// same achievement check.
    /// </summary>
    public static void upgradeFlakTower()
    {
        PizzaPrefs.SetInt("FlakTowersUpgraded", ++instance.flakTowersUpgraded);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    /// <summary>
    /// Each hire method bumps its own counter, persists it and checks achievements.
    /// getTotalHiredHandsHired reflects the change on its next call.
    /// </summary>
    public static void hireSecurity()
    {
        PizzaPrefs.SetInt("SecurityHired", ++instance.securityHired);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void hireProdder()
    {
        PizzaPrefs.SetInt("ProddersHired", ++instance.proddersHired);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void hireMeatletCrew()
    {
        PizzaPrefs.SetInt("MeatletCrewHired", ++instance.meatletCrewHired);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void hireDragger()
    {
        PizzaPrefs.SetInt("DraggersHired", ++instance.draggersHired);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    /// <summary>
    /// Staff upgrades are counted separately from hires. They appear only in
    /// getTotalHiredHandsUpgraded.
    /// </summary>
    public static void upgradeSecurity()
    {
        PizzaPrefs.SetInt("SecurityUpgraded", ++instance.securityUpgraded);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void upgradeProdder()
    {
        PizzaPrefs.SetInt("ProddersUpgraded", ++instance.proddersUpgraded);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    public static void upgradeMeatletCrew()
    {
        PizzaPrefs.SetInt("MeatletCrewUpgraded", ++instance.meatletCrewUpgraded);
        AchievementManager.checkNewlyUnlockedAchievements();
    }

    /// <summary>
    /// Like every staff method, this writes the incremented count before the achievement check. Any
    /// code that reads PizzaPrefs at that point already sees the new value.
    /// </summary>
    public static void upgradeDragger()
    {
        PizzaPrefs.SetInt("DraggersUpgraded", ++instance.draggersUpgraded);
        AchievementManager.checkNewlyUnlockedAchievements();
    }
}

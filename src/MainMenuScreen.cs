/// <summary>
/// The main menu's screens, Title through Premium, ten in all.
/// </summary>
public enum MainMenuScreen
{
	Title,
	LevelSelect,
	FarmUpgrades,
	Heroes,
	Powerups,
	Settings,
	Achievements,
	Stats,
	Credits,
	Premium
}

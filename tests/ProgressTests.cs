/*
 * Writes gold, stars and one level's stars through the game's setters, saves them to a new prefs
 * file, drops the in-memory copy and checks that the getters read the same values back.
 */
using UnityEngine;
using Xunit;

public class ProgressTests
{
	[Fact]
	public void GoldStarsAndLevelStarsAreReadBackFromThePrefsFile()
	{
		Session.DropMemoryPrefs();
		PlayerPrefs.filePath = Session.NewPrefs();
		PlayerValues.setGold(1234);
		PlayerValues.setStars(7);
		LevelList.setStars("Level_02", 2);
		PizzaPrefs.SaveToDisk();

		Session.DropMemoryPrefs();
		PlayerPrefs.filePath = PlayerPrefs.filePath;
		Assert.Equal(1234, PizzaPrefs.GetInt("Gold", 0));
		Assert.Equal(7, PlayerValues.getStars());
		Assert.Equal(2, LevelList.getStars("Level_02"));
	}
}

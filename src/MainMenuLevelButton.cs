/*
 * Map button for a location holding one or more levels. On enable it looks up each level's goals,
 * sets the localized location name, shows or hides itself by unlock state and colors three stars
 * per level. A click does nothing during a menu tutorial; otherwise it opens a single level
 * directly or passes all ids to the level options view.
 */
using UnityEngine;

public class MainMenuLevelButton : MonoBehaviour {
	public UISprite mapSprite;
	public UILabel mapName;
	public string[] levelIds;
	public string locationID;
	public UISprite[] stars;
	public GameObject mySlaughterhouse;
	
	LevelGoals[] levelGoals;

	void OnEnable()
	{
		levelGoals = new LevelGoals[levelIds.Length];
		for(int i = 0; i < levelIds.Length; i++)
		{
			levelGoals[i] = PersistentData.data.GetLevelGoals(levelIds[i]);
		}
		mapName.text = Language.Get(locationID,"Level Names");
		checkAvailablity();
		setupStars();
	}

	void OnClick()
	{
		selectLevel();
	}
	
	public void selectLevel()
	{
		if (MenuTutorials.isRunningTutorial())
		{
			return;
		}
		if (levelIds.Length == 1)
		{
			MainMenuLevelSelect.instance.currLocation = locationID;
			MainMenuLevelSelect.instance.LevelButtonPressed(levelIds[0],0);
		}
		else
		{
			MainMenuLevelSelect.instance.LevelOptionsButtonPressed(locationID,levelIds);
		}
	}
	
	public void checkAvailablity()
	{
		if (LevelList.allLevelsUnlocked) 
		{ 
			this.gameObject.SetActive (true);
			return; 
		}
		
		bool active = false;
		for(int i = 0; i < levelIds.Length; i++)
		{
			// One unlocked level is enough to show the button and mySlaughterhouse; with none,
			// both are hidden.
			if (LevelList.isLevelUnlocked (levelIds[i]))
			{
				active = true;
			}
		}
		
		if(active)
		{
			this.gameObject.SetActive(true);
			if (mySlaughterhouse)
			{
				mySlaughterhouse.SetActive(true);
			}
		}
		else
		{
			this.gameObject.SetActive(false);
			if (mySlaughterhouse)
			{
				mySlaughterhouse.SetActive(false);
			}
		}
	}
	
	public void setupStars()
	{
		for(int i = 0; i < levelIds.Length; i++)
		{
			int starTotal = LevelList.getStars(levelIds[i]);
			bool isUnlocked = LevelList.isLevelUnlocked(levelIds[i]);
			for (int j = 0; j < 3; j++)
			{
				// stars holds three sprites per level in order, so the second level uses indices 3
				// to 5; a level with 2 stars shows white, white, black.
				stars[(i*3)+j].gameObject.SetActive(isUnlocked);
				if ( starTotal > j)
				{
					stars[(i*3)+j].color = Color.white;
				}
				else
				{
					stars[(i*3)+j].color = Color.black;
				}
			}
		}
	}
}

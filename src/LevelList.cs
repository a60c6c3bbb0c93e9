/*
 * Keeps the ordered level list and derives unlock, completion and total-star state from star
 * counts stored in PizzaPrefs under the level name followed by "Stars". Awake stores the component
 * in a static instance that every static wrapper reads, so the wrappers work only after Awake has
 * run.
 */
using UnityEngine;
public class LevelList : MonoBehaviour {
	public static LevelList instance = null;
	public static bool allLevelsUnlocked = false;
	public string[] levels;
	public string[] jobTitles;
	void Awake(){instance = this;}
	public static bool isLevelUnlocked(string levelName){return instance.IsLevelUnlocked(levelName);}
	/// <summary>
	/// The first listed level is always unlocked. Any other needs at least one star on the entry
	/// before it. A name not in levels gives false unless allLevelsUnlocked is set.
	/// </summary>
	bool IsLevelUnlocked(string levelName){
		if(allLevelsUnlocked)
			return true;
		for(int i = 0; i < levels.Length; i ++){
			if (levels[i].Equals(levelName)){
				if(i == 0){
					return true;
				}else{
					return (getStars(levels[i-1]) > 0);
				}
			}
		}
		return false;
	}
	public static bool isLevelComplete(string levelName){return instance.IsLevelComplete(levelName);}
	bool IsLevelComplete(string levelName){
		if(allLevelsUnlocked)
			return true;
		for(int i = 0; i < levels.Length; i ++){
			if (levels[i].Equals(levelName))
				return (getStars(levels[i]) > 0);
		}
		return false;
	}
	public static int getStars(string levelName){return PizzaPrefs.GetInt(levelName+"Stars",0);}
	public static void setStars(string levelName, int amount){ PizzaPrefs.SetInt(levelName+"Stars",amount);}
	public static bool hasGottenAllStars(){return getTotalStarsEarned() >= instance.levels.Length*3;}
	public static int numPossibleStars(){return instance.levels.Length*3;}
	public static int getTotalStarsEarned(){return instance.GetTotalStarsEarned();}
	int GetTotalStarsEarned(){
		int result = 0;
		for(int i = 0; i < levels.Length; i ++){
			result+= getStars(levels[i]);
		}
		return result;
	}
	/// <summary>
	/// The last level, or a name not found, returns currentLevel itself.
	/// </summary>
	public string getNextLevelName(string currentLevel){
		for(int i = 0; i < levels.Length-1; i ++){
			if(levels[i] == currentLevel)
				return levels[i+1];
		}
		return currentLevel;
	}
	/// <summary>
	/// Walks completed levels from the start and stops at the first incomplete one. If levels 0 and
	/// 1 are complete, the result is levels[2].
	/// </summary>
	public string getLastUnlockedLevel(){
		string result = levels[0];
		for(int i = 0; i < levels.Length-1; i ++){
			if(isLevelComplete(levels[i]))
				result = levels[i+1];
			else
				break;
		}

		return result;
	}
	
	/// <summary>
	/// Titles run one ahead of levels, so after every level is complete this reads
	/// jobTitles[levels.Length]. The chosen key is passed to Language.Get.
	/// </summary>
	public string getJobTitle(){
		string result = jobTitles[0];
		for(int i = 0; i < levels.Length; i ++){
			if(isLevelComplete(levels[i]))
				result = jobTitles[i+1];
			else
				break;
		}
		return Language.Get(result,"Tutorial");
	}
}

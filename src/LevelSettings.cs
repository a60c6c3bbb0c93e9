using UnityEngine;

/// <summary>
/// One level on the menu's list: the GameObject's name is shown, sceneName is loaded, and
/// levelGoals is filled from PersistentData when the menu starts.
/// </summary>
public class LevelSettings : MonoBehaviour
{
	public string sceneName;
	public LevelGoals levelGoals;
}

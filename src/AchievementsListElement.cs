/*
 * Fills one achievement row from an achievement: setup copies its localized name and description
 * into the labels, then shows either the unlocked text with the lock icon hidden and the normal
 * background, or the locked text with the lock icon visible and the locked background.
 */
using UnityEngine;

public class AchievementsListElement : MonoBehaviour {
	public UILabel achievementNameLabel;
	public UILabel achievementDescLabel;
	public UILabel unlockedLabel;
	public UISprite background;
	public UISprite lockIcon;

	public void setup ( AchievementManager.Achievement achievement )
	{
		achievementNameLabel.text = achievement.getLocalizedName();
		achievementDescLabel.text = achievement.getLocalizedDescription();
		if ( achievement.isCompleted )
		{
			unlockedLabel.text = Language.Get("unlocked","General Strings");
			lockIcon.gameObject.SetActive(false);
			background.spriteName = "FCMenu_Shift Button_Normal";
		}
		else
		{
			unlockedLabel.text = Language.Get("locked","General Strings");
			lockIcon.gameObject.SetActive(true);
			background.spriteName = "FCMenu_Shift Button_Locked";
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Announces new achievements one at a time. The queue is static, so an unlock is shown by the
/// popup of whichever scene is running.
/// </summary>
public class AchievementPopup : MonoBehaviour
{
	private static Queue<AchievementManager.Achievement> toPop = new Queue<AchievementManager.Achievement>();

	public GameObject panel;
	public UILabel nameLabel;
	public UILabel descLabel;
	public float showTime = 3f;

	private float hideTime;

	public static void addAchievementToPop(AchievementManager.Achievement achievement)
	{
		toPop.Enqueue(achievement);
	}

	/// <summary>
	/// Runs on real time, so pause and game speed don't change how long a popup stays.
	/// </summary>
	private void Update()
	{
		if(panel.activeSelf)
		{
			if(Time.realtimeSinceStartup >= hideTime)
			{
				panel.SetActive(false);
			}
		}
		else if(toPop.Count > 0)
		{
			AchievementManager.Achievement achievement = toPop.Dequeue();
			nameLabel.text = achievement.getLocalizedName();
			descLabel.text = achievement.getLocalizedDescription();
			panel.SetActive(true);
			hideTime = Time.realtimeSinceStartup + showTime;
		}
	}
}

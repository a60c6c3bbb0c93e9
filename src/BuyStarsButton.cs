/*
 * Clicking gives the player numStars stars and refreshes the linked upgrades menu, if there is
 * one.
 */
using UnityEngine;

public class BuyStarsButton : MonoBehaviour {
	
	public MainMenuUpgradesMenu upgradesMenu;
	public int numStars = 1;
	
	void OnClick()
	{
		PlayerValues.addStars(numStars);
		if (upgradesMenu != null)
		{
			upgradesMenu.refresh();
		}
	}
}

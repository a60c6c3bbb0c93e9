/*
 * Passes this object's name to the main menu UI's ButtonPressed handler.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour 
{
	void ButtonPressed()
	{
		MainMenuUI.mainMenuUi.ButtonPressed(name);
	}
}

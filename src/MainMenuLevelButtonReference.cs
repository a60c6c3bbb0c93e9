/*
 * Forwards clicks on this object to myButton, which selects its level the usual way.
 */
using UnityEngine;

public class MainMenuLevelButtonReference : MonoBehaviour {
	public MainMenuLevelButton myButton;

	void OnClick()
	{
		myButton.selectLevel();
	}
}

/*
 * Holds a level entry's name label, checkbox sprites and star requirement labels.
 */
using UnityEngine;

public class MainMenuLevel : MonoBehaviour {
	public UILabel levelName;
	public UISprite[] checkboxes;
	public UILabel[] starReqs;
}

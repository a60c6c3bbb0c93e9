/*
 * One hero page of the carousel: hideMe deactivates it, and movedOffScreen, taking a tweener, does
 * the same.
 */
using UnityEngine;

public class MainMenuHeroesSubmenu : MonoBehaviour {
	public MainMenuHeroesMenu heroesMenu;
	public PersistentData.FarmHero farmHero;
	
	public void refreshMenu() {
	}
	
	public void hideMe() {
		gameObject.SetActive(false);
	}

	public void movedOffScreen(UITweener tweener) {
		hideMe();
	}
}

/*
 * Runs a circular carousel of hero submenus: the current one sits in the center, its neighbours at
 * x -800 and 800, the rest are parked off screen or deactivated. Swipes, arrow keys and the click
 * handlers all end in moveSubMenusRight or moveSubMenusLeft, which step currentlyViewedIndex with
 * wrap-around and tween each submenu to its new slot. A 0.3 second cooldown, counted down in
 * Update, blocks a new step while the last one plays.
 */
using UnityEngine;

public class MainMenuHeroesMenu : MonoBehaviour {
	
	public MainMenuHeroesSubmenu[] submenus;
	public int currentlyViewedIndex;
	public bool movingRight;
	/// <summary>
	/// Shared with MainMenuHeroesButton, which reads it to show select looks and clears it after a
	/// pick; here it makes OnEnable open on the active hero.
	/// </summary>
	public static bool isSelecting = false;
	
	/// <summary>
	/// Plus and minus 800 are the visible neighbour slots; plus and minus 1600 are the off-screen
	/// spots submenus park at.
	/// </summary>
	private float leftPos = -800.0f;
	private float rightPos = 800.0f;
	private float farRightPos = 1600.0f;
	private float farLeftPos = -1600.0f;
	
	private float timeUntilCanMoveAgain = 0.0f;
	
	private void Update() {
		if (timeUntilCanMoveAgain > 0.0f){
			timeUntilCanMoveAgain -= Time.deltaTime;
		}
		
		processKeyboardBasedMenuScrolling();
	}
	
	private void OnEnable() {
		currentlyViewedIndex = 0;
		// Outside selection mode, with no active hero, or with an active hero missing from the
		// array, the carousel opens on index 0.
		if (isSelecting && PersistentData.activeHero != PersistentData.FarmHero.None)
		{
			for (int i = 0; i < submenus.Length; ++i)
			{
				if (submenus[i].farmHero == PersistentData.activeHero)
				{
					currentlyViewedIndex = i;
					break;
				}
			}
		}
		refresh();
		startPositionSubmenus();
		// Subscribed here and removed in OnDisable, so a disabled menu gets no swipes and
		// re-enabling does not add the handler twice.
		Gesture.onSwipeEndE += OnSwipe;
	}
	
	private void OnDisable() {
		Gesture.onSwipeEndE -= OnSwipe;
	}
	
	public void processKeyboardBasedMenuScrolling() {
		if (Input.GetButtonDown("Horizontal")) {
			// The right key calls OnSwipeLeft, which moves to the next submenu, as a leftward
			// swipe would.
			if (Input.GetAxis("Horizontal") > 0) {
				OnSwipeLeft();
			} else {
				OnSwipeRight();
			}
		}
	}
	
	/// <summary>
	/// The left arrow goes to the previous submenu, the same as a right swipe.
	/// </summary>
	public void ClickedLeft() {
		OnSwipeRight();
	}
	
	public void ClickedRight() {
		OnSwipeLeft();
	}
	
	public void refresh() {
		for(int i = 0; i < submenus.Length; ++i) {
			submenus[i].refreshMenu();
		}
	}
	
	
	/// <summary>
	/// Places submenus directly without tweens, so the carousel appears already in place on enable;
	/// every submenu other than current, prev and next is deactivated.
	/// </summary>
	public void startPositionSubmenus() {
		int prevIndex = prevSubMenuIndex();
		int prevPrevIndex = prevIndex - 1;
		if (prevPrevIndex < 0) {
			prevPrevIndex = submenus.Length - 1;
		}
		
		int nextIndex = nextSubMenuIndex();
		int nextNextIndex = nextIndex + 1;
		if (nextNextIndex >= submenus.Length ) {
			nextNextIndex = 0;
		}
		
		for(int i = 0; i < submenus.Length; ++i) {
			if (i == currentlyViewedIndex) {
				startSubmenuInCenter(submenus[i]);
			}
			else if (i == prevIndex) {
				startSubmenuOnLeft(submenus[i]);
			}
			else if (i == nextIndex) {
				startSubmenuOnRight(submenus[i]);
			}
			else {
				hideSubMenu(submenus[i]);
			}
		}
	}
	
	/// <summary>
	/// Tweens each submenu to its slot after currentlyViewedIndex changed; those two steps away are
	/// parked off screen on their own side so the next move can slide them in. Example with 5
	/// submenus and current 0: prev 4, next 1, prevPrev 3, nextNext 2.
	/// </summary>
	public void repositionSubmenus() {
		int prevIndex = prevSubMenuIndex();
		int prevPrevIndex = prevIndex - 1;
		if (prevPrevIndex < 0) {
			prevPrevIndex = submenus.Length - 1;
		}
		
		int nextIndex = nextSubMenuIndex();
		int nextNextIndex = nextIndex + 1;
		if (nextNextIndex >= submenus.Length ) {
			nextNextIndex = 0;
		}
		
		for(int i = 0; i < submenus.Length; ++i) {
			if (i == currentlyViewedIndex) {
				positionSubmenuInCenter(submenus[i]);
			}
			else if (i == prevIndex) {
				positionSubmenuOnLeft(submenus[i]);
			}
			else if (i == nextIndex) {
				positionSubmenuOnRight(submenus[i]);
			}
			else if (i == prevPrevIndex) {
				// With few submenus, prevPrev and nextNext can be the same index; it then leaves
				// by the side it was on, behind the motion: left when moving right.
				if (!movingRight && i == nextNextIndex) {
					hideSubMenuOnRight(submenus[i]);		
				}
				else {
					hideSubMenuOnLeft(submenus[i]);		
				}
			}
			else if (i == nextNextIndex) {
				hideSubMenuOnRight(submenus[i]);
			}
			else {
				hideSubMenu(submenus[i]);
			}
		}
	}
	
	/// <summary>
	/// Wraps around: index 0 gives the last index, and nextSubMenuIndex turns the last index into
	/// 0.
	/// </summary>
	public int prevSubMenuIndex(){
		if (currentlyViewedIndex > 0) {
			return currentlyViewedIndex - 1;
		} else {
			return submenus.Length - 1;
		}
	}
	
	public int nextSubMenuIndex(){
		if (currentlyViewedIndex < submenus.Length - 1) {
			return currentlyViewedIndex + 1;
		} else {
			return 0;
		}
	}
	
	public MainMenuHeroesSubmenu currentSubMenu()
	{
		return submenus[currentlyViewedIndex];
	}
	
	public MainMenuHeroesSubmenu prevSubMenu()
	{
		return submenus[prevSubMenuIndex()];
	}
	
	public MainMenuHeroesSubmenu nextSubMenu()
	{
		return submenus[nextSubMenuIndex()];
	}
	
	public void startSubmenuInCenter(MainMenuHeroesSubmenu submenu) {
		submenu.gameObject.SetActive(true);
		submenu.transform.localPosition = new Vector3(0, 11.7f, 0);
	}
	
	public void positionSubmenuInCenter(MainMenuHeroesSubmenu submenu) {
		submenu.gameObject.SetActive(true);
		TweenPosition.Begin(submenu.gameObject, 0.25f, new Vector3(0,11.7f,0));
	}
	
	public void startSubmenuOnLeft(MainMenuHeroesSubmenu submenu) {
		submenu.gameObject.SetActive(true);
		submenu.transform.localPosition = new Vector3(leftPos,11.7f,0);
	}
	
	public void positionSubmenuOnLeft(MainMenuHeroesSubmenu submenu) {
		// A submenu that is inactive or right of x 512 is first placed at -1600 and activated, so
		// it slides in from the left edge.
		if (!submenu.gameObject.activeSelf || submenu.transform.localPosition.x > 512) {
			submenu.transform.localPosition = new Vector3(farLeftPos, 11.7f, 0);
			submenu.gameObject.SetActive(true);
		}
		TweenPosition.Begin(submenu.gameObject, 0.25f, new Vector3(leftPos, 11.7f, 0));
	}
	
	public void startSubmenuOnRight(MainMenuHeroesSubmenu submenu) {
		submenu.gameObject.SetActive(true);
		submenu.transform.localPosition = new Vector3(rightPos, 11.7f, 0);
	}
	
	public void positionSubmenuOnRight(MainMenuHeroesSubmenu submenu) {
		// Likewise an inactive submenu or one left of center jumps to 1600 first, so it enters
		// from the right.
		if (!submenu.gameObject.activeSelf || submenu.transform.localPosition.x < 0) {
			submenu.transform.localPosition = new Vector3(farRightPos, 11.7f, 0);
			submenu.gameObject.SetActive(true);
		}
		submenu.gameObject.SetActive(true);
		TweenPosition.Begin(submenu.gameObject, 0.25f, new Vector3(rightPos, 11.7f, 0));
	}
	
	public void hideSubMenuOnLeft(MainMenuHeroesSubmenu submenu) {
		// One parked past x 1000 jumps straight to the left parking spot instead of tweening
		// across the visible area.
		if (submenu.transform.localPosition.x > 1000) {
			submenu.transform.localPosition = new Vector3(farLeftPos, 11.7f, 0);
		} else {
			TweenPosition.Begin(submenu.gameObject, 0.25f, new Vector3(farLeftPos, 11.7f, 0));
		}
	}
	
	public void hideSubMenuOnRight(MainMenuHeroesSubmenu submenu) {
		if (submenu.transform.localPosition.x < 0) {
			submenu.transform.localPosition = new Vector3(farRightPos,11.7f,0);
		} else {
			// This exit tweens over 0.5 seconds, twice the 0.25 used by the other moves.
			TweenPosition.Begin(submenu.gameObject, 0.5f, new Vector3(farRightPos,11.7f,0));
		}
	}
	
	public void hideSubMenu(MainMenuHeroesSubmenu submenu) {
		submenu.hideMe();
	}
	
	public void moveSubMenusRight() {
		// Set before repositioning because repositionSubmenus reads it when prevPrev and nextNext
		// are the same index.
		movingRight = true;
        currentlyViewedIndex = nextSubMenuIndex();
        repositionSubmenus();
	}
	
	public void moveSubMenusLeft() {
		movingRight = false;
        currentlyViewedIndex = prevSubMenuIndex();
        repositionSubmenus();
	}
	
	
	/// Callbacks ///
	
	private void OnSwipe(SwipeInfo swipeInfo) {
		// Only a horizontal component beyond 0.3 either way counts; anything between is ignored.
		if (swipeInfo.direction.x > 0.3f) {
			OnSwipeRight();
		} else if (swipeInfo.direction.x < -0.3f) {
			OnSwipeLeft();
		}
	}
	
	private void OnSwipeLeft() {
		if (MainMenuUI.mainMenuUi.isPremiumMenuUp || MainMenuPopup.showing) // no swiping while a popup is up
			return;
		
		// Only the cooldown is checked; its 0.3 seconds outlast the 0.25 second slot tweens.
		if (!isSomethingTweening()) {
			moveSubMenusRight();
			timeUntilCanMoveAgain = 0.3f;
			//Play tap SFX
			JalvazoAudio.PlayAndForget("HUDOpenUI");
		}
	}
	
	private void OnSwipeRight() {
		if (MainMenuUI.mainMenuUi.isPremiumMenuUp || MainMenuPopup.showing) // no swiping while a popup is up
			return;
		
		if (!isSomethingTweening()) {
			moveSubMenusLeft();
			timeUntilCanMoveAgain = 0.3f;
			//Play tap SFX
			JalvazoAudio.PlayAndForget("HUDSlideRight");
		}
	}
	
	public bool isSomethingTweening() {
		
		return timeUntilCanMoveAgain > 0.0f;
	}
}

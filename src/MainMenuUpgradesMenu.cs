/*
 * Shows the upgrade submenus as a wrap-around carousel, with one submenu centred and its
 * neighbours at x = -800 and x = +800, and moves through them on swipe, keyboard or arrow-button
 * input. Awake first removes submenus whose unlocking level has no stars. OnEnable then registers
 * the static instance, returns to index 0, refreshes every submenu and snaps them into place
 * without animation. Each move changes currentlyViewedIndex and calls repositionSubmenus, which
 * tweens every slot from that index. A 0.3 s cooldown, counted down in Update, drops any input
 * that arrives before it runs out.
 */
using UnityEngine;

public class MainMenuUpgradesMenu : MonoBehaviour {

    /// <summary>
    /// Set in OnEnable and cleared in OnDisable and OnDestroy, so the static Refresh reaches a menu
    /// only while it is enabled.
    /// </summary>
    public static MainMenuUpgradesMenu instance;
    public MainMenuUpgradesSubmenu[] submenus;

    /// <summary>
    /// Index into the filtered submenus array. It wraps at both ends through prevSubMenuIndex and
    /// nextSubMenuIndex.
    /// </summary>
    public int currentlyViewedIndex = 0;
    /// <summary>
    /// repositionSubmenus reads this only when a single submenu is both two steps back and two
    /// steps ahead.
    /// </summary>
    public bool movingRight = false; // false = moving left

    /// <summary>
    /// Seconds left in the move cooldown. Update stops decrementing once it reaches zero or below,
    /// so it can end slightly negative.
    /// </summary>
    float timeUntilCanMoveAgain;

    /// <summary>
    /// The ±800 values are the visible neighbour slots. The ±1600 values are parking spots just
    /// offscreen, which entering and leaving submenus tween from or to.
    /// </summary>
    float leftPos = -800;
    float rightPos = 800;
    float farRightPos = 1600;
    float farLeftPos = - 1600;

    private void Awake()
    {
        // Filtering runs in Awake, before OnEnable, so the index arithmetic in OnEnable already
        // uses the reduced array.
        filterMenus();
    }

    void Update()
    {
        if (timeUntilCanMoveAgain > 0f)
        {
            timeUntilCanMoveAgain -= Time.deltaTime;
        }
        // The keyboard is polled every frame, even during the cooldown, because the cooldown is
        // enforced inside OnSwipeLeft and OnSwipeRight.
        processKeyboardBasedMenuScrolling();
    }


    void OnEnable()
    {
        instance = this;
        // Every re-enable starts again at the first submenu.
        currentlyViewedIndex = 0;
        refresh();
        startPositionSubmenus();
        // The handler is added here and removed in OnDisable, so a hidden menu ignores swipes and
        // handlers don't pile up across enable cycles.
        Gesture.onSwipeEndE += OnSwipe;
    }

    void OnDisable()
    {
        instance = null;
        Gesture.onSwipeEndE -= OnSwipe;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Entry point for other code. It does nothing when no menu is enabled.
    /// </summary>
    public static void Refresh()
    {
        if (instance != null)
        {
            instance.refresh();
        }
    }

    public void refresh()
    {
        for (int i = 0; i < submenus.Length; i++)
        {
            submenus[i].refreshMenu();
        }
    }


    /// <summary>
    /// The left arrow shows the previous submenu, the same result as a rightward swipe.
    /// ClickedRight shows the next one. Both pass the same guards and cooldown as swipes.
    /// </summary>
    public void ClickedLeft()
    {
        OnSwipeRight();
    }

    public void ClickedRight()
    {
        OnSwipeLeft();
    }

    /// <summary>
    /// Animals, Corn, GrowthHormone and WaterTower are always kept. Antibiotics, Flak, Geneto and
    /// HiredHand are kept only when their named level has at least one star. A type not listed in
    /// the switch is dropped. The original order is preserved.
    /// </summary>
    void filterMenus()
    {
        if (LevelList.allLevelsUnlocked)
        {
            return;
        }

        System.Collections.Generic.List<MainMenuUpgradesSubmenu> submenusToKeep = new System.Collections.Generic.List<MainMenuUpgradesSubmenu>();

        for (int i = 0; i < submenus.Length; i++)
        {
            switch (submenus[i].upgradeType)
            {
                case MenuTutorials.UpgradeType.Animals:
                    submenusToKeep.Add(submenus[i]);
                    break;
                case MenuTutorials.UpgradeType.Antibiotics:
                    if (LevelList.getStars("roswell_nm_02") > 0)
                    {
                        submenusToKeep.Add(submenus[i]);
                    }
                    break;
                case MenuTutorials.UpgradeType.Corn:
                    submenusToKeep.Add(submenus[i]);
                    break;
                case MenuTutorials.UpgradeType.Flak:
                    if (LevelList.getStars("woodland_wa_02") > 0)
                    {
                        submenusToKeep.Add(submenus[i]);
                    }
                    break;
                case MenuTutorials.UpgradeType.Geneto:
                    if (LevelList.getStars("creston_oh_02") > 0)
                    {
                        submenusToKeep.Add(submenus[i]);
                    }
                    break;
                case MenuTutorials.UpgradeType.GrowthHormone:
                    submenusToKeep.Add(submenus[i]);
                    break;
                case MenuTutorials.UpgradeType.HiredHand:
                    if (LevelList.getStars("modesto_ca_02") > 0)
                    {
                        submenusToKeep.Add(submenus[i]);
                    }
                    break;
                case MenuTutorials.UpgradeType.WaterTower:
                    submenusToKeep.Add(submenus[i]);
                    break;
            }
        }
        submenus = submenusToKeep.ToArray();
    }


    /// <summary>
    /// Disowns every button in every submenu, then refreshes so button availability is recomputed.
    /// It saves PizzaPrefs last so the change persists.
    /// </summary>
    public void reset()
    {
        for (int i = 0; i < submenus.Length; i++)
        {
            submenus[i].disownMenu();
        }
        refresh();
        PizzaPrefs.SaveToDisk();
    }


    #region Positioning Submenus


    /// <summary>
    /// Places submenus instantly. The current one goes to the centre, the previous to the left, the
    /// next to the right, and all others are deactivated. With 5 submenus at index 0, submenu 4
    /// goes left, 1 goes right, and 2 and 3 are hidden. With 2 submenus, index 1 is both prev and
    /// next, and the prev check comes first, so it goes left.
    /// </summary>
    public void startPositionSubmenus()
    {

        int prevIndex = prevSubMenuIndex();
        int prevPrevIndex = prevIndex - 1;
        if (prevPrevIndex < 0)
        {
            prevPrevIndex = submenus.Length - 1;
        }

        int nextIndex = nextSubMenuIndex();
        int nextNextIndex = nextIndex + 1;
        if (nextNextIndex >= submenus.Length)
        {
            nextNextIndex = 0;
        }

        for (int i = 0; i < submenus.Length; i++)
        {
            if (i == currentlyViewedIndex)
            {
                startSubmenuInCenter(submenus[i]);
            }
            else if (i == prevIndex)
            {
                startSubmenuOnLeft(submenus[i]);
            }
            else if (i == nextIndex)
            {
                startSubmenuOnRight(submenus[i]);
            }
            else
            {
                hideSubMenu(submenus[i]);
            }
        }

    }



    /// <summary>
    /// Tweens instead of snapping. The submenus two steps away slide out to ±1600 rather than
    /// vanish. With 5 submenus moving right from 1 to 2, submenu 1 goes from the centre to the left
    /// and 3 enters on the right. Submenu 0, two steps back, leaves from -800 toward -1600, and 4
    /// is sent to the far right.
    /// </summary>
    public void repositionSubmenus()
    {

        int prevIndex = prevSubMenuIndex();
        int prevPrevIndex = prevIndex - 1;
        if (prevPrevIndex < 0)
        {
            prevPrevIndex = submenus.Length - 1;
        }

        int nextIndex = nextSubMenuIndex();
        int nextNextIndex = nextIndex + 1;
        if (nextNextIndex >= submenus.Length)
        {
            nextNextIndex = 0;
        }

        

        for (int i = 0; i < submenus.Length; i++)
        {
            if (i == currentlyViewedIndex)
            {
                positionSubmenuInCenter(submenus[i]);
            }
            else if (i == prevIndex)
            {
                positionSubmenuOnLeft(submenus[i]);
            }
            else if (i == nextIndex)
            {
                positionSubmenuOnRight(submenus[i]);
            }
            else if (i == prevPrevIndex)
            {
                // Example with 4 submenus, moving right from index 0 to 1: prev=0, next=2, and 3
                // is both prevPrev and nextNext; it was on the left, so it exits to the left.
                if (!movingRight && i == nextNextIndex)
                {
                    hideSubMenuOnRight(submenus[i]);
                }
                else
                {
                    hideSubMenuOnLeft(submenus[i]);
                }
            }
            else if (i == nextNextIndex)
            {
                hideSubMenuOnRight(submenus[i]);
            }
            else
            {
                // Submenus three or more steps away are deactivated outright.
                hideSubMenu(submenus[i]);
            }
        }

    }

    /// <summary>
    /// Wraps backwards: with 5 submenus, index 0 gives 4.
    /// </summary>
    public int prevSubMenuIndex()
    {
        if (currentlyViewedIndex > 0)
        {
            return currentlyViewedIndex - 1;
        }
        return submenus.Length - 1;
    }

    /// <summary>
    /// Wraps forwards: with 5 submenus, index 4 gives 0.
    /// </summary>
    public int nextSubMenuIndex()
    {
        if (currentlyViewedIndex < submenus.Length - 1)
        {
            return currentlyViewedIndex + 1;
        }
        return 0;
    }

    public MainMenuUpgradesSubmenu currentSubMenu()
    {
        return submenus[currentlyViewedIndex];
    }

    public MainMenuUpgradesSubmenu prevSubMenu()
    {
        return submenus[prevSubMenuIndex()];
    }

    public MainMenuUpgradesSubmenu nextSubMenu()
    {
        return submenus[nextSubMenuIndex()];
    }

    public void startSubmenuInCenter(MainMenuUpgradesSubmenu submenu)
    {
        submenu.gameObject.SetActive(true);
        // Every placement uses y = 11.7, so only x changes as submenus move.
        submenu.transform.localPosition = new Vector3(0, 11.7f, 0);
    }

    public void positionSubmenuInCenter(MainMenuUpgradesSubmenu submenu)
    {
        submenu.gameObject.SetActive(true);
        TweenPosition.Begin(submenu.gameObject, 0.25f, new Vector3(0, 11.7f, 0));
    }

    public void startSubmenuOnLeft(MainMenuUpgradesSubmenu submenu)
    {
        submenu.gameObject.SetActive(true);
        submenu.transform.localPosition = new Vector3(leftPos, 11.7f, 0);
    }

    public void positionSubmenuOnLeft(MainMenuUpgradesSubmenu submenu)
    {
        // A submenu that is inactive, or sitting right of x = 512, is first moved to -1600. It
        // then slides in from offscreen left instead of crossing the view.
        if (!submenu.gameObject.activeSelf || submenu.transform.localPosition.x > 512)
        {
            submenu.transform.localPosition = new Vector3(farLeftPos, 11.7f, 0);
            submenu.gameObject.SetActive(true);
        }
        TweenPosition.Begin(submenu.gameObject, 0.25f, new Vector3(leftPos, 11.7f, 0));
    }

    public void startSubmenuOnRight(MainMenuUpgradesSubmenu submenu)
    {
        submenu.gameObject.SetActive(true);
        submenu.transform.localPosition = new Vector3(rightPos, 11.7f, 0);
    }

    public void positionSubmenuOnRight(MainMenuUpgradesSubmenu submenu)
    {
        // The mirror of the left case. A submenu that is inactive, or left of centre, jumps to
        // +1600 first.
        if (!submenu.gameObject.activeSelf || submenu.transform.localPosition.x < 0)
        {
            submenu.transform.localPosition = new Vector3(farRightPos, 11.7f, 0);
            submenu.gameObject.SetActive(true);
        }
        submenu.gameObject.SetActive(true);
        TweenPosition.Begin(submenu.gameObject, 0.25f, new Vector3(rightPos, 11.7f, 0));
    }

    public void hideSubMenuOnLeft(MainMenuUpgradesSubmenu submenu)
    {
        // A submenu parked beyond x = 1000 jumps straight to -1600 instead of tweening across the
        // screen. Otherwise it tweens there over 0.25 s.
        if (submenu.transform.localPosition.x > 1000)
        {
            submenu.transform.localPosition = new Vector3(farLeftPos, 11.7f, 0);
        }
        else
        {
            TweenPosition.Begin(submenu.gameObject, 0.25f, new Vector3(farLeftPos, 11.7f, 0));
        }

    }

    public void hideSubMenuOnRight(MainMenuUpgradesSubmenu submenu)
    {
        // A submenu left of centre jumps to +1600 at once. Otherwise it tweens there over 0.5 s,
        // twice as long as the other tweens.
        if (submenu.transform.localPosition.x < 0)
        {
            submenu.transform.localPosition = new Vector3(farRightPos, 11.7f, 0);
        }
        else
        {
            TweenPosition.Begin(submenu.gameObject, 0.5f, new Vector3(farRightPos, 11.7f, 0));
        }
    }

    public void hideSubMenu(MainMenuUpgradesSubmenu submenu)
    {
        submenu.hideMe();
    }

    public void moveSubMenusRight()
    {
        // The direction and index must be set before repositionSubmenus, which derives every slot
        // from them.
        movingRight = true;
        currentlyViewedIndex = nextSubMenuIndex();
        repositionSubmenus();
        JalvazoAudio.PlayAndForget("HUDSlideRight");
    }

    public void moveSubMenusLeft()
    {
        movingRight = false;
        currentlyViewedIndex = prevSubMenuIndex();
        repositionSubmenus();
        JalvazoAudio.PlayAndForget("HUDOpenUI");
    }

    /// <summary>
    /// A positive horizontal axis, such as the right arrow, shows the next submenu, and anything
    /// else shows the previous one. GetButtonDown fires once per press, so holding the key does not
    /// repeat the move.
    /// </summary>
    public void processKeyboardBasedMenuScrolling()
    {
        if (Input.GetButtonDown("Horizontal"))
        {
            if (Input.GetAxis("Horizontal") > 0)
            {
                OnSwipeLeft();
            }
            else
            {
                OnSwipeRight();
            }
        }
    }

    #endregion


    #region Swipe Events

    private void OnSwipe(SwipeInfo swipeInfo)
    {
        // Only the x component beyond ±0.3 counts, so short or mostly vertical swipes are ignored.
        // Swiping right reveals the previous submenu, as if dragging the strip.
        if (swipeInfo.direction.x > 0.3f)
        {
            OnSwipeRight();
        }
        else if (swipeInfo.direction.x < -0.3f)
        {
            OnSwipeLeft();
        }
    }

    /// <summary>
    /// Ignored while the premium menu or a popup is up, or while the tutorials forbid swiping.
    /// Otherwise it advances to the next submenu only when the cooldown has expired, and restarts
    /// the cooldown at 0.3 s.
    /// </summary>
    private void OnSwipeLeft()
    {
        if (MainMenuUI.mainMenuUi.isPremiumMenuUp || MainMenuPopup.showing || !MenuTutorials.canSwipeMenu())
        {
            return;
        }

        if (!isSomethingTweening())
        {
            moveSubMenusRight();
            timeUntilCanMoveAgain = 0.3f;
        }
    }

    private void OnSwipeRight()
    {
        if (MainMenuUI.mainMenuUi.isPremiumMenuUp || MainMenuPopup.showing || !MenuTutorials.canSwipeMenu())
        {
            return;
        }

        if (!isSomethingTweening())
        {
            moveSubMenusLeft();
            timeUntilCanMoveAgain = 0.3f;
        }
    }

    /// <summary>
    /// Reports whether the cooldown is still running, not whether any tween is actually in
    /// progress.
    /// </summary>
    public bool isSomethingTweening()
    {
        return (timeUntilCanMoveAgain > 0f);
    }

    #endregion


}

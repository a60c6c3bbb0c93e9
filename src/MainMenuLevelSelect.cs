/*
 * Drives the main-menu map of locations and the level popup that leads to play. Each frame Update
 * pans a panel by raycasting the pointer onto a ground plane and zooms it from the mouse wheel or
 * a pinch, scaling it between 0.4 and 1 and keeping the point under the pointer fixed. Both pan
 * and zoom clamp the panel to limits scaled by the zoom. The popup runs LevelOptionsButtonPressed
 * first, which sets currLocation and currLevelIds, then LevelButtonPressed, which sets
 * currLevelId. The PlayButton then passes currLevelId to LoadScreen and loads the loading scene.
 * The farm-hero panel is redrawn from PersistentData whenever the component is enabled, a level is
 * opened or a hero is chosen.
 */
using UnityEngine;

public class MainMenuLevelSelect : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so it points at whichever instance woke most recently.
	/// </summary>
	public static MainMenuLevelSelect instance;
	public UIPanel slideyPanel;
	/// <summary>
	/// Limits for the panel's local x and y at scale 1. Update multiplies them by the current scale
	/// before clamping, so at scale 0.5 the allowed range is half as wide.
	/// </summary>
	public Vector2 slideyPanelMin;
	public Vector2 slideyPanelMax;
	public float dragThreshold;

	public GameObject levelPopup;
	public GameObject levelInfoStuff;
	public UILabel levelName;
	public UILabel shiftName;
	public UISprite[] checkboxes;
	public GameObject[] starsNotUnlocked;
	public UILabel[] starReqs;
	public UILabel levelDescription;

	public GameObject levelOptionsStuff;
	public UILabel locationName;
	public UILabel[] levelButtonLabels;
	public GameObject[] levelButtons;
	public GameObject lockedButton;
	public UISprite[] levelButtonStars;
	public UILabel[] levelButtonDescriptions;

	public MainMenuLevelButton[] locationButtons;

	public UILabel heroName;
	public UILabel heroPro;
	public UILabel heroCon;
	public UILabel selectHeroLabel;
	public GameObject playButton;
	public GameObject heroStuff;
	public GameObject heroStuffNone;
	public GameObject loveGuruModel;
	public GameObject drDoogieModel;
	public GameObject drillSargeModel;
	public GameObject madScientistModel;
	public GameObject captainBulkModel;

	/// <summary>
	/// Written by LevelButtonPressed and read by the PlayButton branch as the level to load.
	/// </summary>
	[System.NonSerialized] public string currLevelId;
	/// <summary>
	/// Level ids of the location open in the popup. LevelButton1 to LevelButton3 index 0 to 2 into
	/// this array.
	/// </summary>
	[System.NonSerialized] public string[] currLevelIds;
	[System.NonSerialized] public string currLocation;

	/// <summary>
	/// Zoom position in 0..1. Update maps it linearly to a panel scale of 0.4..1, so the starting
	/// 0.5 gives a scale of 0.7.
	/// </summary>
	private float zoomLerp = 0.5f;
	/// <summary>
	/// Change applied to zoomLerp each frame. OnPinch sets it and Update decays it, then zeroes it.
	/// </summary>
	private float zoomSpeed;
	private float cameraZoomSpeed = 0.005f;
	private Plane groundPlane;
	/// <summary>
	/// Ground-plane point under the pointer when the drag was anchored. Dragging sets the panel to
	/// slideyMouseDownPos plus the pointer's offset from this point.
	/// </summary>
	private Vector3 mouseDownPos;
	private Vector3 slideyMouseDownPos;
	private bool hasFocused;
	/// <summary>
	/// Set by any zoom input. It makes Update rescale the panel and shift it around the pointer in
	/// the same frame.
	/// </summary>
	private bool changedZoom;

	/// <summary>
	/// Written together with lastIndex by LevelButtonPressed. Both are static, so they outlive this
	/// component.
	/// </summary>
	public static string lastLevelID;
	public static int lastIndex;

	private void Awake()
	{
		instance = this;

		// The plane is y = 0 facing up. Pointer rays from the UI camera are cut against it,
		// turning screen positions into world positions on the map.
		Vector3 planeNormal = new Vector3( 0.0f, 1.0f, 0.0f);
		Vector3 planePoint = new Vector3( 0.0f, 0.0f, 0.0f );
		groundPlane = new Plane( planeNormal, planePoint );

		// Centres the map on the last level that LevelList reports as unlocked.
		if ( !hasFocused ) {
			focusOnLevel( LevelList.instance.getLastUnlockedLevel() );
		}
	}

	private void OnEnable() {
		// Subscribes only while enabled, and OnDisable removes the same handler, so a hidden menu
		// takes no pinch input.
		Gesture.onPinchE += OnPinch;
		refreshFarmHero();
	}

	private void OnDisable() {
		Gesture.onPinchE -= OnPinch;
	}

	private void OnPinch( PinchInfo pinchInfo ) {
		// The magnitude is capped at ±30, so one event gives a zoom speed of at most 30 × 0.005 =
		// 0.15 per frame. The sign is flipped, so a positive magnitude lowers zoomLerp and shrinks
		// the map.
		pinchInfo.magnitude = Mathf.Clamp( pinchInfo.magnitude, -30.0f, 30.0f );
		zoomSpeed = -1f * pinchInfo.magnitude * cameraZoomSpeed;
	}

	/// <summary>
	/// Re-anchors the drag on the pointer's current ground point and the panel's current world
	/// position. markZoomChanged also calls it, so a drag held through a zoom measures from the
	/// rescaled panel rather than from the old press point.
	/// </summary>
	public void setupMousedownPos() {
		float enter;
		Ray ray = UICamera.mainCamera.ScreenPointToRay( Input.mousePosition );
		groundPlane.Raycast( ray, out enter );
		mouseDownPos = ray.GetPoint( enter );
		slideyMouseDownPos = slideyPanel.transform.position;
	}

	private void markZoomChanged() {
		setupMousedownPos();
		changedZoom = true;
	}

	void Update() 
	{
		// Map input is ignored while the level-info popup's parent is active, the premium menu is
		// up, or a narration popup exists.
		if (levelInfoStuff.transform.parent.gameObject.activeSelf == true)
			return;

		if (MainMenuUI.mainMenuUi.isPremiumMenuUp)
			return;

		if(MenuTutorials.Instance.narPopup != null) 
			return;

		Vector3 zoomCenter = new Vector3( Screen.width/2, Screen.height/2, 0.0f);
		int touchCount = Input.touchCount;
		// The panel's scale before this frame's zoom. The re-anchoring step below divides by it to
		// get the scale ratio.
		float zoomScale = slideyPanel.transform.localScale.x;

		if ( Input.GetMouseButtonDown( 0 ) ) {
			setupMousedownPos();
		}

		// A drag is ignored when two or more touches are down, so a pinch does not also pan the
		// map.
		if ( Input.GetMouseButton( 0 ) && touchCount < 2 ) {
			float enter;
			Ray ray = UICamera.mainCamera.ScreenPointToRay( Input.mousePosition );
			groundPlane.Raycast( ray, out enter );
			Vector3 hitPoint = ray.GetPoint( enter );
			// World-space movement of the pointer since the anchor. For example, an anchor at
			// (2,0,3) with the pointer now at (3,0,3) moves the panel 1 unit in x from where it
			// stood at the press.
			Vector3 offset = hitPoint - mouseDownPos;
			if ( offset != Vector3.zero ) {
				slideyPanel.transform.position = slideyMouseDownPos + offset;

				// Limits scale with zoom. For example, a min of (-500,-300) at scale 0.7 becomes
				// (-350,-210). The Clamp extension is then applied to the local position.
				Vector2 min = slideyPanelMin * zoomScale;
				Vector2 max = slideyPanelMax * zoomScale;
				slideyPanel.transform.localPosition = slideyPanel.transform.localPosition.Clamp( min, max );
			}
		}

		float wheelAxis = Input.GetAxis( "Mouse ScrollWheel" ) * 1.0f;
		// The wheel value is clamped into 0..1 as the pinch's is, so scrolling past a limit
		// stores no overshoot.
		zoomLerp = Mathf.Clamp01( zoomLerp + wheelAxis );
		// Any wheel input marks a zoom change, even when the clamp held zoomLerp at 0 or 1.
		if ( wheelAxis != 0.0f ) {
			markZoomChanged();
		}

		if ( zoomSpeed != 0.0f ) {
			zoomLerp += zoomSpeed;
			zoomLerp = Mathf.Clamp01( zoomLerp );
			if ( zoomScale != zoomLerp ) {
				markZoomChanged();
			}

			// Frame-rate-based decay. At a frame time of 0.02 the speed keeps 92% of its value
			// each frame.
			zoomSpeed *= 1.0f - FunkyTimer.funkyTime * 4.0f; 

			// Once the speed falls below 0.005, which is one unit of pinch magnitude, it snaps to
			// zero.
			if ( Mathf.Abs( zoomSpeed ) < cameraZoomSpeed ) {
				zoomSpeed = 0.0f;
			}

			// The speed only lasts while the gesture is held: exactly two touches on a device, or
			// the right mouse button in the editor. Otherwise it is cleared at once.
			if ( ( Input.touchCount != 2 && !Application.isEditor ) || 
				 ( Application.isEditor && !Input.GetMouseButton(1) ) ) {
				zoomSpeed = 0.0f;
			} 
		}

		// For example, a zoomLerp of 0.25 gives a scale of 0.4 + 0.6 × 0.25 = 0.55.
		float zoomToUse = Mathf.Lerp( 0.4f, 1.0f, zoomLerp );
		if ( changedZoom ) {
			slideyPanel.transform.localScale = Vector3.one * zoomToUse;
		}
		float ratio = zoomToUse / zoomScale;

		// When the scale did not actually change, the panel is not moved.
		if ( zoomToUse == zoomScale ) {
			changedZoom = false;
		}

		// Keeps the ground point under the pointer fixed while scaling. With the point 10 units
		// from the panel pivot and scale going from 0.5 to 0.7, distScaled is 14. The panel moves
		// by 10 − 14 = −4, so the point lands at −4 + 14 = 10 from the old pivot, where it was.
		if (changedZoom) {
			changedZoom = false;
			float enter;
			Ray ray		 = UICamera.mainCamera.ScreenPointToRay( Input.mousePosition );
			Vector3 offsetofTouchFromCenter = Input.mousePosition - zoomCenter;
			groundPlane.Raycast( ray, out enter );
            
			Vector3 clickedPoint = ray.GetPoint( enter );
			Vector3 dist = clickedPoint - slideyPanel.transform.position;

			Vector3 distScaled = dist * zoomToUse / zoomScale;
			Vector3 targetPos = -distScaled + dist;
            
			slideyPanel.transform.position += targetPos;
            
			// The clamp uses the new scale's limits, because the panel was already rescaled this
			// frame.
			Vector2 min = slideyPanelMin * zoomToUse;
			Vector2 max = slideyPanelMax * zoomToUse;
			slideyPanel.transform.localPosition = slideyPanel.transform.localPosition.Clamp( min, max );
		}
	}

	public void ButtonPressed( string buttonId )
	{
		// Forwards to the two-argument overload with an empty message.
		ButtonPressed( buttonId, string.Empty );
	}

	public void ButtonPressed( string buttonId, string message = "")
	{
		// Checked on its own, outside the else-if chain below. No other id in that chain can equal
		// it.
		if ( buttonId == "ToggleLevelsButton" )
		{
			toggleLevelUnlocks();
			JalvazoAudio.PlayAndForget("HUDConfirm");
		}

		if ( buttonId == "PopupX" )
		{
			// Closes the popup and both of its sections, and brings the home button back.
			NGUITools.SetActive( levelPopup, false );
			NGUITools.SetActive( levelOptionsStuff, false);
			NGUITools.SetActive( levelInfoStuff, false);
			MainMenuUI.mainMenuUi.homeButton.SetActive( true );
			JalvazoAudio.PlayAndForget("HUDRemoveHoldingPen"); 
		}else if ( buttonId == "PlayButton" ){
			JalvazoAudio.PlayAndForget("HUDTapToPlay");
			// Hands the level to LoadScreen through static fields before switching scenes.
			LoadScreen.firstLoaded = true;
			LoadScreen.levelToLoad = currLevelId;
			Application.LoadLevel( "LoadingLand" );
		}else if (buttonId == "LevelButton1"){
			// These branches index currLevelIds directly. LevelOptionsButtonPressed must have
			// stored at least that many ids first.
			LevelButtonPressed(currLevelIds[0], 0);
		}else if (buttonId == "LevelButton2"){
			LevelButtonPressed(currLevelIds[1], 1);
		}else if (buttonId == "LevelButton3"){
			LevelButtonPressed(currLevelIds[2], 2);
		}else if (buttonId.StartsWith("HeroStuff")){
			JalvazoAudio.PlayAndForget("HUDConfirm"); 
			showHeroOptions();
		}else if (buttonId == "SelectHeroButton"){
			JalvazoAudio.PlayAndForget("HUDConfirm"); 
			showHeroOptions();
		}
	}
	
	public void LevelButtonPressed( string levelId, int index ){
		// Records the choice in the statics before showing it.
		lastLevelID = levelId; lastIndex = index;
		JalvazoAudio.PlayAndForget("HUDPlaceHoldingPen"); 
        currLevelId = levelId;
        MainMenuUI.mainMenuUi.homeButton.SetActive( false );
		NGUITools.SetActive( levelPopup, true );
		// Swaps the popup from the location's level list to the single level's details.
		NGUITools.SetActive( levelOptionsStuff, false);
		NGUITools.SetActive( levelInfoStuff, true);

		// Only indexes 0 and 1 have shift names. For index 2, shiftName keeps whatever text it had
		// before.
		if (index == 0) {
			shiftName.text = Language.Get("first_shift", "Level Names");
		} else if (index == 1) {
			shiftName.text = Language.Get("second_shift", "Level Names");
		}

        // The title comes from currLocation, which LevelOptionsButtonPressed or the location
        // button sets first.
        levelName.text = Language.Get(currLocation, "Level Names");
		levelDescription.text = Language.Get( levelId, "Level Descriptions");

        LevelGoals goals = PersistentData.data.GetLevelGoals(levelId);
        // The first two star requirements are meat weights. The third is a free-text goal from
        // LevelGoals.
        starReqs[0].text = goals.requiredMeatLbs1.ToString() + " " + Language.Get("meatUnits", "General Strings");
        starReqs[1].text = goals.requiredMeatLbs2.ToString() + " " + Language.Get("meatUnits", "General Strings");
        starReqs[2].text = goals.getGoalDesc();

        // Reads the saved star count straight from prefs under the key levelId plus "Stars".
        int stars = PizzaPrefs.GetInt(levelId + "Stars", 0);
		for(int i = 0; i < checkboxes.Length; ++i ) {
            // The locked overlay for star i shows when fewer than i+1 stars are earned. For
            // example, 2 stars hides overlays 0 and 1 and shows overlay 2.
            starsNotUnlocked[i].SetActive(stars <= i);
		}

		refreshFarmHero();
	}

	/// <summary>
	/// Opens the popup on a location's list of levels and remembers the location and its ids for
	/// the level buttons.
	/// </summary>
	public void LevelOptionsButtonPressed(string locationID, string[] levelIds )
	{
		JalvazoAudio.PlayAndForget("HUDPlaceHoldingPen"); 
		MainMenuUI.mainMenuUi.homeButton.SetActive( false );
		NGUITools.SetActive( levelPopup, true );
		NGUITools.SetActive( levelOptionsStuff, true);
		NGUITools.SetActive( levelInfoStuff, false);

        currLevelIds = levelIds;
        currLocation = locationID;
        locationName.text = Language.Get(locationID, "Level Names");

        lockedButton.SetActive(false);
		// A slot shows only if the location has an id for it and that level is unlocked. Other
		// slots are hidden.
		for ( int i = 0; i < levelButtons.Length; ++i ) {
            if ( i < levelIds.Length && LevelList.isLevelUnlocked(levelIds[i]) )
            {
				int stars = LevelList.getStars( currLevelIds[ i ] );
				for ( int s = 0; s < 3; ++s )
				{
					if ( stars > s )
					{
						// Stars are stored flat, three per button. Button 1's third star is at
						// index 1 × 3 + 2 = 5. Earned stars are white and the rest black.
						levelButtonStars[ i * 3 + s ].color = Color.white;
					}
					else
					{
						levelButtonStars[ i * 3 + s ].color = Color.black;
					}
				}

				NGUITools.SetActive( levelButtons[ i ], true );

				// As in LevelButtonPressed, only slots 0 and 1 get a shift label.
				if (i == 0) {
					levelButtonLabels [i].text = Language.Get ("first_shift", "Level Names");
				} else if (i == 1) {
					levelButtonLabels [i].text = Language.Get ("second_shift", "Level Names");
				}

				levelButtonDescriptions[ i ].text = Language.Get(levelIds[i], "Level Descriptions");
            }
            else
            {
                NGUITools.SetActive(levelButtons[i], false);
                // The locked placeholder appears only when slot 1 is the hidden one.
                if (i == 1)
                {
                    lockedButton.SetActive(true);
                }
			}
		}
	}

	public void selectHero( PersistentData.FarmHero hero )
	{
		// Stores the hero, then redraws the panel so the change shows at once.
		PersistentData.setFarmHero( hero );
		refreshFarmHero();
	}

	public void refreshFarmHero()
	{
		// With no hero, the placeholder panel shows instead of the hero details.
		if ( PersistentData.activeHero == PersistentData.FarmHero.None )
		{
			NGUITools.SetActive( heroStuff, false );
			NGUITools.SetActive( heroStuffNone, true );
		}
		else
		{
			NGUITools.SetActive( heroStuff, true );
			NGUITools.SetActive( heroStuffNone, false );

			// The prefix is the base localisation key. prefix, prefix + "Pro" and prefix + "Con"
			// are looked up in the FarmHeroes table. For a hero value not matched below, the
			// prefix stays "madScientist" and the models are left as they were.
			string prefix = "madScientist";
			switch (PersistentData.activeHero)
			{
				case PersistentData.FarmHero.MadScientist:
					prefix = "madScientist";
					// Each case turns on only its own model and turns off the other four.
					madScientistModel.SetActive( true );
					drillSargeModel.SetActive( false );
					drDoogieModel.SetActive( false );
					loveGuruModel.SetActive( false );
					captainBulkModel.SetActive( false );
					break;
				case PersistentData.FarmHero.DrillSarge:
					prefix = "drillSergeant";
					madScientistModel.SetActive( false );
					drillSargeModel.SetActive( true );
					drDoogieModel.SetActive( false );
					loveGuruModel.SetActive( false );
					captainBulkModel.SetActive( false );
					break;
				case PersistentData.FarmHero.DoctorDoogie:
					prefix = "doctorDoogie";
					madScientistModel.SetActive( false );
					drillSargeModel.SetActive( false );
					drDoogieModel.SetActive( true );
					loveGuruModel.SetActive( false );
					captainBulkModel.SetActive( false );
					break;
				case PersistentData.FarmHero.Cherub:
					prefix = "loveGuru";
					madScientistModel.SetActive( false );
					drillSargeModel.SetActive( false );
					drDoogieModel.SetActive( false );
					loveGuruModel.SetActive( true );
					captainBulkModel.SetActive( false );
					break;
				case PersistentData.FarmHero.CaptainBulk:
					prefix = "captainBulk";
					madScientistModel.SetActive( false );
					drillSargeModel.SetActive( false );
					drDoogieModel.SetActive( false );
					loveGuruModel.SetActive( false );
					captainBulkModel.SetActive( true );
					break;
			}

			heroName.text = Language.Get( prefix, "FarmHeroes" );
			heroPro.text = Language.Get( prefix + "Pro", "FarmHeroes" );
			heroCon.text = Language.Get( prefix + "Con", "FarmHeroes" );
		}
	}

	public void showHeroOptions()
	{
		// Delegates to MainMenuUI to switch to the hero-select screen.
		MainMenuUI.mainMenuUi.goToSelectFarmHero();
	}

	public void toggleLevelUnlocks()
	{
		// Flips the global unlock flag, then has every location button re-check its availability
		// so the map matches.
		LevelList.allLevelsUnlocked = !LevelList.allLevelsUnlocked;

		for ( int i = 0; i < locationButtons.Length; i++ )
		{
			locationButtons[i].checkAvailablity();
		}
	}

	/// <summary>
	/// Centres the map on the location that holds the given level, clamped to the scale-1 limits.
	/// The panel keeps its z.
	/// </summary>
	public void focusOnLevel(string levelName)
	{
		// Runs only while hasFocused is false. Every location is scanned, so a level listed under
		// more than one location ends up centred on the last match.
		if (!hasFocused) {
			for (int i = 0; i < locationButtons.Length; i++ ) {
				for (int j = 0; j < locationButtons[i].levelIds.Length; j++) {
					if (locationButtons[i].levelIds[j] == levelName){

						// Negating the button's local x and y brings that button to the panel
						// parent's origin.
						slideyPanel.transform.localPosition = new Vector3 (-locationButtons[i].transform.localPosition.x,
					                                                        -locationButtons[i].transform.localPosition.y,
					                                                        slideyPanel.transform.localPosition.z);
						Vector2 min = slideyPanelMin;
						Vector2 max = slideyPanelMax;
						slideyPanel.transform.localPosition = slideyPanel.transform.localPosition.Clamp( min, max );
					}
				}
			} 
		}
	}

}

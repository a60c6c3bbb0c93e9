// A level's UI: the HUD, the pause screen with its settings, the game-over screen and the side panels.
using UnityEngine;

public static class LevelUi
{
	/// <summary>
	/// Unlike the buttons built below with a target and "OnClick", this one gets no message route
	/// from Kit.Button; the target goes to a MainMenuGenericButton instead. With a label, a child
	/// named name + "Label" is added, e.g. "SettingsXOutLabel".
	/// </summary>
	static GameObject Btn(string name, Transform parent, GameObject target, string label = null)
	{
		GameObject b = Kit.Button(name, parent);
		b.AddComponent<MainMenuGenericButton>().target = target;
		if (label != null) Kit.Label(name + "Label", b.transform, label);
		return b;
	}

	/// <summary>
	/// Names count from 1, not 0: Sprites("ProgressStar", hud, 3) gives ProgressStar1,
	/// ProgressStar2 and ProgressStar3 at indexes 0 to 2. With n of 0 the array is empty.
	/// </summary>
	static UISprite[] Sprites(string name, Transform parent, int n)
	{
		UISprite[] s = new UISprite[n];
		for (int i = 0; i < n; i++) s[i] = Kit.Sprite(name + (i + 1), parent);
		return s;
	}

	/// <summary>
	/// Same naming as Sprites: Labels("StarReq", popup, 3) gives StarReq1 to StarReq3.
	/// </summary>
	static UILabel[] Labels(string name, Transform parent, int n)
	{
		UILabel[] s = new UILabel[n];
		for (int i = 0; i < n; i++) s[i] = Kit.Label(name + (i + 1), parent);
		return s;
	}

	/// <summary>
	/// Builds every group under one GameUIManager object. Player's typed commands find these
	/// objects by name, so renaming one changes the command that reaches it. The pause screen and
	/// the game-over popup are switched off once they are filled, and the release-early button also
	/// starts off.
	/// </summary>
	public static GameUIManager Build(Transform root)
	{
		GameUIManager ui = Kit.Add<GameUIManager>("GameUI", root);
		GameObject go = ui.gameObject;
		Transform t = ui.transform;

		Transform hud = (ui.mainUIGroup = Kit.Obj("HUD", t)).transform;
		ui.waveText = Kit.Label("WaveText", hud);
		ui.murderbuxText = Kit.Label("MurderbuxText", hud);
		ui.murderbuxSprites = new[] { Kit.Sprite("MurderbuxIcon", hud) };
		ui.meatText = Kit.Label("MeatText", hud);
		ui.meater = Kit.Sprite("Meater", hud);
		ui.meatIcons = new[] { Kit.Sprite("MeatIcon", Kit.Obj("MeatIconHolder", hud).transform).gameObject };
		ui.progressStarFills = Sprites("ProgressStar", hud, 3);
		ui.speedText = Kit.Label("SpeedText", Kit.Button("SpeedButton", hud, go, "OnClick").transform, "1x");
		// These three buttons are kept in no field; each sends OnClick to the GameUIManager
		// object.
		Kit.Button("PauseButton", hud, go, "OnClick");
		Kit.Button("CameraSwapButton", hud, go, "OnClick");
		Kit.Button("StartWaveButton", hud, go, "OnClick");
		// LevelTutorialSteps.Build aims its 2D start-wave arrow at this field, so the field has to
		// be set by the time that runs.
		ui.releaseEarlyButton = Kit.Button("EarlyReleaseButton", hud, go, "OnClick");
		ui.releaseEarlyLabel = Kit.Label("EarlyReleaseLabel", ui.releaseEarlyButton.transform);
		ui.releaseEarlyRewardLabel = Kit.Label("EarlyReleaseReward", ui.releaseEarlyButton.transform);
		ui.releaseEarlyButton.SetActive(false);
		ui.normalRightTab = Kit.Obj("RightTab", hud);
		ui.infoButton = Kit.Button("InfoButton", hud);
		ui.infoButton.AddComponent<GameInfoButton>();
		// It is hidden by a zero scale rather than by switching it off, so it stays active:
		// Player.Screen checks only activity, enabled state and text, and still lists it among the
		// labels.
		ui.finalWaveLabel = Kit.Label("FinalWaveLabel", hud, "Final wave!");
		ui.finalWaveLabel.transform.localScale = Vector3.zero;
		ui.helperHolder = Kit.Obj("HelperHolder", hud);
		ui.helperLabel = Kit.Label("HelperLabel", ui.helperHolder.transform);
		// Two pools of 50, filled in one loop so that index i of each is made together. Every copy
		// starts off, and all meat copies share the name "MeatDupe" and all bux copies the name
		// "BuxDupe".
		ui.meatSpriteDupeys = new FakeMeatMoney[50];
		ui.buxSpriteDupeys = new FakeMeatMoney[50];
		for (int i = 0; i < 50; i++)
		{
			(ui.meatSpriteDupeys[i] = Kit.Add<FakeMeatMoney>("MeatDupe", hud)).gameObject.SetActive(false);
			(ui.buxSpriteDupeys[i] = Kit.Add<FakeMeatMoney>("BuxDupe", hud)).gameObject.SetActive(false);
		}
		ui.tutorialPanel = Kit.Obj("TutorialPanel", t);

		Transform pause = (ui.pauseObject = Kit.Obj("Pause", t)).transform;
		Transform buttons = (ui.pauseButtonGroup = Kit.Obj("PauseButtons", pause)).transform;
		// The pause buttons are stored only as a group. "ExitToMenu" is also the name of a
		// game-over button, and Player.Find looks only at active objects, so which of the two a
		// click by that name reaches depends on which screen is active.
		foreach (string b in new[] { "ResumeButton", "RestartLevel", "ExitToMenu", "SettingsButton" }) Kit.Button(b, buttons, go, "OnClick");
		Transform popup = (ui.pausePopup = Kit.Obj("PausePopup", pause)).transform;
		ui.levelName = Kit.Label("LevelName", popup);
		ui.shiftName = Kit.Label("ShiftName", popup);
		ui.levelDescription = Kit.Label("LevelDescription", popup);
		ui.checkboxes = Sprites("Checkbox", popup, 3);
		ui.starReqs = Labels("StarReq", popup, 3);
		ui.starsNotUnlocked = new GameObject[3];
		for (int i = 0; i < 3; i++) ui.starsNotUnlocked[i] = Kit.Obj("StarLock" + (i + 1), popup);
		// The model objects sit under heroStuff, while heroStuffNone is its sibling on the popup.
		// Some object names differ from their fields: drDoogieModel is "DoctorModel" and
		// drillSargeModel is "WhipCrackerModel".
		ui.heroStuff = Kit.Obj("Hero", popup);
		ui.heroName = Kit.Label("HeroName", ui.heroStuff.transform);
		ui.loveGuruModel = Kit.Obj("LoveGuruModel", ui.heroStuff.transform);
		ui.drDoogieModel = Kit.Obj("DoctorModel", ui.heroStuff.transform);
		ui.drillSargeModel = Kit.Obj("WhipCrackerModel", ui.heroStuff.transform);
		ui.madScientistModel = Kit.Obj("MadScientistModel", ui.heroStuff.transform);
		ui.captainBulkModel = Kit.Obj("CaptainBulkModel", ui.heroStuff.transform);
		ui.heroStuffNone = Kit.Obj("NoHero", popup);
		// Each control's onChange calls the settings method of the given name. Player.Set relies
		// on this: "set MusicSlider 0.5" sets the value to 0.5 and then runs that onChange, which
		// calls musicSliderChanged.
		MainMenuSettings settings = ui.mainMenuSettings = Kit.Add<MainMenuSettings>("Settings", pause);
		(settings.musicSlider = Kit.Add<UISlider>("MusicSlider", settings.transform)).onChange.Add(Kit.Call(settings, "musicSliderChanged"));
		(settings.sfxSlider = Kit.Add<UISlider>("SfxSlider", settings.transform)).onChange.Add(Kit.Call(settings, "sfxSliderChanged"));
		(settings.fullscreenToggle = Kit.Add<UIToggle>("FullscreenToggle", settings.transform)).onChange.Add(Kit.Call(settings, "ToggleFullscreen"));
		settings.towerOptionsLabel = Kit.Label("TowerOptions", settings.transform);
		// The close button's target is the GameUIManager object, not the settings component.
		Btn("SettingsXOut", settings.transform, go);
		// The pause group is switched off only after its settings are built, so all of it starts
		// hidden together.
		ui.pauseObject.SetActive(false);

		Transform over = (ui.gameOverPopup = Kit.Obj("GameOver", t)).transform;
		ui.gameOverLevelName = Kit.Label("GameOverLevelName", over);
		ui.gameOverShiftName = Kit.Label("GameOverShiftName", over);
		ui.continueResetText = Kit.Label("ContinueText", over);
		ui.winLoseStamp = Kit.Sprite("Stamp", over);
		ui.winStars = Kit.Sprite("WinStars", over);
		ui.loseStars = Kit.Sprite("LoseStars", over);
		ui.gameOverStarBurst = Kit.Sprite("StarBurst", over);
		ui.gameOverCheckboxes = Sprites("GameOverCheckbox", over, 3);
		ui.gameOverStampers = Sprites("Stamper", over, 3);
		ui.gameOverStarReqs = Labels("GameOverStarReq", over, 3);
		ui.meatCollectedLabel = Kit.Label("MeatCollected", over);
		ui.murderbuxLabel = Kit.Label("MurderbuxLeft", over);
		ui.livestockLostLabel = Kit.Label("LivestockLost", over);
		ui.towersBuiltLabel = Kit.Label("TowersBuilt", over);
		ui.hiredHandsLabel = Kit.Label("HiredHands", over);
		ui.relocationLabel = Kit.Label("Relocations", over);
		ui.goldEarnedLabel = Kit.Label("GoldEarned", over);
		// The order is Replay, Next, Exit, at indexes 0 to 2.
		ui.gameOverButtons = new[] { Kit.Button("ReplayButton", over, go, "OnClick"), Kit.Button("NextButton", over, go, "OnClick"), Kit.Button("ExitToMenu", over, go, "OnClick") };
		ui.gameOverPopup.SetActive(false);

		TowerSelectionPanel towers = ui.towerSelectionPanel = Kit.Add<TowerSelectionPanel>("TowerPanel", t);
		towers.towerText = Kit.Label("TowerText", towers.transform);
		towers.towerOptionBG = Kit.Obj("TowerOptionBG", towers.transform);
		towers.towerButtons = new System.Collections.Generic.List<Transform>();
		towers.towerCosts = new System.Collections.Generic.List<UILabel>();
		towers.popouts = new System.Collections.Generic.List<Transform>();
		// The three lists grow in step, so index i of towerButtons, towerCosts and popouts always
		// belongs to the same button. Each popout starts off.
		foreach (string b in new[] { "GenetoButton", "HormoneButton", "CornButton", "WaterButton", "AntibioButton", "FlakButton" })
		{
			GameObject button = Btn(b, towers.transform, towers.gameObject);
			SetButtonHotkeyAndLabel hotkey = button.AddComponent<SetButtonHotkeyAndLabel>();
			hotkey.KeyBindingToWatch = button.AddComponent<UIKeyBinding>();
			hotkey.LabelToUpdate = Kit.Label(b + "Key", button.transform);
			towers.towerButtons.Add(button.transform);
			towers.towerCosts.Add(Kit.Label(b + "Cost", button.transform));
			GameObject popout = Kit.Obj(b + "Popout", button.transform);
			popout.SetActive(false);
			towers.popouts.Add(popout.transform);
		}
		// The upgrade panel is added with none of its fields set and is kept in no field here.
		Kit.Add<TowerUpgradeSelectionPanel>("UpgradePanel", t);

		SlaughterHouseButtonsPanel crews = Kit.Add<SlaughterHouseButtonsPanel>("SlaughterhousePanel", t);
		// GetComponent<UISprite> assumes that Kit.Button puts a UISprite on the button; without
		// one, these fields would be null.
		crews.meatmobileButton = Btn("Meatmobile", crews.transform, crews.gameObject).GetComponent<UISprite>();
		crews.meatmobileText = Kit.Label("MeatmobileText", crews.meatmobileButton.transform);
		crews.draggersButton = Btn("Draggers", crews.transform, crews.gameObject).GetComponent<UISprite>();
		crews.draggersText = Kit.Label("DraggersText", crews.draggersButton.transform);
		crews.meatmobileCapsules = Sprites("MeatmobileCapsule", crews.transform, 3);
		crews.draggerCapsules = Sprites("DraggerCapsule", crews.transform, 3);

		PowerupsPanel power = ui.powerupsPanel = Kit.Add<PowerupsPanel>("PowerupsPanel", t);
		GameObject pg = power.gameObject;
		power.openCloseButton = Btn("PowerupsButton", power.transform, pg).GetComponent<UISprite>();
		// The count labels below are attached by index, so this order must match them: 0
		// duplicator, 1 fat bomb, 2 pen, 3 meat barrel, 4 bux bag.
		string[] names = { "DuplicatorButton", "FatBombButton", "PenButton", "GimmeMeatButton", "GimmeBuxButton" };
		power.powerupButtons = new UISprite[names.Length];
		for (int i = 0; i < names.Length; i++) power.powerupButtons[i] = Btn(names[i], power.transform, pg).GetComponent<UISprite>();
		power.duplicatorCountLabel = Kit.Label("DuplicatorCount", power.powerupButtons[0].transform);
		power.fatBombCountLabel = Kit.Label("FatBombCount", power.powerupButtons[1].transform);
		power.penCountLabel = Kit.Label("PenCount", power.powerupButtons[2].transform);
		power.barrelOMeatCountLabel = Kit.Label("MeatBarrelCount", power.powerupButtons[3].transform);
		power.bagOMurderbuxCountLabel = Kit.Label("BuxBagCount", power.powerupButtons[4].transform);
		power.infoStuff = Kit.Obj("PowerupInfo", power.transform);
		power.powerupName = Kit.Label("PowerupName", power.transform);
		power.powerupDesc = Kit.Label("PowerupDesc", power.transform);
		power.powerupCost = Kit.Label("PowerupCost", power.transform);
		power.activateText = Kit.Label("ActivateText", power.transform);
		power.playerNugz = Kit.Label("PlayerGold", power.transform);
		power.cancelButton = Btn("CancelButton", power.transform, pg);
		power.confirmIndicator = Kit.Obj("ConfirmIndicator", power.transform);
		return ui;
	}
}

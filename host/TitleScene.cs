// "TitleScreen_01": the title menu and every menu screen it opens, as the scene holds them: the title, the overlay
// buttons, the level select map and its popups, and the confirm popup here; the other screens in TitleScreens.cs.
using System.Collections.Generic;
using UnityEngine;

public static partial class TitleScene
{
	static MainMenuUI ui;

	public static void Build()
	{
		// NGUI's UIRoot scales the UI to 2 / height world units, and its camera sees one unit up and down.
		Transform root = Kit.Obj("UI Root").transform;
		root.localScale = Vector3.one * (2f / 720f);
		Camera cam = Kit.Add<Camera>("Camera", root);
		cam.orthographic = true;
		cam.orthographicSize = 1f;
		cam.transform.localPosition = new Vector3(0f, 0f, -500f);
		cam.tag = "MainCamera";
		cam.gameObject.AddComponent<UICamera>();

		GameObject menu = Kit.Obj("MainMenu", root, typeof(UIPanel), typeof(MainMenuPanelHandler));
		ui = menu.AddComponent<MainMenuUI>();
		Transform m = menu.transform;
		ui.levelSettings = new List<LevelSettings>();
		ui.anchorsToPreProcess = new List<UIAnchor>();
		Overlay(m);
		TitleStuff(m);
		ui.levelSelectScreen = LevelSelect(m);
		ui.settingsMenu = Settings(m);
		MainMenuUpgradesMenu upgrades = Upgrades(m);
		ui.upgradesMenu = upgrades.gameObject;
		ui.farmHeroesMenu = Heroes(m);
		ui.powerupsMenu = Powerups(m);
		ui.achievementsMenu = Achievements(m);
		ui.statsMenu = Stats(m);
		ui.creditsPopup = Credits(m);
		ui.goldMenu = GoldMenu(m);
		Popup(m);
		AchievementPopup(m);
		DevTools(m, ui.levelSelectScreen, upgrades);
		Tutorials(root);
	}

	// A button that MainMenuUI.ButtonPressed knows by its name.
	static GameObject Menu(string name, Transform parent)
	{
		GameObject b = Kit.Button(name, parent, null, "ButtonPressed");
		b.AddComponent<MainMenuButton>();
		return b;
	}

	// A button that sends its name to target's ButtonPressed (or, with a param, calls the method of its name).
	static GameObject Generic(string name, Transform parent, GameObject target, string param = null)
	{
		GameObject b = Kit.Button(name, parent);
		MainMenuGenericButton g = b.AddComponent<MainMenuGenericButton>();
		g.target = target;
		g.param = param;
		return b;
	}

	// A menu screen, off until its button opens it; with an anchor, MainMenuUI sets it up once on waking.
	static GameObject Page(string name, Transform parent, bool anchored = true)
	{
		GameObject g = Kit.Obj(name, parent);
		if (anchored) ui.anchorsToPreProcess.Add(Kit.Add<UIAnchor>("Anchor", g.transform));
		g.SetActive(false);
		return g;
	}

	static T Page<T>(string name, Transform parent, bool anchored = true) where T : Component => Page(name, parent, anchored).AddComponent<T>();

	static void Overlay(Transform m)
	{
		Transform o = Kit.Obj("MainScreenOverlay", m).transform;
		ui.anchorsToPreProcess.Add(Kit.Add<UIAnchor>("Anchor", o));
		ui.homeButton = Menu("BackHome", o);
		ui.backButton = Menu("BackToLevels", o);
		ui.settingsButton = Menu("Settings", o);
		ui.farmHeroesButton = Menu("FarmHeroes", o);
		ui.powerupsButton = Menu("Powerups", o);
		ui.upgradesButton = Menu("Upgrades", o);
		ui.settingsButtonLong = Menu("Settings", o);
		ui.farmHeroesButtonLong = Menu("FarmHeroes", o);
		ui.powerupsButtonLong = Menu("Powerups", o);
		ui.upgradesButtonLong = Menu("Upgrades", o);
		ui.starsIndicator = Kit.Sprite("StarsIndicator", o).gameObject;
		ui.starsLabel = Kit.Label("StarsLabel", ui.starsIndicator.transform);
		ui.goldIndicator = Menu("GoldNugs", o);
		ui.goldLabel = Kit.Label("GoldLabel", ui.goldIndicator.transform);
		ui.plusObject = Kit.Sprite("Plus", ui.goldIndicator.transform).gameObject;
		ui.tutorialPanel = Kit.Obj("TutorialPanel", o, typeof(UIPanel));
	}

	static void TitleStuff(Transform m)
	{
		Transform t = Kit.Obj("StartScreen", m).transform;
		ui.startScreenStuff = t.gameObject;
		Menu("PressToStart", t);
		ui.exitButton = Menu("ExitGameButton", t);
		foreach (string b in new[] { "Settings", "Credits", "GameCenter", "Stats", "Twitter", "Facebook" }) Menu(b, t);
		ui.jobTitleLabel = Kit.Label("JobTitle", t);
	}

	static MainMenuLevelSelect LevelSelect(Transform m)
	{
		MainMenuLevelSelect ls = Page<MainMenuLevelSelect>("LevelSelect", m);
		GameObject me = ls.gameObject;
		Transform map = (ls.slideyPanel = Kit.Add<UIPanel>("Map", ls.transform)).transform;
		ls.slideyPanelMin = new Vector2(-500f, -300f);
		ls.slideyPanelMax = new Vector2(500f, 300f);
		ls.dragThreshold = 10f;
		var locations = MenuPrefabs.Locations;
		ls.locationButtons = new MainMenuLevelButton[locations.Length];
		for (int i = 0; i < locations.Length; i++)
		{
			MainMenuLevelButton b = ls.locationButtons[i] = Kit.Button(locations[i].id, map).AddComponent<MainMenuLevelButton>();
			b.transform.localPosition = new Vector3(-400f + 200f * i, i % 2 == 0 ? 120f : -100f, 0f);
			b.mapSprite = b.GetComponent<UISprite>();
			b.mapName = Kit.Label("MapName", b.transform);
			b.levelIds = locations[i].levels;
			b.locationID = locations[i].id;
			b.stars = Kit.Sprites("Star", b.transform, 3 * b.levelIds.Length);
			b.mySlaughterhouse = Kit.Button(locations[i].id + "_Slaughterhouse", map);
			b.mySlaughterhouse.transform.localPosition = b.transform.localPosition + new Vector3(0f, 60f, 0f);
			b.mySlaughterhouse.AddComponent<MainMenuLevelButtonReference>().myButton = b;
		}

		Transform popup = (ls.levelPopup = Kit.Obj("LevelPopup", ls.transform)).transform;
		ls.levelPopup.SetActive(false);
		Generic("PopupX", popup, me);
		Transform info = (ls.levelInfoStuff = Kit.Obj("LevelInfo", popup)).transform;
		ls.levelName = Kit.Label("LevelName", info);
		ls.shiftName = Kit.Label("ShiftName", info);
		ls.checkboxes = Kit.Sprites("Checkbox", info, 3);
		ls.starsNotUnlocked = new GameObject[3];
		for (int i = 0; i < 3; i++) ls.starsNotUnlocked[i] = Kit.Sprite("StarLock", ls.checkboxes[i].transform).gameObject;
		ls.starReqs = Kit.Labels("StarReq", info, 3);
		ls.levelDescription = Kit.Label("LevelDescription", info);
		ls.playButton = Generic("PlayButton", info, me);
		Transform hero = (ls.heroStuff = Generic("HeroStuff", info, me)).transform;
		ls.heroName = Kit.Label("HeroName", hero);
		ls.heroPro = Kit.Label("HeroPro", hero);
		ls.heroCon = Kit.Label("HeroCon", hero);
		ls.madScientistModel = Kit.Obj("MadScientistModel", hero);
		ls.loveGuruModel = Kit.Obj("LoveGuruModel", hero);
		ls.drillSargeModel = Kit.Obj("DrillSargeModel", hero);
		ls.drDoogieModel = Kit.Obj("DrDoogieModel", hero);
		ls.captainBulkModel = Kit.Obj("CaptainBulkModel", hero);
		ls.heroStuffNone = Kit.Obj("HeroStuffNone", info);
		ls.selectHeroLabel = Kit.Label("SelectHeroLabel", Generic("SelectHeroButton", ls.heroStuffNone.transform, me).transform, "selectHero");

		Transform options = (ls.levelOptionsStuff = Kit.Obj("LevelOptions", popup)).transform;
		ls.locationName = Kit.Label("LocationName", options);
		ls.levelButtons = new GameObject[3];
		ls.levelButtonLabels = new UILabel[3];
		ls.levelButtonDescriptions = new UILabel[3];
		ls.levelButtonStars = new UISprite[9];
		for (int i = 0; i < 3; i++)
		{
			Transform b = (ls.levelButtons[i] = Generic("LevelButton" + (i + 1), options, me)).transform;
			ls.levelButtonLabels[i] = Kit.Label("Shift", b);
			ls.levelButtonDescriptions[i] = Kit.Label("Description", b);
			Kit.Sprites("Star", b, 3).CopyTo(ls.levelButtonStars, 3 * i);
		}
		ls.lockedButton = Kit.Sprite("LockedButton", options).gameObject;
		return ls;
	}

	static void Popup(Transform m)
	{
		MainMenuPopup p = Kit.Add<MainMenuPopup>("Popup", m);
		Transform s = (p.popupStuff = Kit.Obj("PopupStuff", p.transform)).transform;
		p.headerText = Kit.Label("Header", s);
		p.bodyText = Kit.Label("Body", s);
		p.okButton = Generic("YesButton", s, p.gameObject);
		p.okText = Kit.Label("Text", p.okButton.transform);
		p.okDescText = Kit.Label("Description", p.okButton.transform);
		p.cancelButton = Generic("NoButton", s, p.gameObject);
		p.cancelText = Kit.Label("Text", p.cancelButton.transform);
		p.cancelDescText = Kit.Label("Description", p.cancelButton.transform);
	}
}

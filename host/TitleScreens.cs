// The title menu's other screens: settings, farm upgrades, heroes, power-ups, achievements, stats, credits, the gold
// shop, the achievement popup, the editor-only tools and the menu tutorials with their popup and arrow prefabs.
using System.Collections.Generic;
using UnityEngine;
using U = MenuTutorials.UpgradeType;
using H = PersistentData.FarmHero;

public static partial class TitleScene
{
	// Each category's upgrades, each a chain bought in order; a button is named after its "FUpgrade_" key.
	static readonly (U type, string[] keys)[] upgrades =
	{
		(U.Corn, new[] { "Kernelizer", "CheapoFeed", "CornLauncher", "CobShooter", "ProteinPunch", "Feederator" }),
		(U.WaterTower, new[] { "PowerNozzle", "WaterRights", "Pumpifier", "PowerSprayer", "Electrolytes", "MassPumper" }),
		(U.GrowthHormone, new[] { "PowerLoader", "AdvancedGasEjection", "HotInjector", "BulkuBulkuKawaii", "CheapMeds", "MegaGrowth" }),
		(U.Antibiotics, new[] { "RapidPillLoader", "Extenz", "GeneriTech", "ExploderRX", "SuperExploderRX", "DeSicker2000" }),
		(U.Geneto, new[] { "QuickBeam", "MeatMeister", "Meatinator", "DoubleNods", "GmohBoy", "MutatorBFG" }),
		(U.Flak, new[] { "RatATatTat", "ExtraPowder", "FastErection", "FlakCoupon", "TargetingComp", "HomingMissiles" }),
		(U.HiredHand, new[] { "FleetFeet", "MegaProd", "FastScoop", "MallCopSegway", "SoupedUp", "WageReduction" }),
		(U.Animals, new[] { "Bulkifier", "Medicated", "HardyStock", "Juiced", "BigBoned", "FriskyPlus" }),
	};

	/// <summary>
	/// Each hero's enum value, the text key prefix for its labels and its gold price. The table
	/// drives both the hero pages and the editor tools' set-hero buttons, so adding a row adds
	/// both.
	/// </summary>
	static readonly (H hero, string key, int gold)[] heroes =
	{
		(H.MadScientist, "madScientist", 1000), (H.Cherub, "loveGuru", 1500), (H.DrillSarge, "drillSergeant", 1500),
		(H.DoctorDoogie, "doctorDoogie", 2000), (H.CaptainBulk, "captainBulk", 2500),
	};

	/// <summary>
	/// These prefabs are cached across calls: each is built only while its field is null, and every
	/// later call reuses the first one.
	/// </summary>
	static GameObject rowPrefab, tutorialPopupPrefab, narrativePopupPrefab, arrowPrefab;

	static MainMenuSettings Settings(Transform m)
	{
		MainMenuSettings s = Page<MainMenuSettings>("SettingsMenu", m);
		Transform t = s.transform;
		(s.musicSlider = Kit.Add<UISlider>("MusicSlider", t)).onChange.Add(Kit.Call(s, "musicSliderChanged"));
		(s.sfxSlider = Kit.Add<UISlider>("SfxSlider", t)).onChange.Add(Kit.Call(s, "sfxSliderChanged"));
		(s.voiceSlider = Kit.Add<UISlider>("VoiceSlider", t)).onChange.Add(Kit.Call(s, "voiceSliderChanged"));
		// The resolution list sits under a parent that is switched off straight away. It is built
		// and wired to ResolutionChanged but not shown.
		GameObject resolution = Kit.Obj("Resolution", t);
		resolution.SetActive(false);
		(s.resolutionList = Kit.Add<UIPopupList>("ResolutionList", resolution.transform)).onChange.Add(Kit.Call(s, "ResolutionChanged"));
		(s.fullscreenToggle = Kit.Add<UIToggle>("FullscreenToggle", t)).onChange.Add(Kit.Call(s, "ToggleFullscreen"));
		s.towerOptionsLabel = Kit.Label("TowerOptionsLabel", t, "towerOptions");
		s.restorePurchasesButton = Kit.Button("RestorePurchases", t);
		s.restorePurchasesButton.AddComponent<RestorePurchasesButton>();
		// The settings music player gets the shared menu track list and a label for the track
		// name, with left and right arrows beneath it.
		SettingsMusicPlayer music = Kit.Add<SettingsMusicPlayer>("MusicPlayer", t);
		music.tracks = MenuPrefabs.MusicTracks;
		music.trackLabel = Kit.Label("TrackName", music.transform);
		Generic("LeftArrow", music.transform, music.gameObject);
		Generic("RightArrow", music.transform, music.gameObject);
		return s;
	}

	static MainMenuUpgradesMenu Upgrades(Transform m)
	{
		MainMenuUpgradesMenu u = Page<MainMenuUpgradesMenu>("UpgradesMenu", m);
		// The arrows call ClickedLeft and ClickedRight on the menu itself, which steps through the
		// submenus array built below.
		Kit.Button("PrevCategory", u.transform, u.gameObject, "ClickedLeft");
		Kit.Button("NextCategory", u.transform, u.gameObject, "ClickedRight");
		// The reset button keeps a reference back to this menu.
		Kit.Button("ResetUpgrades", u.transform).AddComponent<MainMenuUpgradesResetButton>().upgradesMenu = u;
		// Submenu i matches upgrades[i], so the array follows the table's category order: Corn
		// first and Animals last.
		u.submenus = new MainMenuUpgradesSubmenu[upgrades.Length];
		for (int i = 0; i < upgrades.Length; i++)
		{
			// The object is named after the category, for example "CornUpgrades". Each one starts
			// inactive, and its title label shows the enum name.
			MainMenuUpgradesSubmenu s = u.submenus[i] = Kit.Add<MainMenuUpgradesSubmenu>(upgrades[i].type + "Upgrades", u.transform);
			s.upgradeType = upgrades[i].type;
			s.upgradesMenu = u;
			s.gameObject.SetActive(false);
			Kit.Label("Title", s.transform, upgrades[i].type.ToString());
			s.buttons = new MainMenuUpgradesButton[upgrades[i].keys.Length];
			for (int j = 0; j < s.buttons.Length; j++)
			{
				GameObject b = Kit.Button(upgrades[i].keys[j], s.transform);
				b.AddComponent<UIButtonColor>();
				MainMenuUpgradesButton ub = s.buttons[j] = b.AddComponent<MainMenuUpgradesButton>();
				ub.subMenu = s;
				// This is the saved key for the upgrade, for example "FUpgrade_Kernelizer" for the
				// first Corn button.
				ub.playerPref = "FUpgrade_" + upgrades[i].keys[j];
				// Integer division gives star costs of 1, 1, 2, 2, 3, 3 for the six buttons j =
				// 0..5, so each pair in a chain costs the same.
				ub.starCost = j / 2 + 1;
				ub.background = b.GetComponent<UISprite>();
				ub.starSprite = Kit.Sprite("Star", b.transform);
				ub.checkMarkSprite = Kit.Sprite("Check", b.transform);
				ub.cost = Kit.Label("Cost", b.transform);
			}
		}
		return u;
	}

	static GameObject Heroes(Transform m)
	{
		MainMenuHeroesMenu h = Page<MainMenuHeroesMenu>("HeroesMenu", m);
		Kit.Button("PrevHero", h.transform, h.gameObject, "ClickedLeft");
		Kit.Button("NextHero", h.transform, h.gameObject, "ClickedRight");
		h.submenus = new MainMenuHeroesSubmenu[heroes.Length];
		for (int i = 0; i < heroes.Length; i++)
		{
			// Each page is named after the hero, for example "MadScientistPage", and starts
			// inactive.
			MainMenuHeroesSubmenu s = h.submenus[i] = Kit.Add<MainMenuHeroesSubmenu>(heroes[i].hero + "Page", h.transform);
			s.heroesMenu = h;
			s.farmHero = heroes[i].hero;
			s.gameObject.SetActive(false);
			// Three labels are made per hero: "Hero", "HeroPro" and "HeroCon". For the first row
			// their texts are madScientist, madScientistPro and madScientistCon.
			foreach (string part in new[] { "", "Pro", "Con" }) Kit.Label("Hero" + part, s.transform, heroes[i].key + part);
			GameObject b = Kit.Button(heroes[i].hero.ToString(), s.transform);
			b.AddComponent<UIButtonColor>();
			MainMenuHeroesButton hb = b.AddComponent<MainMenuHeroesButton>();
			hb.subMenu = s;
			// The saved key is "FHero_" plus the enum name, for example "FHero_MadScientist". It
			// costs that row's gold, 1000 for the first.
			hb.playerPref = "FHero_" + heroes[i].hero;
			hb.goldCost = heroes[i].gold;
			hb.background = b.GetComponent<UISprite>();
			hb.goldIcon = Kit.Sprite("GoldIcon", b.transform);
			hb.cost = Kit.Label("Cost", b.transform);
		}
		return h.gameObject;
	}

	static GameObject Powerups(Transform m)
	{
		MainMenuPowerUpsMenu p = Page<MainMenuPowerUpsMenu>("PowerupsMenu", m);
		// The local helper builds one power-up button and writes its count and cost labels
		// straight into the menu's fields through the out parameters. It returns the button's
		// UISprite.
		UISprite Item(string name, out UILabel count, out UILabel cost)
		{
			GameObject b = Generic(name, p.transform, p.gameObject);
			b.AddComponent<UIButtonColor>();
			count = Kit.Label("Count", b.transform);
			cost = Kit.Label("Cost", b.transform);
			return b.GetComponent<UISprite>();
		}
		p.duplicatorButton = Item("DuplicatorButton", out p.duplicatorCountLabel, out p.duplicatorCostLabel);
		p.penButton = Item("TempHoldingPenButton", out p.penCountLabel, out p.penCostLabel);
		p.barrelButton = Item("BarrelOfMeatButton", out p.barrelOMeatCountLabel, out p.barrelOMeatCostLabel);
		p.bagButton = Item("BagOfMurderbuxButton", out p.bagOMurderbuxCountLabel, out p.bagOMurderbuxCostLabel);
		p.fatBombButton = Item("FatBombButton", out p.fatBombCountLabel, out p.fatBombCostLabel);
		Menu("GoldNugs", p.transform);
		return p.gameObject;
	}

	static AchievementsMenu Achievements(Transform m)
	{
		// The list rows are created from elementPrefab under elementParent, and the scroll bar is
		// a separate slider.
		AchievementsMenu a = Page<AchievementsMenu>("AchievementsMenu", m, false);
		a.elementParent = Kit.Obj("List", a.transform);
		a.slider = Kit.Add<UISlider>("ScrollBar", a.transform);
		// The row prefab has no parent. It holds a background sprite, name, description and
		// unlocked labels, and a lock icon.
		rowPrefab = rowPrefab ?? PlayerLoop.Asset(() =>
		{
			AchievementsListElement e = Kit.Sprite("AchievementRow", null).gameObject.AddComponent<AchievementsListElement>();
			e.background = e.GetComponent<UISprite>();
			e.achievementNameLabel = Kit.Label("Name", e.transform);
			e.achievementDescLabel = Kit.Label("Description", e.transform);
			e.unlockedLabel = Kit.Label("Unlocked", e.transform);
			e.lockIcon = Kit.Sprite("Lock", e.transform);
			return e.gameObject;
		});
		// Every achievements menu built shares this single cached row prefab.
		a.elementPrefab = rowPrefab.GetComponent<AchievementsListElement>();
		return a;
	}

	static GameObject Stats(Transform m)
	{
		StatsMenu s = Page<StatsMenu>("StatsMenu", m, false);
		// L is a shorthand that puts a label on the stats page. Each of the ten stats gets one,
		// named after it.
		UILabel L(string name) => Kit.Label(name, s.transform);
		s.murderBuxAmt = L("MurderbuxEarned");
		s.meatAmt = L("MeatEarned");
		s.slaughterAmt = L("AnimalsSlaughtered");
		s.towersBuiltAmt = L("TowersBuilt");
		s.towersUpgradedAmt = L("TowersUpgraded");
		s.hiredHandsHiredAmt = L("HiredHandsHired");
		s.hiredHandsUpgradedAmt = L("HiredHandsUpgraded");
		s.protestorsRunOffAmt = L("ProtestorsRunOff");
		s.dronesDestroyedAmt = L("DronesDestroyed");
		s.ufosDestroyedAmt = L("UfosDestroyed");
		return s.gameObject;
	}

	static GameObject Credits(Transform m)
	{
		// The credits roll is a child of the popup page.
		MainMenuCredits c = Kit.Add<MainMenuCredits>("CreditsRoll", Page("CreditsPopup", m, false).transform);
		Kit.Label("Credits", c.transform, "credits");
		// The popup page is returned rather than the roll, since the page is the roll's parent.
		return c.transform.parent.gameObject;
	}

	static GameObject GoldMenu(Transform m)
	{
		Transform g = Page("GoldMenu", m, false).transform;
		Menu("ClosePremiumMenu", g);
		// The IAP id is the lowercased button name, so "NuggetsSmall" becomes "nuggetssmall".
		// nuggets is how many the button is set to add.
		NuggetIAPButton Nuggets(string name, int nuggets)
		{
			GameObject b = Kit.Button(name, g);
			b.AddComponent<UIButtonColor>();
			NuggetIAPButton n = b.AddComponent<NuggetIAPButton>();
			n.iapID = name.ToLowerInvariant();
			n.nuggetsToAdd = nuggets;
			n.costLabel = Kit.Label("Cost", b.transform);
			return n;
		}
		Nuggets("NuggetsSmall", 1000);
		Nuggets("NuggetsLarge", 6000);
		// The metal detector adds no nuggets; only its flag sets it apart.
		NuggetIAPButton detector = Nuggets("MetalDetector", 0);
		detector.isMetalDetector = true;
		// The bundle adds 5000 nuggets and is linked to the metal detector button through
		// relatedButton.
		NuggetIAPButton bundle = Nuggets("FarmBundle", 5000);
		bundle.isBundle = true;
		bundle.relatedButton = detector;
		// The gold shop gets its own restore button, separate from the one on the settings page.
		Kit.Button("RestorePurchases", g).AddComponent<RestorePurchasesButton>();
		return g.gameObject;
	}

	static void AchievementPopup(Transform m)
	{
		AchievementPopup a = Kit.Add<AchievementPopup>("AchievementPopup", m);
		a.panel = Kit.Obj("Panel", a.transform);
		a.nameLabel = Kit.Label("Name", a.panel.transform);
		a.descLabel = Kit.Label("Description", a.panel.transform);
		// The panel starts hidden. AchievementPopup.Update takes from its queue only while the
		// panel is inactive, so the first queued achievement shows on the next frame.
		a.panel.SetActive(false);
	}

	// Tools for the editor: SetActiveForPlatform turns them off in the desktop player.
	static void DevTools(Transform m, MainMenuLevelSelect levelSelect, MainMenuUpgradesMenu upgradesMenu)
	{
		SetActiveForPlatform d = Kit.Add<SetActiveForPlatform>("DevTools", m);
		d.ActiveForPC = false;
		// The level toggle button targets the level select object.
		Generic("ToggleLevelsButton", d.transform, levelSelect.gameObject);
		Kit.Button("BuyStarsButton", d.transform).AddComponent<BuyStarsButton>().upgradesMenu = upgradesMenu;
		// One set-hero button is made per hero row, named for example "SetMadScientist", each with
		// a lock and an icon sprite.
		foreach (var h in heroes)
		{
			SetHeroButton s = Kit.Button("Set" + h.hero, d.transform).AddComponent<SetHeroButton>();
			s.levelSelect = levelSelect;
			s.farmHero = h.hero;
			s.lockSprite = Kit.Sprite("Lock", s.transform);
			s.iconSprite = Kit.Sprite("Icon", s.transform);
		}
	}

	/// <summary>
	/// The title key is the description key plus "Title", so "tutBuyUpgrade" gives
	/// "tutBuyUpgradeTitle". A 2D arrow is set only when a target is given; otherwise the arrow
	/// type is none. Every step slides in and out.
	/// </summary>
	static MenuTutorials.TutorialStep Step(MenuTutorials.TutorialType type, string desc, GameObject arrowAt = null) =>
		new MenuTutorials.TutorialStep
		{
			tutorialType = type, localizedDesc = desc, localizedTitle = desc + "Title", slideInPopup = true, slideOutPopup = true,
			arrowType = arrowAt != null ? HelperArrow.ArrowType.twoD : HelperArrow.ArrowType.none, arrowTarget = arrowAt, hideArrow = true,
		};

	/// <summary>
	/// after is the level name stored as levelTutorialFollows. steps keeps the given order.
	/// </summary>
	static MenuTutorials.Tutorial Tutorial(string id, string after, params MenuTutorials.TutorialStep[] steps) =>
		new MenuTutorials.Tutorial { tutorialID = id, levelTutorialFollows = after, steps = steps };

	static void Tutorials(Transform root)
	{
		// The tutorial component sits under root, while its popups and help bar go under ui.
		MenuTutorials t = Kit.Add<MenuTutorials>("MenuTutorials", root);
		t.popupParent = Kit.Obj("TutorialPopups", ui.transform);
		t.tutorialHelpStuff = Kit.Sprite("HelpBar", ui.transform).gameObject;
		t.helpLabel = Kit.Label("HelpLabel", t.tutorialHelpStuff.transform);
		// The help bar and its label start hidden.
		t.tutorialHelpStuff.SetActive(false);
		// The cached arrow prefab is also handed to this tutorial component as its 2D arrow.
		t.twoDArrowPrefab = arrowPrefab = arrowPrefab ?? PlayerLoop.Asset(() =>
		{
			HelperArrow a = Kit.Add<UITexture>("HelperArrow", null).gameObject.AddComponent<HelperArrow>();
			a.arrowType = HelperArrow.ArrowType.twoD;
			a.texture = a.GetComponent<UITexture>();
			a.rotationRoot = Kit.Obj("Rotation", a.transform).transform;
			return a.gameObject;
		});
		// The plain tutorial popup has its OK button wired to OnClick on the popup itself.
		tutorialPopupPrefab = tutorialPopupPrefab ?? PlayerLoop.Asset(() =>
		{
			TutorialPopup p = Kit.Add<TutorialPopup>("TutorialPopup", null);
			p.headingLabel = Kit.Label("Heading", p.transform);
			p.descLabel = Kit.Label("Description", p.transform);
			p.OKLabel = Kit.Label("OKLabel", Kit.Button("OKButton", p.transform, p.gameObject, "OnClick").transform);
			return p.gameObject;
		});
		// The story popup prefab is built by the NarrativePopup method below, and only once.
		narrativePopupPrefab = narrativePopupPrefab ?? PlayerLoop.Asset(NarrativePopup);

		// The story popup is kept off-screen between its steps and goes with the last, so the tutorial ends on one.
		MenuTutorials.TutorialStep Narrative(string desc, global::NarrativePopup.CharacterPortrait portrait)
		{
			// Narrative steps are built without a target, so they carry no arrow.
			MenuTutorials.TutorialStep n = Step(MenuTutorials.TutorialType.narrative, desc);
			n.popupPrefab = narrativePopupPrefab;
			n.characterPortrait = portrait;
			return n;
		}
		MenuTutorials.TutorialStep buyCorn = Step(MenuTutorials.TutorialType.buyTowerUpgrade, "tutBuyUpgrade");
		buyCorn.upgradeType = U.Corn;
		// The pen step buys the Pen power-up and carries a goldToAdd of 200.
		MenuTutorials.TutorialStep buyPen = Step(MenuTutorials.TutorialType.purchasePowerUp, "tutBuyPen");
		buyPen.powerupType = MenuTutorials.PowerupType.Pen;
		buyPen.goldToAdd = 200;
		MenuTutorials.TutorialStep powerupsPopup = Step(MenuTutorials.TutorialType.popup, "tutPowerupsInLevel");
		MenuTutorials.TutorialStep heroesPopup = Step(MenuTutorials.TutorialType.popup, "tutHeroes");
		// Only these two popup steps and the narrative steps set a popup prefab. The other steps
		// leave popupPrefab unset.
		powerupsPopup.popupPrefab = heroesPopup.popupPrefab = tutorialPopupPrefab;
		// There are three tutorials, tied to the first three levels in order. FarmUpgrades has
		// five steps that begin and end with the story popup, PowerUps has four and FarmHeroes has
		// two.
		t.tutorials = new[]
		{
			Tutorial("FarmUpgrades", MenuPrefabs.Levels[0], Narrative("tutUpgradesIntro", global::NarrativePopup.CharacterPortrait.MelendezPointer),
				Step(MenuTutorials.TutorialType.tapFarmUpgradesOption, "tutTapUpgrades", ui.upgradesButtonLong),
				buyCorn,
				Step(MenuTutorials.TutorialType.pressBackButton, "tutPressBack", ui.backButton),
				Narrative("tutUpgradesDone", global::NarrativePopup.CharacterPortrait.Congrats)),
			Tutorial("PowerUps", MenuPrefabs.Levels[1],
				Step(MenuTutorials.TutorialType.pressPowerUpsButton, "tutTapPowerups", ui.powerupsButtonLong),
				buyPen, powerupsPopup,
				Step(MenuTutorials.TutorialType.pressBackButton, "tutPressBack", ui.backButton)),
			Tutorial("FarmHeroes", MenuPrefabs.Levels[2],
				Step(MenuTutorials.TutorialType.tapFarmHeroesButton, "tutTapHeroes", ui.farmHeroesButtonLong),
				heroesPopup),
		};
		// Index 1 is the PowerUps tutorial.
		t.tutorials[1].skipIfAlreadyBoughtPowerUp = true;
	}

	// The story popup: a character's portrait, its lines and OK; or, for Congrats, its own labels.
	static GameObject NarrativePopup()
	{
		NarrativePopup p = Kit.Add<NarrativePopup>("NarrativePopup", null);
		Transform t = p.transform;
		p.headingLabel = Kit.Label("Heading", t);
		p.descLabel = Kit.Label("Description", t);
		p.OKLabel = Kit.Label("OKLabel", Kit.Button("OKButton", t, p.gameObject, "OnClick").transform);
		// The congrats group has its own heading, description and OK button. Both OK buttons call
		// OnClick on the same popup.
		Transform congrats = (p.congratsStuff = Kit.Obj("Congrats", t)).transform;
		p.congHeadingLabel = Kit.Label("Heading", congrats);
		p.congDescLabel = Kit.Label("Description", congrats);
		p.congOKLabel = Kit.Label("OKLabel", Kit.Button("CongratsOKButton", congrats, p.gameObject, "OnClick").transform);
		p.portraits = new List<GameObject>();
		// One sprite is made per portrait value from MelendezAmused up to, but not including,
		// Congrats, each named after its value. List position therefore follows the enum's numeric
		// order.
		for (var c = global::NarrativePopup.CharacterPortrait.MelendezAmused; c < global::NarrativePopup.CharacterPortrait.Congrats; c++)
			p.portraits.Add(Kit.Sprite(c.ToString(), t).gameObject);
		p.melendezBG = Kit.Sprite("MelendezBG", t).gameObject;
		p.gravyBG = Kit.Sprite("GravyBG", t).gameObject;
		p.melendezColor = new Color(0.9f, 0.6f, 0.2f);
		p.gravyColor = new Color(0.4f, 0.7f, 0.3f);
		return p.gameObject;
	}
}

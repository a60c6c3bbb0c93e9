// The first level's tutorial (LevelTutorials): a welcome popup, tap a placement pad (a 3D arrow over it), start the wave (a 2D
// arrow at the button), and a last popup. A beaten level skips it; on a restart, the replay prompt
// (the level's MainMenuPopup) offers to skip it.
using UnityEngine;
using T = LevelTutorials.TutorialType;

public static class LevelTutorialSteps
{
	static GameObject popup, arrow2D, arrow3D;

	public static void Build(string levelId, Transform uiRoot, GameUIManager ui, Transform map)
	{
		if (levelId != MenuPrefabs.Levels[0]) return;
		TitleScene.Popup(uiRoot);
		popup = popup ?? PlayerLoop.Asset(() =>
		{
			TutorialPopup p = Kit.Add<TutorialPopup>("TutorialPopup");
			p.headingLabel = Kit.Label("Heading", p.transform);
			p.descLabel = Kit.Label("Description", p.transform);
			p.OKLabel = Kit.Label("OKLabel", Kit.Button("OKButton", p.transform, p.gameObject, "OnClick").transform);
			return p.gameObject;
		});
		arrow2D = arrow2D ?? PlayerLoop.Asset(() =>
		{
			HelperArrow a = Kit.Add<UITexture>("Arrow2D").gameObject.AddComponent<HelperArrow>();
			a.arrowType = HelperArrow.ArrowType.twoD;
			a.texture = a.GetComponent<UITexture>();
			a.rotationRoot = Kit.Obj("Rotation", a.transform).transform;
			return a.gameObject;
		});
		arrow3D = arrow3D ?? PlayerLoop.Asset(() =>
		{
			HelperArrow a = Kit.Add<MeshRenderer>("Arrow3D").gameObject.AddComponent<HelperArrow>();
			a.renderer.sharedMaterials = new[] { new Material() };
			a.arrowType = HelperArrow.ArrowType.threeD;
			return a.gameObject;
		});
		LevelTutorials t = Kit.Add<LevelTutorials>("LevelTutorials");
		t.skipTutorialIfBeatLevel = true;
		t.twoDArrowPrefab = arrow2D;
		t.threeDArrowPrefab = arrow3D;
		LevelTutorials.Tutorial Step(T type, string text, GameObject arrowAt = null, bool threeD = false) => new LevelTutorials.Tutorial
		{
			tutorialType = type, localizationString = text, localizedPopupTitle = text + "Title", popupPrefab = popup, hidePopup = true,
			arrowType = arrowAt == null ? HelperArrow.ArrowType.none : threeD ? HelperArrow.ArrowType.threeD : HelperArrow.ArrowType.twoD,
			arrowTarget = arrowAt, arrowAnchorPoint = HelperArrow.ArrowAnchorPoint.left, topAnchorOffset = 3f, hideArrow = true, hideHelperLabel = true,
		};
		t.tutorials = new[]
		{
			Step(T.popupMessage, "tutWelcome"),
			Step(T.tapTowerPlacement, "tutTapPad", map.Find("ChickenPad").gameObject, true),
			Step(T.tapWaveReleaseButton, "tutStartWave", ui.releaseEarlyButton),
			Step(T.popupMessage, "tutGoodLuck"),
		};
		t.tutorials[0].startTrigger = LevelTutorials.TutorialTriggers.levelStarted;
		t.tutorials[3].isLastPopup = true;
	}
}

/*
 * Radial menu of six tower buttons around a placement area. Initialize binds the area, hides the
 * buttons and writes build costs from GameManager.towerPrefabs at fixed indexes: geneto 0, hormone
 * 1, corn 2, water 3, antibiotics 4, flak 5. Show enables buttons by the level's permissions and
 * recolours the prices red when they can't be paid. Tick, called from outside, animates the
 * buttons out and in. A press stores the matching prefab index as
 * TowerSelectionPanel.selectedTowerType and calls BuyTower on the bound area.
 */
using System;
using UnityEngine;

public class TowerPlacementRadialMenu : OverlayElement
{
	public float radialDistance;
	/// <summary>
	/// Angles are set in degrees and run from +y toward +x, since Tick uses sine for x and cosine
	/// for y.
	/// </summary>
	public float cornAngle;
	public float waterAngle;
	public float hormoneAngle;
	public float antibioticsAngle;
	public float genetoAngle;
	public float flakAngle;
	public UISprite cornButton;
	public UILabel cornText;
	public UISprite waterButton;
	public UILabel waterText;
	public UISprite hormoneButton;
	public UILabel hormoneText;
	public UISprite antibioticsButton;
	public UILabel antibioticsText;
	public UISprite genetoButton;
	public UILabel genetoText;
	public UISprite flakButton;
	public UILabel flakText;
	[NonSerialized]
	public TowerPlacementArea associatedTowerPlacement;
	private bool isVisible;
	/// <summary>
	/// Expansion fraction from 0 to 1 that scales every button's distance from the centre.
	/// </summary>
	private float lerpy;
	
	/// <summary>
	/// Converts degrees to radians once.
	/// </summary>
	private void Awake()
	{
		this.cornAngle *= Mathf.Deg2Rad;
		this.waterAngle *= Mathf.Deg2Rad;
		this.hormoneAngle *= Mathf.Deg2Rad;
		this.antibioticsAngle *= Mathf.Deg2Rad;
		this.genetoAngle *= Mathf.Deg2Rad;
		this.flakAngle *= Mathf.Deg2Rad;
	}
	
	public void Initialize(TowerPlacementArea aPlacement)
	{
		this.associatedTowerPlacement = aPlacement;
		this.Hide();
		// These indexes must match the selectedTowerType values in ButtonPressed, e.g. corn is 2
		// in both places.
		Tower genetoPrefab = GameManager.instance.towerPrefabs[0];
		Tower hormonePrefab = GameManager.instance.towerPrefabs[1];
		Tower cornPrefab = GameManager.instance.towerPrefabs[2];
		Tower waterPrefab = GameManager.instance.towerPrefabs[3];
		Tower antibioticsPrefab = GameManager.instance.towerPrefabs[4];
		Tower flakPrefab = GameManager.instance.towerPrefabs[5];
		this.genetoText.text = "$" + genetoPrefab.settings.BuildCost;
		this.hormoneText.text = "$" + hormonePrefab.settings.BuildCost;
		this.cornText.text = "$" + cornPrefab.settings.BuildCost;
		this.waterText.text = "$" + waterPrefab.settings.BuildCost;
		this.antibioticsText.text = "$" + antibioticsPrefab.settings.BuildCost;
		this.flakText.text = "$" + flakPrefab.settings.BuildCost;
		// Only a strictly higher cost turns red: a cost of 150 with 150 murderbux stays in the
		// normal colour.
		if (genetoPrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.genetoText.color = Color.red;
		}
		else
		{
			// Normal price colour, built from 0-255 components divided by 255; Show repeats the
			// same value.
			this.genetoText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
		if (hormonePrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.hormoneText.color = Color.red;
		}
		else
		{
			this.hormoneText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
		if (cornPrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.cornText.color = Color.red;
		}
		else
		{
			this.cornText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
		if (waterPrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.waterText.color = Color.red;
		}
		else
		{
			this.waterText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
		if (antibioticsPrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.antibioticsText.color = Color.red;
		}
		else
		{
			this.antibioticsText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
		if (flakPrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.flakText.color = Color.red;
		}
		else
		{
			this.flakText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
	}
	
	public void ButtonPressed(GameObject button)
	{
		TowerSelectionPanel towerSelectionPanel = GameManager.instance.uiManager.towerSelectionPanel;
		if (button.name == "CornButton")
		{
			// Each type value equals the prefab index used for the price, so CornButton selects
			// towerPrefabs[2].
			towerSelectionPanel.selectedTowerType = 2;
			this.Hide();
		}
		else if (button.name == "WaterButton")
		{
			towerSelectionPanel.selectedTowerType = 3;
			this.Hide();
		}
		else if (button.name == "HormoneButton")
		{
			towerSelectionPanel.selectedTowerType = 1;
			this.Hide();
		}
		else if (button.name == "AntibioButton")
		{
			towerSelectionPanel.selectedTowerType = 4;
			this.Hide();
		}
		else if (button.name == "GenetoButton")
		{
			towerSelectionPanel.selectedTowerType = 0;
			this.Hide();
		}
		else if (button.name == "FlakButton")
		{
			towerSelectionPanel.selectedTowerType = 5;
			this.Hide();
		}
		// Runs after any press; with an unrecognized name, selectedTowerType keeps its previous
		// value.
		this.associatedTowerPlacement.BuyTower();
	}
	
	public void Tick()
	{
		if (this.isVisible)
		{
			if (this.lerpy < 1f)
			{
				// Steps by FunkyTimer.funkyTime rather than Time.deltaTime, opening fully after
				// 0.25 units of it.
				this.lerpy = Mathf.MoveTowards(this.lerpy, 1f, FunkyTimer.funkyTime * 4f);
			}
		}
		else
		{
			if (this.lerpy > 0f)
			{
				this.lerpy = Mathf.MoveTowards(this.lerpy, 0f, FunkyTimer.funkyTime * 4f);
			}
			// MoveTowards lands exactly on 0, so this fires once the close finishes and then on
			// every later tick.
			if (this.lerpy == 0f)
			{
				this.Hide();
			}
		}
		// At lerpy 1, radialDistance 80 and an angle of 90 degrees, the button sits at (80, 0).
		this.cornButton.transform.localPosition = new Vector3(Mathf.Sin(this.cornAngle), Mathf.Cos(this.cornAngle), 0f) * this.radialDistance * this.lerpy;
		this.waterButton.transform.localPosition = new Vector3(Mathf.Sin(this.waterAngle), Mathf.Cos(this.waterAngle), 0f) * this.radialDistance * this.lerpy;
		this.hormoneButton.transform.localPosition = new Vector3(Mathf.Sin(this.hormoneAngle), Mathf.Cos(this.hormoneAngle), 0f) * this.radialDistance * this.lerpy;
		this.antibioticsButton.transform.localPosition = new Vector3(Mathf.Sin(this.antibioticsAngle), Mathf.Cos(this.antibioticsAngle), 0f) * this.radialDistance * this.lerpy;
		this.genetoButton.transform.localPosition = new Vector3(Mathf.Sin(this.genetoAngle), Mathf.Cos(this.genetoAngle), 0f) * this.radialDistance * this.lerpy;
		this.flakButton.transform.localPosition = new Vector3(Mathf.Sin(this.flakAngle), Mathf.Cos(this.flakAngle), 0f) * this.radialDistance * this.lerpy;
	}
	
	public void StartHide()
	{
		this.isVisible = false;
	}
	
	public void Hide()
	{
		this.cornButton.gameObject.SetActive(false);
		this.waterButton.gameObject.SetActive(false);
		this.hormoneButton.gameObject.SetActive(false);
		this.antibioticsButton.gameObject.SetActive(false);
		this.genetoButton.gameObject.SetActive(false);
		this.flakButton.gameObject.SetActive(false);
		this.lerpy = 0f;
	}
	
	public void Show()
	{
		this.isVisible = true;
		// Reset to 0 so the buttons grow out from the centre on each Show.
		this.lerpy = 0f;
		// Buttons the level forbids stay inactive. Price texts keep the values written in
		// Initialize; only their colours are refreshed below.
		this.cornButton.gameObject.SetActive(GameManager.instance.levelManager.allowCornFeedTower);
		this.waterButton.gameObject.SetActive(GameManager.instance.levelManager.allowWaterTower);
		this.antibioticsButton.gameObject.SetActive(GameManager.instance.levelManager.allowAntiBioTower);
		this.genetoButton.gameObject.SetActive(GameManager.instance.levelManager.allowGenetoCannon);
		this.hormoneButton.gameObject.SetActive(GameManager.instance.levelManager.allowHormoneTower);
		this.flakButton.gameObject.SetActive(GameManager.instance.levelManager.allowFlakTower);
		Tower genetoPrefab = GameManager.instance.towerPrefabs[0];
		Tower hormonePrefab = GameManager.instance.towerPrefabs[1];
		Tower cornPrefab = GameManager.instance.towerPrefabs[2];
		Tower waterPrefab = GameManager.instance.towerPrefabs[3];
		Tower antibioticsPrefab = GameManager.instance.towerPrefabs[4];
		Tower flakPrefab = GameManager.instance.towerPrefabs[5];
		if (genetoPrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.genetoText.color = Color.red;
		}
		else
		{
			this.genetoText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
		if (hormonePrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.hormoneText.color = Color.red;
		}
		else
		{
			this.hormoneText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
		if (cornPrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.cornText.color = Color.red;
		}
		else
		{
			this.cornText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
		if (waterPrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.waterText.color = Color.red;
		}
		else
		{
			this.waterText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
		if (antibioticsPrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.antibioticsText.color = Color.red;
		}
		else
		{
			this.antibioticsText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
		if (flakPrefab.settings.BuildCost > GameManager.instance.murderbux)
		{
			this.flakText.color = Color.red;
		}
		else
		{
			this.flakText.color = new Color(249f / 255f, 202f / 255f, 57f / 255f);
		}
	}
}

/*
 * Drives the pop-up ring of tower action buttons for one tower. The buttons spread out from the
 * centre and fold back in. Initialize binds the menu to its Tower and hides it. Show sets each
 * button's label, clickability and colour from the tower's level, the funds and the level's allow
 * flags. Tick, called every frame, moves the shared `lerpy` value toward 1 or 0 and places the
 * buttons on a circle scaled by it. StartHide starts the fold-in, and Tick then calls Hide once
 * `lerpy` reaches 0.
 */
using UnityEngine;

public class TowerRadialMenu : OverlayElement
{
	public float radialDistance;

	public float upgradeAngle;

	public float sellAngle;

	public float detailsAngle;

	public float moveAngle;

	public float paulBlartAngle;

	public UISprite upgradeButton;

	public UILabel upgradeText;

	public UISprite sellButton;

	public UILabel sellText;

	public UISprite detailsButton;

	public UILabel detailsText;

	public UISprite moveButton;

	public UILabel moveText;

	public UISprite paulBlartButton;

	public UILabel paulBlartText;

	[System.NonSerialized]
	public Tower associatedTower;

	private bool isVisible;

	private float lerpy;

	/// <summary>
	/// The inspector angles are in degrees and are turned into radians here once, so Tick can pass
	/// them straight to Sin and Cos.
	/// </summary>
	private void Awake()
	{
		upgradeAngle *= Mathf.Deg2Rad;
		sellAngle *= Mathf.Deg2Rad;
		detailsAngle *= Mathf.Deg2Rad;
		moveAngle *= Mathf.Deg2Rad;
		paulBlartAngle *= Mathf.Deg2Rad;
	}

	public void Initialize(Tower aTower)
	{
		associatedTower = aTower;
		Hide();
	}

	/// <summary>
	/// Actions are chosen by the clicked GameObject's name. The "Details" button buys a prodder.
	/// "Sell" leaves the menu open, while every other action hides it at once.
	/// </summary>
	public void ButtonPressed(GameObject button)
	{
		if (button.name == "Details")
		{
			associatedTower.BuyProdder();
			Hide();
		}
		else if (button.name == "Upgrade")
		{
			associatedTower.myBase.UpgradeTower();
			Hide();
		}
		else if (button.name == "Sell")
		{
			associatedTower.myBase.startRemoving();
		}
		else if (button.name == "MoveTower")
		{
			associatedTower.myBase.MoveCurrentTower();
			Hide();
		}
		else if (button.name == "BuyPaulBlart")
		{
			associatedTower.BuyPaulBlart();
			Hide();
		}
	}

	/// <summary>
	/// `lerpy` moves by 4 per unit of `funkyTime`, so a full open or close takes 0.25 units. Each
	/// button sits at (sin a, cos a) * radialDistance * lerpy. An angle of 0 points straight up and
	/// 90° points right.
	/// </summary>
	public void Tick()
	{
		if (isVisible)
		{
			if (lerpy < 1f)
			{
				lerpy = Mathf.MoveTowards(lerpy, 1f, FunkyTimer.funkyTime * 4f);
			}
		}
		else
		{
			if (lerpy > 0f)
			{
				lerpy = Mathf.MoveTowards(lerpy, 0f, FunkyTimer.funkyTime * 4f);
			}
			// While hidden, this runs on every Tick once `lerpy` is 0, so Hide is called again
			// each frame after the fold-in ends.
			if (lerpy == 0f)
			{
				Hide();
			}
		}
		upgradeButton.transform.localPosition = new Vector3(Mathf.Sin(upgradeAngle), Mathf.Cos(upgradeAngle), 0f) * radialDistance * lerpy;
		sellButton.transform.localPosition = new Vector3(Mathf.Sin(sellAngle), Mathf.Cos(sellAngle), 0f) * radialDistance * lerpy;
		detailsButton.transform.localPosition = new Vector3(Mathf.Sin(detailsAngle), Mathf.Cos(detailsAngle), 0f) * radialDistance * lerpy;
		moveButton.transform.localPosition = new Vector3(Mathf.Sin(moveAngle), Mathf.Cos(moveAngle), 0f) * radialDistance * lerpy;
		paulBlartButton.transform.localPosition = new Vector3(Mathf.Sin(paulBlartAngle), Mathf.Cos(paulBlartAngle), 0f) * radialDistance * lerpy;
	}

	public void StartHide()
	{
		isVisible = false;
	}

	/// <summary>
	/// Hide deactivates every button and resets `lerpy`. It hides the range circle only when the
	/// tower is not also showing its info, so both views can share that circle.
	/// </summary>
	public void Hide()
	{
		upgradeButton.gameObject.SetActive(false);
		sellButton.gameObject.SetActive(false);
		detailsButton.gameObject.SetActive(false);
		moveButton.gameObject.SetActive(false);
		paulBlartButton.gameObject.SetActive(false);
		lerpy = 0f;
		if (associatedTower != null && !associatedTower.isShowingInfo)
		{
			associatedTower.myCircleLineRenderer.Hide();
		}
	}

	/// <summary>
	/// Show activates only the buttons the level allows. Any button it skips stays inactive from
	/// the last Hide. `lerpy` restarts at 0, so the ring always grows out from the centre.
	/// </summary>
	public void Show()
	{
		associatedTower.myCircleLineRenderer.setRadius(associatedTower.CurrSettings.range);
		associatedTower.myCircleLineRenderer.Show();
		TowerSettings upgradeSettings = associatedTower.UpgradeSettings;
		isVisible = true;
		lerpy = 0f;
		upgradeButton.gameObject.SetActive(true);
		// When there is no upgrade, the label, collider and colour from the previous showing are
		// left as they were.
		if (upgradeSettings != null)
		{
			if (associatedTower.currentLevel == 3)
			{
				upgradeText.text = "FULLY UPGRADED";
				upgradeButton.collider.enabled = false;
				upgradeButton.color = Color.gray;
			}
			else if (associatedTower.currentLevel == 2 && !associatedTower.CanBuildLevel3())
			{
				upgradeText.text = "CAN'T UPGRADE FURTHER";
				upgradeButton.collider.enabled = false;
				upgradeButton.color = Color.gray;
			}
			else
			{
				upgradeText.text = "UPGRADE $" + upgradeSettings.buildCost;
				upgradeButton.collider.enabled = true;
				upgradeButton.color = Color.white;
			}
		}
		sellButton.gameObject.SetActive(true);
		sellText.text = "SELL +$" + associatedTower.CashMoneyValU;
		if (GameManager.instance.levelManager.allowRelocate)
		{
			moveButton.gameObject.SetActive(true);
			if (GameManager.instance.murderbux >= PersistentData.data.RelocationCost)
			{
				moveText.text = "RELOCATE $" + PersistentData.data.RelocationCost;
				moveButton.collider.enabled = true;
				moveButton.color = Color.white;
			}
			else
			{
				moveText.text = "NOT ENOUGH MURDERBUX";
				moveButton.collider.enabled = false;
				moveButton.color = Color.gray;
			}
		}
		if (GameManager.instance.levelManager.allowSecurity)
		{
			int guardLevel = 0;
			if (associatedTower.myPaulBlart != null)
			{
				guardLevel = associatedTower.myPaulBlart.level;
			}
			// Security counts as maxed once the guard's level reaches the length of
			// `paulBlartUpgradeCost`. With 3 entries, for example, level 3 is maxed.
			if (associatedTower.myPaulBlart != null && guardLevel >= PersistentData.data.paulBlartUpgradeCost.Length)
			{
				paulBlartButton.gameObject.SetActive(true);
				paulBlartButton.collider.enabled = false;
				paulBlartText.text = "SECURITY FULLY UPGRADED";
			}
			else
			{
				paulBlartButton.gameObject.SetActive(true);
				paulBlartButton.collider.enabled = true;
				paulBlartButton.color = Color.white;
				if (associatedTower.myPaulBlart != null)
				{
					// A level 2 guard can go further only when `MallCopSegway` is set. Otherwise
					// the cost is checked against `murderbux` for the current guard level, which
					// is 0 when there is no guard.
					if (guardLevel == 2 && !PersistentData.data.MallCopSegway)
					{
						paulBlartText.text = "CAN'T UPGRADE SECURITY FURTHER";
						paulBlartButton.collider.enabled = false;
						paulBlartButton.color = Color.gray;
					}
					else if (GameManager.instance.murderbux >= PersistentData.data.SecurityCost(guardLevel))
					{
						paulBlartText.text = "UPGRADE SECURITY $" + PersistentData.data.SecurityCost(guardLevel);
					}
					else
					{
						paulBlartText.text = "NOT ENOUGH MURDERBUX";
						paulBlartButton.collider.enabled = false;
						paulBlartButton.color = Color.gray;
					}
				}
				else if (GameManager.instance.murderbux >= PersistentData.data.SecurityCost(guardLevel))
				{
					paulBlartText.text = "SECURITY $" + PersistentData.data.SecurityCost(guardLevel);
				}
				else
				{
					paulBlartText.text = "NOT ENOUGH MURDERBUX";
					paulBlartButton.collider.enabled = false;
					paulBlartButton.color = Color.gray;
				}
			}
		}
		// If prodders are not allowed, Show ends here and the details button stays inactive.
		if (!GameManager.instance.levelManager.allowProdder)
		{
			return;
		}
		int prodderLevel = 0;
		if (associatedTower.prodder != null)
		{
			prodderLevel = associatedTower.prodder.level;
		}
		detailsButton.color = Color.white;
		// A prodder is maxed at level 3 or above. A level 2 prodder needs `MegaProd` to go
		// further.
		if (associatedTower.prodder != null && prodderLevel >= 3)
		{
			detailsButton.gameObject.SetActive(true);
			detailsButton.collider.enabled = false;
			detailsText.text = "PRODDER FULLY UPGRADED";
			detailsButton.color = Color.gray;
			return;
		}
		detailsButton.gameObject.SetActive(true);
		detailsButton.collider.enabled = true;
		if (associatedTower.prodder != null)
		{
			if (prodderLevel == 2 && !PersistentData.data.MegaProd)
			{
				detailsText.text = "CAN'T UPGRADE PRODDER FURTHER";
				detailsButton.collider.enabled = false;
				detailsButton.color = Color.gray;
			}
			else if (GameManager.instance.murderbux >= PersistentData.data.ProdderCost(prodderLevel))
			{
				detailsText.text = "UPGRADE PRODDER $" + PersistentData.data.ProdderCost(prodderLevel);
			}
			else
			{
				detailsText.text = "NOT ENOUGH MURDERBUX";
				detailsButton.collider.enabled = false;
				detailsButton.color = Color.gray;
			}
		}
		else if (GameManager.instance.murderbux >= PersistentData.data.ProdderCost(prodderLevel))
		{
			detailsText.text = "PRODDER $" + PersistentData.data.ProdderCost(prodderLevel);
		}
		else
		{
			detailsText.text = "NOT ENOUGH MURDERBUX";
			detailsButton.collider.enabled = false;
			detailsButton.color = Color.gray;
		}
	}
}

/*
 * Radial pop-up around the slaughterhouse with two buttons, one per crew, that buy or upgrade the
 * crew with murderbux. Show sets each button's text and clickability from the crew levels and the
 * level's permissions. Tick, called from outside every frame, grows lerpy toward 1 and places each
 * button on a circle at its angle. StartHide reverses the growth, and Tick calls Hide when lerpy
 * reaches 0. A press tries the purchase, or shows a "not enough" popup, and then hides the menu at
 * once.
 */
using UnityEngine;

public class SlaughterhouseRadialMenu : OverlayElement
{
	public Slaughterhouse slaughterhouse;
	/// <summary>
	/// Distance of each button from the centre at full extension.
	/// </summary>
	public float radialDistance;
	/// <summary>
	/// Set in degrees and converted to radians in Awake. The angle runs from +y toward +x, because
	/// Tick uses sine for x and cosine for y; 90 degrees puts a button at (radialDistance, 0).
	/// </summary>
	public float draggerAngle;
	public float meatletAngle;
	public UISprite draggerButton;
	public UILabel draggerText;
	public UISprite meatletButton;
	public UILabel meatletText;
	private bool isVisible;
	/// <summary>
	/// Expansion fraction from 0 to 1 that scales every button's distance from the centre.
	/// </summary>
	private float lerpy;
	
	private void Awake()
	{
		this.draggerAngle *= Mathf.Deg2Rad;
		this.meatletAngle *= Mathf.Deg2Rad;
	}
	
	public void ButtonPressed(GameObject button)
	{
		// Dispatch is by GameObject name; any other name leaves the menu open.
		if (button.name == "Dragger")
		{
			this.tryToUpgradeDragginCrew();
			this.Hide();
		}
		else if (button.name == "Meatlet")
		{
			this.tryToUpgradeMeatmobile();
			this.Hide();
		}
	}

    private void tryToUpgradeDragginCrew()
    {
        // At the level cap nothing happens and no popup appears, unlike the unaffordable case
        // below.
        if (DragginCrew.level >= PersistentData.data.draggerUpgradeCost.Length)
        {
            return;
        }
        if (PersistentData.data.DraggerCost(DragginCrew.level) <= GameManager.instance.murderbux)
        {
            GameManager.instance.MurderbuxTransaction(this.slaughterhouse.transform.position, -PersistentData.data.DraggerCost(DragginCrew.level), true);
            DragginCrew.upgradeLevel();
        }
        else
        {
            // The popup text carries inline colour tags and appears at the slaughterhouse's
            // position.
            OverlayManager.m.SpawnMurderbuxPopup("[FF0000]NOT ENOUGH![FFFFFF]", slaughterhouse.transform.position);
        }
    }

    private void tryToUpgradeMeatmobile()
    {
        if (Meatmobile.level >= PersistentData.data.meatletCrewUpgradeCost.Length)
        {
            return;
        }
        if (PersistentData.data.MeatletCrewCost(Meatmobile.level) <= GameManager.instance.murderbux)
        {
            GameManager.instance.MurderbuxTransaction(this.slaughterhouse.transform.position, -PersistentData.data.MeatletCrewCost(Meatmobile.level), true);
            // As in the panel version, only the first purchase activates the meat mobile and
            // counts it in hiredHandsBought.
            if (Meatmobile.level == 0 && this.slaughterhouse.meatMobile != null)
            {
                this.slaughterhouse.meatMobile.gameObject.SetActive(true);
                GameManager.instance.hiredHandsBought++;
            }
            Meatmobile.upgradeLevel();
        }
        else
        {
            OverlayManager.m.SpawnMurderbuxPopup("[FF0000]NOT ENOUGH![FFFFFF]", slaughterhouse.transform.position);
        }
    }
	
	/// <summary>
	/// Opens or closes at 4 units per second of Time.deltaTime, so a full open takes 0.25 s.
	/// MoveTowards lands exactly on 0, which is why the equality test works. While closed, Hide
	/// runs again on every tick.
	/// </summary>
	public void Tick()
	{
		if (this.isVisible)
		{
			if (this.lerpy < 1f)
			{
				this.lerpy = Mathf.MoveTowards(this.lerpy, 1f, Time.deltaTime * 4f);
			}
		}
		else
		{
			if (this.lerpy > 0f)
			{
				this.lerpy = Mathf.MoveTowards(this.lerpy, 0f, Time.deltaTime * 4f);
			}
			if (this.lerpy == 0f)
			{
				this.Hide();
			}
		}
		// At lerpy 0.5, radialDistance 100 and an angle of 0, the button sits at (0, 50).
		this.draggerButton.transform.localPosition = new Vector3(Mathf.Sin(this.draggerAngle), Mathf.Cos(this.draggerAngle), 0f) * this.radialDistance * this.lerpy;
		this.meatletButton.transform.localPosition = new Vector3(Mathf.Sin(this.meatletAngle), Mathf.Cos(this.meatletAngle), 0f) * this.radialDistance * this.lerpy;
	}
	
	public void StartHide()
	{
		this.isVisible = false;
	}
	
	public void Hide()
	{
		this.draggerButton.gameObject.SetActive(false);
		this.meatletButton.gameObject.SetActive(false);
		this.lerpy = 0f;
	}
	
	public void Show()
	{
		// With neither crew allowed, the call changes nothing, so the menu keeps its previous
		// state.
		if (GameManager.instance.levelManager.allowMeatletCrew || GameManager.instance.levelManager.allowDragger)
		{
			this.isVisible = true;
			// Reset to 0 so the buttons grow out from the centre on each Show.
			this.lerpy = 0f;
			if (GameManager.instance.levelManager.allowDragger)
			{
				this.draggerButton.gameObject.SetActive(true);
				if (DragginCrew.level >= PersistentData.data.draggerUpgradeCost.Length)
				{
					// Turning off the collider makes the grey button unclickable, so ButtonPressed
					// never sees a maxed crew.
					this.draggerButton.collider.enabled = false;
					this.draggerButton.color = Color.gray;
					this.draggerText.text = "DRAGGER FULLY UPGRADED";
				}
				else if (DragginCrew.level == 2 && !PersistentData.data.FastScoop)
				{
					// Level 2 without FastScoop is treated as a cap, like in the slide-out panel.
					this.draggerButton.collider.enabled = false;
					this.draggerButton.color = Color.gray;
					this.draggerText.text = "CAN'T UPGRADE DRAGGER FURTHER";
				}
				else
				{
					this.draggerButton.collider.enabled = true;
					this.draggerButton.color = Color.white;
					if (DragginCrew.level == 0)
					{
						this.draggerText.text = "Buy Dragger $" + PersistentData.data.DraggerCost(0);
					}
					else
					{
						this.draggerText.text = "Upgrade Dragger $" + PersistentData.data.DraggerCost(DragginCrew.level);
					}
				}
			}
			if (GameManager.instance.levelManager.allowMeatletCrew)
			{
				this.meatletButton.gameObject.SetActive(true);
				if (Meatmobile.level >= PersistentData.data.meatletCrewUpgradeCost.Length)
				{
					this.meatletButton.collider.enabled = false;
					this.meatletButton.color = Color.gray;
					this.meatletText.text = "MEATLET CREW FULLY UPGRADED";
				}
				else if (Meatmobile.level == 2 && !PersistentData.data.SoupedUp)
				{
					// Meatlet crew uses the SoupedUp flag for the same level-2 cap.
					this.meatletButton.collider.enabled = false;
					this.meatletButton.color = Color.gray;
					this.meatletText.text = "CAN'T UPGRADE MEATLET CREW FURTHER";
				}
				else
				{
					this.meatletButton.collider.enabled = true;
					this.meatletButton.color = Color.white;
					if (Meatmobile.level == 0)
					{
						this.meatletText.text = "Buy Meatlet Crew $" + PersistentData.data.MeatletCrewCost(0);
					}
					else
					{
						this.meatletText.text = "Upgrade Meatlet Crew $" + PersistentData.data.MeatletCrewCost(Meatmobile.level);
					}
				}
			}
		}
	}
}

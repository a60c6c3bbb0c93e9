/*
 * Shows, unlocks and selects one farm hero in the level-select menu. Ownership is a PizzaPrefs
 * flag per hero, FHero_ plus the hero name; OnEnable hides the lock sprite when that flag is 1,
 * and a click marks the hero owned if needed and then passes it to the level select.
 */
using UnityEngine;

public class SetHeroButton : MonoBehaviour
{
	public MainMenuLevelSelect levelSelect;
	public UISprite lockSprite;
	public UISprite iconSprite;
	public PersistentData.FarmHero farmHero = PersistentData.FarmHero.MadScientist;
	
	void OnEnable ()
	{
		if (isOwned()) {
			NGUITools.SetActive(lockSprite.gameObject, false);
		}
		else {
			NGUITools.SetActive(lockSprite.gameObject, true);
		}
	}
	
	void OnClick ()
	{
		JalvazoAudio.PlayAndForget("HUDConfirm");
		// Both branches end in heroSelected; an unowned hero is first flagged owned by buy, which
		// writes only the flag and hides the lock.
		if (isOwned()) {
			heroSelected();
		}
		else {
			buy();
			heroSelected();
		}
	}
	
	/// <summary>
	/// None, or any hero without a case, is never owned, and buy writes nothing for it.
	/// </summary>
	bool isOwned() {
		switch(farmHero) {
			case PersistentData.FarmHero.MadScientist:
				return PizzaPrefs.GetInt("FHero_MadScientist", 0) == 1;
			case PersistentData.FarmHero.Cherub:
				return PizzaPrefs.GetInt("FHero_Cherub", 0) == 1;
			case PersistentData.FarmHero.DrillSarge:
				return PizzaPrefs.GetInt("FHero_DrillSarge", 0) == 1;
			case PersistentData.FarmHero.DoctorDoogie:
				return PizzaPrefs.GetInt("FHero_DoctorDoogie", 0) == 1;			
			case PersistentData.FarmHero.CaptainBulk:
				return PizzaPrefs.GetInt("FHero_CaptainBulk", 0) == 1;
			case PersistentData.FarmHero.ElectroWoman:
				return PizzaPrefs.GetInt("FHero_ElectroWoman", 0) == 1;
		}
		return false;
	}
	
	public void buy() {
		switch(farmHero) {
			case PersistentData.FarmHero.MadScientist:
				PizzaPrefs.SetInt("FHero_MadScientist", 1);
				break;
			case PersistentData.FarmHero.Cherub:
				PizzaPrefs.SetInt("FHero_Cherub", 1);
				break;
			case PersistentData.FarmHero.DrillSarge:
				PizzaPrefs.SetInt("FHero_DrillSarge", 1);
				break;
			case PersistentData.FarmHero.DoctorDoogie:
				PizzaPrefs.SetInt("FHero_DoctorDoogie", 1);
				break;			
			case PersistentData.FarmHero.CaptainBulk:
				PizzaPrefs.SetInt("FHero_CaptainBulk", 1);
				break;
			case PersistentData.FarmHero.ElectroWoman:
				PizzaPrefs.SetInt("FHero_ElectroWoman", 1);
				break;
		}
		NGUITools.SetActive(lockSprite.gameObject, false);
	}
	
	public void heroSelected() {
		levelSelect.selectHero(farmHero);
	}
}

/*
 * Fills the stats labels once in Start from StatTracker, mixing fields of its instance with its
 * static totals; the labels are not refreshed afterwards.
 */
using UnityEngine;

public class StatsMenu : MonoBehaviour
{
	public UILabel murderBuxAmt;
	public UILabel meatAmt;
	public UILabel slaughterAmt;
	public UILabel towersBuiltAmt;
	public UILabel towersUpgradedAmt;
	public UILabel hiredHandsHiredAmt;
	public UILabel hiredHandsUpgradedAmt;
	public UILabel protestorsRunOffAmt;
	public UILabel dronesDestroyedAmt;
	public UILabel ufosDestroyedAmt;

	// Use this for initialization
	void Start () {
		// The "n0" format adds group separators and drops decimals, e.g. 1234567 becomes
		// "1,234,567" under an English culture; StatTracker.instance must exist by now.
		murderBuxAmt.text = StatTracker.instance.murderBuxEarned.ToString("n0");
		meatAmt.text = StatTracker.instance.meatEarned.ToString("n0");
		slaughterAmt.text = StatTracker.getTotalAnimalsSlaughtered().ToString("n0");
		towersBuiltAmt.text = StatTracker.getTotalTowersBuilt().ToString("n0");
		towersUpgradedAmt.text = StatTracker.getTotalTowersUpgraded().ToString("n0");
		hiredHandsHiredAmt.text = StatTracker.getTotalHiredHandsHired().ToString("n0");
		hiredHandsUpgradedAmt.text = StatTracker.getTotalHiredHandsUpgraded().ToString("n0");
		protestorsRunOffAmt.text = StatTracker.instance.protestorsRunOff.ToString("n0");
		dronesDestroyedAmt.text = StatTracker.instance.protestorDronesDestroyed.ToString("n0");
		ufosDestroyedAmt.text = StatTracker.instance.ufosDestroyed.ToString("n0");
	}
}

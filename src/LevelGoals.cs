/*
 * Holds a level's meat thresholds and a third-star requirement, and checks them against running
 * totals on GameManager.instance. The top threshold comes from requiredMeat3, which falls back to
 * the second value when the third is unset (-1) or not higher. isGoalMet needs meatbux to reach
 * that threshold and the extra requirement to hold, and getGoalDesc writes the same two numbers
 * into a localized sentence.
 */
using UnityEngine;

[System.Serializable]
public class LevelGoals
{
	public int requiredMeatLbs1;
	public int requiredMeatLbs2;
	/// <summary>
	/// -1 means no separate third threshold; see requiredMeat3.
	/// </summary>
	public int requiredMeatLbs3 = -1;

	public ThirdStarReq thirdStarRequirementType;
	public int thirdStarRequirementValue;

	/// <summary>
	/// Every field is a value type, so the copy shares nothing with the original.
	/// </summary>
	public LevelGoals Copy()
	{
		LevelGoals copier = new LevelGoals();
		copier.requiredMeatLbs1 = requiredMeatLbs1;
		copier.requiredMeatLbs2 = requiredMeatLbs2;
		copier.requiredMeatLbs3 = requiredMeatLbs3;
		copier.thirdStarRequirementType = thirdStarRequirementType;
		copier.thirdStarRequirementValue = thirdStarRequirementValue;
		return copier;
	}

	public bool isGoalMet()
	{
		// Compares meatbux against the pound threshold, and only then checks the extra
		// requirement.
		if(GameManager.instance.meatbux >= requiredMeat3())
		{
			return isNonMeatGoalMet();
		}
		return false;
	}

	public bool isNonMeatGoalMet()
	{
		switch(thirdStarRequirementType)
		{
		// This case checks murderbux, a separate total from the meatbux used for the meat
		// threshold.
		case ThirdStarReq.EndTheLevelWithXOrMoreBux:
			return GameManager.instance.murderbux >= thirdStarRequirementValue;
		case ThirdStarReq.LoseXOrLessLivestock:
			return GameManager.instance.livestockLost <= thirdStarRequirementValue;
		case ThirdStarReq.RelocateXOrLessTowers:
			return GameManager.instance.towersRelocated <= thirdStarRequirementValue;
		case ThirdStarReq.SellXOrLessTowers:
			return GameManager.instance.towersSold <= thirdStarRequirementValue;
		case ThirdStarReq.UpgradeXOrMoreTowers:
			return GameManager.instance.towersUpgraded >= thirdStarRequirementValue;
		case ThirdStarReq.UseXOrLessHiredHands:
			return GameManager.instance.hiredHandsBought <= thirdStarRequirementValue;
		case ThirdStarReq.UseXOrLessTowers:
			return GameManager.instance.towersBuilt <= thirdStarRequirementValue;
		}
		// A requirement type not listed above counts as met.
		return true;
	}

	public string getGoalDesc()
	{
		// An unlisted type leaves the text empty, and the Replace calls then return it unchanged.
		string returner = string.Empty;
		switch(thirdStarRequirementType)
		{
		case ThirdStarReq.EndTheLevelWithXOrMoreBux:
			returner = Language.Get("YmeatAndXOrMoreBux","LevelGoals");
			break;
		case ThirdStarReq.LoseXOrLessLivestock:
			returner = Language.Get("YmeatAndLoseXOrLessLiveStock","LevelGoals");
			break;
		case ThirdStarReq.RelocateXOrLessTowers:
			returner = Language.Get("YmeatAndRelocateXOrLessTowers","LevelGoals");
			break;
		case ThirdStarReq.SellXOrLessTowers:
			returner = Language.Get("YmeatAndSellXOrLessTowers","LevelGoals");
			break;
		case ThirdStarReq.UpgradeXOrMoreTowers:
			returner = Language.Get("YmeatAndUpgradeXOrMoreTowers","LevelGoals");
			break;
		case ThirdStarReq.UseXOrLessHiredHands:
			returner = Language.Get("YmeatAndUseXOrLessHiredHands","LevelGoals");
			break;
		case ThirdStarReq.UseXOrLessTowers:
			returner = Language.Get("YmeatAndUseXOrLessTowers","LevelGoals");
			break;
		}
		int req = requiredMeat3();
		// {Y} takes the meat threshold and {X} the requirement value.
		returner = returner.Replace("{Y}",req.ToString()+string.Empty);
		returner = returner.Replace("{X}",thirdStarRequirementValue+string.Empty);
		return returner;
	}

	/// <summary>
	/// Example: 100, 200, -1 gives 200; 100, 200, 300 gives 300; 100, 200, 150 gives 200.
	/// </summary>
	public int requiredMeat3()
	{
		int returner = requiredMeatLbs2;
		if(requiredMeatLbs3 > requiredMeatLbs2)
		{
			returner = requiredMeatLbs3;
		}
		return returner;
	}
}

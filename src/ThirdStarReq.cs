/// <summary>
/// Kinds of third-star condition, each an at-least or at-most bound X.
/// </summary>
public enum ThirdStarReq
{
	EndTheLevelWithXOrMoreBux,
	LoseXOrLessLivestock,
	RelocateXOrLessTowers,
	SellXOrLessTowers,
	UpgradeXOrMoreTowers,
	UseXOrLessHiredHands,
	UseXOrLessTowers
}

/*
 * Forwards a click on its object to UnibillHelper.RestorePurchases.
 */
using UnityEngine;

public class RestorePurchasesButton : MonoBehaviour {
	void OnClick () {
		UnibillHelper.RestorePurchases();
	}
}

using UnityEngine;

/// <summary>
/// The tutorial text popup of the menu and level tutorials. Dismissing it completes the popup
/// step of whichever tutorial is running.
/// </summary>
public class TutorialPopup : MonoBehaviour
{
	public UILabel headingLabel;
	public UILabel descLabel;
	public UILabel OKLabel;

	//these are filled out with loc code then implemented
	public string headingLocString;
	public string descLocString;

	public bool willSlideOut = false;
	private bool isSliding = false;

	private bool _isLast;
	private bool _hideWhenDone;

	/// <summary>
	/// Call after setting headingLocString and descLocString. isLast changes the button text to
	/// "GO" and makes dismissal destroy the popup; hideWhenDone hides it on dismissal so a reused
	/// popup is out of the way until its next step.
	/// </summary>
	public void setup(bool isLast, bool hideWhenDone)
	{
		_isLast = isLast;
		_hideWhenDone = hideWhenDone;
		isSliding = false;
		gameObject.SetActive(true);
		transform.localPosition = Vector3.zero;
		headingLabel.text = string.IsNullOrEmpty(headingLocString) ? string.Empty : Language.Get(headingLocString, "Tutorial");
		descLabel.text = string.IsNullOrEmpty(descLocString) ? string.Empty : Language.Get(descLocString, "Tutorial");
		OKLabel.text = Language.Get(isLast ? "GO" : "OK", "Tutorial");
	}

	public void OnClick(GameObject o)
	{
		// Clicks are ignored while a slide tween is running, so the step cannot complete twice.
		if(isSliding)
		{
			return;
		}
		JalvazoAudio.PlayAndForget("HUDConfirm");
		if(willSlideOut)
		{
			slideOut();
		}
		else
		{
			getRidOfMe();
		}
	}

	public void slideIn()
	{
		// Starts 600 units below and eases up to the local origin over half a second.
		transform.localPosition = new Vector3(0, -600, 0);
		iTween.MoveTo(gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", .5f, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "doneSlidingIn"));
		isSliding = true;
	}

	public void doneSlidingIn()
	{
		isSliding = false;
	}

	public void slideOut()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, -600, 0), "islocal", true, "time", .5f, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "getRidOfMe"));
		isSliding = true;
	}

	/// <summary>
	/// Only the tutorial whose current step is a popup step takes the completion.
	/// </summary>
	public void getRidOfMe()
	{
		isSliding = false;
		if(_isLast)
		{
			Destroy(gameObject);
		}
		else if(_hideWhenDone)
		{
			gameObject.SetActive(false);
		}
		MenuTutorials.completeTutorialStep(MenuTutorials.TutorialType.popup);
		LevelTutorials.completeTutorial(LevelTutorials.TutorialType.popupMessage);
	}
}

/*
 * Shows one panel of a narrative sequence, with a character portrait, localized text and an OK or
 * GO button, and reports the tutorial step done to MenuTutorials when it is dismissed. setup first
 * hides every portrait, background and the congratulation group, then shows one layout picked by
 * portrait group: a Melendez or Gravy speech panel, or the Congrats panel with its own labels.
 * headingLocString and descLocString need to be set before setup, which looks them up in the
 * Tutorial table. Clicks are ignored while a slide runs; otherwise the panel slides down first
 * when willSlideOut is set, and both paths end in getRidOfMe, which destroys the panel only when
 * it is the last one.
 */
using UnityEngine;

public class NarrativePopup : MonoBehaviour {

	public UILabel headingLabel;
	public UILabel descLabel;
	public UILabel OKLabel;

	public UILabel congHeadingLabel;
	public UILabel congDescLabel;
	public UILabel congOKLabel;

	public System.Collections.Generic.List<GameObject> portraits;

	public GameObject melendezBG;
	public GameObject gravyBG;

	public Color melendezColor;
	public Color gravyColor;

	public GameObject congratsStuff;

	//these are filled out with loc code then implemented
	public string headingLocString;
	public string descLocString;


	/// <summary>
	/// The Melendez and Gravy names must match portrait GameObject names, because setup finds the
	/// portrait whose name equals ToString().
	/// </summary>
	public enum CharacterPortrait
	{
		None = 0,
		MelendezAmused = 1,
		MelendezAnnoyed = 2,
		MelendezNeutral = 3,
		MelendezPleasedNoMug = 4,
		MelendezPleased = 5,
		MelendezPointer = 6,
		MelendezProud = 7,
		GravyFlustered = 8,
		GravyHappy = 9,
		GravyJoyful = 10,
		GravyNeutral = 11,
		GravyPensive = 12,
		Congrats = 13,

	}

	private CharacterPortrait _portrait;
	public bool willSlideOut = false;
	private bool isSliding = false;

	private bool _isLast;
	
	/// <summary>
	/// isLast chooses GO over OK for the button and makes getRidOfMe destroy the panel.
	/// </summary>
	public void setup(CharacterPortrait portrait, bool isLast)
	{
		_isLast = isLast;
		// Hiding every portrait first leaves only the one chosen below visible when the panel is
		// set up again.
		foreach(GameObject go in portraits)
		{	
			go.SetActive(false);
		}


		// Restores the standard labels that an earlier Congrats setup hides.
		headingLabel.gameObject.SetActive(true);
		descLabel.gameObject.SetActive(true);
		OKLabel.parent.gameObject.SetActive(true);

		congratsStuff.SetActive(false);
		
		melendezBG.SetActive(false);
		gravyBG.SetActive(false);
		// None matches no case, so the standard labels show with no portrait or background and
		// keep their current text.
		switch(portrait)
		{
		case CharacterPortrait.MelendezAmused:
		case CharacterPortrait.MelendezAnnoyed:
		case CharacterPortrait.MelendezNeutral:
		case CharacterPortrait.MelendezPleasedNoMug:
		case CharacterPortrait.MelendezPleased:
		case CharacterPortrait.MelendezPointer:
		case CharacterPortrait.MelendezProud:
			// Find returns null when no child is named after the enum value, so portraits must
			// hold an object with exactly that name.
			portraits.Find(delegate(GameObject obj)
			               				{return (obj.name ==  portrait.ToString());}
			               
			               ).SetActive(true);
			melendezBG.SetActive(true);
			headingLabel.color = melendezColor;
			// An empty loc string keeps whatever text the label already has.
			if(headingLocString != string.Empty)
			{
				headingLabel.text = Language.Get(headingLocString, "Tutorial");
			}
			if(descLocString != string.Empty)
			{
				descLabel.text = Language.Get(descLocString,"Tutorial");
			}
			if(isLast)
			{
				OKLabel.text = Language.Get("GO","Tutorial");
			}
			else
			{
				OKLabel.text = Language.Get("OK","Tutorial");
			} 
			break;

		case CharacterPortrait.GravyFlustered:
		case CharacterPortrait.GravyHappy:
		case CharacterPortrait.GravyJoyful:
		case CharacterPortrait.GravyNeutral:
		case CharacterPortrait.GravyPensive:
			portraits.Find(delegate(GameObject obj)
			               {return (obj.name ==  portrait.ToString());}
			               ).SetActive(true);
			gravyBG.SetActive(true);
			headingLabel.color = gravyColor;
			if(headingLocString != string.Empty)
			{
				headingLabel.text = Language.Get(headingLocString,"Tutorial");
			}
			if(descLocString != string.Empty)
			{
				descLabel.text = Language.Get(descLocString,"Tutorial");
			}
			if(isLast)
			{
				OKLabel.text = Language.Get("GO","Tutorial");
			}
			else
			{
				OKLabel.text = Language.Get("OK","Tutorial");
			} 
			break;

		case CharacterPortrait.Congrats:
			headingLabel.gameObject.SetActive(false);
			descLabel.gameObject.SetActive(false);
			OKLabel.parent.gameObject.SetActive(false);

			// Congrats reuses the MelendezPleased portrait and the Melendez background, and writes
			// into the congratulation labels instead.
			portraits.Find(delegate(GameObject obj)
			               {return (obj.name == "MelendezPleased");}
			               ).SetActive(true);
			melendezBG.SetActive(true);
			congratsStuff.SetActive(true);

			if(headingLocString != string.Empty)
			{
				congHeadingLabel.text = Language.Get(headingLocString, "Tutorial");
			}
			if(descLocString != string.Empty)
			{
				congDescLabel.text = Language.Get(descLocString,"Tutorial");
			}

			if(isLast)
			{
				congOKLabel.text = Language.Get("GO","Tutorial");
			}
			else
			{
				congOKLabel.text = Language.Get("OK","Tutorial");
			} 
			break;
		}
	}
	
	public void OnClick(GameObject o)
	{
		// Ignoring clicks mid-slide keeps a second slideOut or getRidOfMe from starting during the
		// animation.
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
		// Starts 600 units below in local space and eases up to the local origin in half a second.
		transform.localPosition = new Vector3(0, -600, 0);
		// iTween calls doneSlidingIn by name on this object when the move ends, which reopens
		// clicks.
		iTween.MoveTo(gameObject,iTween.Hash("position", Vector3.zero, "islocal", true, "time", .5f, "easetype",iTween.EaseType.easeOutCubic,"oncomplete" ,"doneSlidingIn"));
		isSliding = true;
	}

	public void doneSlidingIn()
	{
		isSliding = false;
	}

	public void slideOut()
	{
		// iTween calls getRidOfMe when the slide finishes, so dismissal waits for the animation;
		// isSliding stays true afterwards.
		iTween.MoveTo(gameObject,iTween.Hash("position", new Vector3(0, -600, 0), "islocal", true, "time", .5f, "easetype",iTween.EaseType.easeOutCubic, "oncomplete" ,"getRidOfMe"));
		isSliding = true;
	}

	public void getRidOfMe()
	{
		// A panel that is not the last is left in place; the tutorial step is completed either
		// way.
		if(_isLast)
		{
			Destroy(gameObject);
		}
		MenuTutorials.completeTutorialStep(MenuTutorials.TutorialType.narrative);
	}
}

/*
 * Settings screen that loads the music, sound-effect and voice volumes from PizzaPrefs into
 * sliders on Awake. Each slider callback writes its value back and applies it through
 * JalvazoAudio. When a resolution list is wired up, it is filled from the screen's supported sizes
 * and choices are applied with Screen.SetResolution, keeping the fullscreen mode that
 * ToggleFullscreen tracks.
 */
using UnityEngine;

public class MainMenuSettings : MonoBehaviour 
{
	public UISlider musicSlider;
	public UISlider sfxSlider;
	public UISlider voiceSlider;
	public UIPopupList resolutionList;
	public UIToggle fullscreenToggle;
	public UILabel towerOptionsLabel;
	public GameObject restorePurchasesButton;
	/// <summary>
	/// Last applied values, so each slider callback can compare against the previous one.
	/// </summary>
	private float previousSFXVolume = 1.0f;
	private float previousVoiceVolume = 1.0f;
	private bool isFullscreen = true;
	private bool isFirstRun = true;

	private void Awake()
	{
		float vol = PizzaPrefs.GetFloat( "MusicVolume", 1.0f );
		musicSlider.value = vol;
		float sfx = PizzaPrefs.GetFloat( "sfxVolume", 1.0f );
		sfxSlider.value = sfx;
		previousSFXVolume = sfx;
		// The voice slider and the restore-purchases button are optional and are skipped when
		// unassigned.
		if ( voiceSlider != null )
		{
			float voice = PizzaPrefs.GetFloat( "voiceVolume", 1.0f );
			voiceSlider.value = voice;
			previousVoiceVolume = voice;
		}

		if ( restorePurchasesButton != null)
		{
			restorePurchasesButton.SetActive(false);
		}

		if( resolutionList != null )
		{
			// Lists each size Screen.resolutions reports, once, as "WxH" and selects the current
			// one. ResolutionChanged parses the same format back.
			resolutionList.transform.parent.gameObject.SetActive( true );
			Resolution[] supportedResolutions = Screen.resolutions;
			foreach( Resolution res in supportedResolutions )
			{
				string size = res.width.ToString() + "x" + res.height.ToString();
				if( !resolutionList.items.Contains( size ) )
					resolutionList.items.Add( size );
			}
			resolutionList.value = Screen.width.ToString() + "x" + Screen.height.ToString();
			// The toggle starts in the window's current mode.
			fullscreenToggle.startsActive = Screen.fullScreen;
			isFullscreen = Screen.fullScreen;
		}
	}
	private void OnEnable()
	{ 
	}

	public void musicSliderChanged()
	{
		PizzaPrefs.SetFloat( "MusicVolume", musicSlider.value );
		JalvazoAudio.SetMusicVolume( musicSlider.value );
		JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
	}
	public void sfxSliderChanged()
	{
		float sfxNewValue = sfxSlider.value;
		float valueDifference = Mathf.Abs( previousSFXVolume - sfxNewValue );
		// The SFX click plays only when the value moved more than 0.05 since the previous
		// callback, so small slider steps make no sound.
		if ( valueDifference > 0.05f )
		{
			if( previousSFXVolume < sfxNewValue )
			{
				JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
			}
			else if ( previousSFXVolume > sfxNewValue )
			{
				JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
			}
		}
		previousSFXVolume = sfxNewValue;
		PizzaPrefs.SetFloat( "sfxVolume", sfxNewValue );
		JalvazoAudio.SetSFXVolume( sfxNewValue );
	}
	public void voiceSliderChanged()
	{
		float voiceNewValue = voiceSlider.value;
		float valueDifference = Mathf.Abs( previousVoiceVolume - voiceNewValue );
		previousVoiceVolume = voiceNewValue;
		PizzaPrefs.SetFloat( "voiceVolume", voiceNewValue );
		JalvazoAudio.SetVoiceVolume( voiceNewValue );
		// Unlike SFX, the voice slider plays the click on every change.
		JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
	}
	public void ResolutionChanged()
	{
		// Parses the "WxH" text back into numbers. For example, "1280x720" gives width 1280 and
		// height 720. The resolution is applied only when it differs from the current size.
		string resolution = UIPopupList.current.value;
		string[] res = resolution.Split( new char[]{'x'}, System.StringSplitOptions.RemoveEmptyEntries );
		int width = int.Parse( res[ 0 ] );
		int height = int.Parse( res[ 1 ] );
		if( width != Screen.width || height != Screen.height )
		{
			// isFullscreen starts as the window's mode and then follows ToggleFullscreen.
			Screen.SetResolution( width, height, isFullscreen );
		}
	}
	public void ToggleFullscreen()
	{
		// Reapplies the current size with the new mode, and only when the mode actually changes.
		isFullscreen = UIToggle.current.value;
		if( isFullscreen != Screen.fullScreen )
		{
			Screen.SetResolution( Screen.width, Screen.height, isFullscreen );
		}
	}
}

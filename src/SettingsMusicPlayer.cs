/*
 * Lets the settings screen step through a fixed track list with wrap-around, playing each choice
 * at once, and puts back the level's own music when the screen closes. Falls back to tracks[0]
 * when no GameManager exists, so tracks must not be empty.
 */
using UnityEngine;

public class SettingsMusicPlayer : MonoBehaviour
{
	public int trackIndex = 0;
	public string[] tracks;
	public UILabel trackLabel;
	
	void OnEnable() {
		trackIndex = 0;
		string currentMusic = tracks[0];
		
		if (GameManager.instance != null) {
			currentMusic = GameManager.instance.levelManager.musicString;
			// If the level's music is not in tracks, trackIndex stays 0 while the label still
			// names the level's music.
			for(int i = 0; i < tracks.Length; i ++) {
				if (tracks[i] == currentMusic)
					trackIndex = i;
			}
		}
		trackLabel.text = Language.Get(currentMusic, "Music");
		if (JalvazoAudio.musicPlaying != currentMusic) {
			JalvazoAudio.StopMusic();
			JalvazoAudio.PlayMusic(currentMusic);
		}
	}
	
	public void ButtonPressed(string buttonName) {
		if (buttonName == "LeftArrow") {
			JalvazoAudio.PlayAndForget("HUDConfirm");
			moveLeft();
		}
		else if (buttonName == "RightArrow") {
			JalvazoAudio.PlayAndForget("HUDConfirm");
			moveRight();
		}
	}
	
	public void moveRight() {
		trackIndex ++;
		// With three tracks, right from index 2 wraps to 0, and left from 0 wraps to 2.
		if (trackIndex >= tracks.Length)
			trackIndex = 0;
		JalvazoAudio.StopMusic();
		JalvazoAudio.PlayMusic(tracks[trackIndex]);
		trackLabel.text = Language.Get(tracks[trackIndex], "Music");
	}
	public void moveLeft() {
		trackIndex --;
		if (trackIndex < 0)
			trackIndex = tracks.Length - 1;
		JalvazoAudio.StopMusic();
		JalvazoAudio.PlayMusic(tracks[trackIndex]);
		trackLabel.text = Language.Get(tracks[trackIndex], "Music");
	}
	
	
	void OnDisable() {
		string currentMusic = tracks[0];
		
		if (GameManager.instance != null) {
			currentMusic = GameManager.instance.levelManager.musicString;
		}
		
		if (JalvazoAudio.musicPlaying != currentMusic) {
			JalvazoAudio.StopMusic();
			JalvazoAudio.PlayMusic(currentMusic);
		}
	}
}

using UnityEngine;

/// <summary>
/// The settings dialog: MUSIC and SFX are 1 when on. Each setting has an on and an off button and
/// only one shows: TUNES_ON/TUNES_OFF name the music's state, SFX_ON/SFX_OFF what a tap does.
/// </summary>
public class SettingsManager : MonoBehaviour {
	public static SettingsManager instance;

	public GameObject tunesOnButton;
	public GameObject tunesOffButton;
	public GameObject sfxOnButton;
	public GameObject sfxOffButton;

	void Awake () {
		instance = this;

		ShowButtons();
	}

	internal void ToggleMusic (bool on) {
		PlayerPrefs.SetInt("MUSIC", on ? 1 : 0);

		if(on)
			Music.instance.PlayMusic();
		else
			Music.instance.StopMusic();

		ShowButtons();
	}

	internal void ToggleSFX (bool on) {
		PlayerPrefs.SetInt("SFX", on ? 1 : 0);

		ShowButtons();
	}

	void ShowButtons () {
		tunesOnButton.SetActive(PlayerPrefs.GetInt("MUSIC") == 1);
		tunesOffButton.SetActive(PlayerPrefs.GetInt("MUSIC") != 1);
		sfxOnButton.SetActive(PlayerPrefs.GetInt("SFX") != 1);
		sfxOffButton.SetActive(PlayerPrefs.GetInt("SFX") == 1);
	}
}

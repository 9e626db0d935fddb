/*
 * On lobby start, stores the UDID, plays music if enabled, submits experience when signed in,
 * shows any pending level-up and clears P2ID.
 */
using UnityEngine;

public class LobbyManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		PlayerPrefs.SetString("UDID", PlayerData.instance.UDID);
		if(PlayerPrefs.GetInt("MUSIC") == 1)
		{
			Music.instance.PlayMusic();
		}

		if(PlayGameServices.isSignedIn())
			PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", PlayerData.instance.experience);

		if(PlayerData.instance.didLevelUp)
		{
			PlayerData.instance.ShowLevelUp();
		}

		PlayerPrefs.SetString("P2ID", string.Empty);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

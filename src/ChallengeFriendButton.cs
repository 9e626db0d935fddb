using UnityEngine;

public class ChallengeFriendButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown()
	{
		// The friend shown in the open FriendView becomes the opponent for a duel.
		PlayerPrefs.SetString("P2ID",FriendView.instance.fbID);
		PlayerPrefs.SetInt("Duel", 1);
		SceneTransition.instance.StartFadeIn("OffenseSetup");
	}
}

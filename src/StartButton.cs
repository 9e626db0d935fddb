/*
 * One-shot start button: the first click disables it, spawns the press effect, plays the lightning
 * sound and asks ServerHelper whether the player exists.
 */
using UnityEngine;

public class StartButton : MonoBehaviour {

	
	public ButtonType buttonID;
	public bool buttonEnabled;
	
	public GameObject buttonOn;

	void Awake () {
		buttonEnabled = true;
	}
	
	void OnMouseDown () {
		
		
		
		if (buttonEnabled == false) {
			return;
		}


		// Cleared before any work, so repeated taps during the server request are ignored; nothing
		// here re-enables it.
		buttonEnabled = false;
		
		GameObject button_instance = Instantiate (buttonOn, Vector3.zero, Quaternion.identity) as GameObject;
		button_instance.transform.parent = gameObject.transform;
		
		Vector3 temp_pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		temp_pos.z = gameObject.transform.position.z;
		button_instance.transform.position = temp_pos;


		SoundManager.instance.PlayLightningSound();
		ServerHelper.instance.DoesPlayerExists();



		
	}

	void StartGame () {
	
		SceneTransition.instance.StartFadeIn("SignIn");

	}
}

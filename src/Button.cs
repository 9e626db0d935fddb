/*
 * Scene button that, when clicked, plays a click sound, spawns its press effect under itself at
 * the touch point and raises the static click event with its ButtonType as an int.
 */
using UnityEngine;

public class Button : MonoBehaviour {


	public ButtonType buttonID;
	public bool buttonEnabled;

	public GameObject buttonOn;

	public delegate void ButtonEventClick (int button_id, Button button);
	public static event ButtonEventClick buttonEventClick;

	// Use this for initialization
	void Awake () {
	
	}

	void OnMouseDown () {


		// Unity's null check treats a destroyed dialog button as null, so scene buttons are
		// blocked only while one exists.
		if (DialogButton.instance != null) {
			return;
		}

		if(ServerHelper.instance != null && ServerHelper.instance.isBusy) {
			return;
		}



		SoundManager.instance.PlayButtonClick ();

		GameObject button_instance = Instantiate (buttonOn, Vector3.zero, Quaternion.identity) as GameObject;
		button_instance.transform.parent = gameObject.transform;

		Vector3 temp_pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		temp_pos.z = gameObject.transform.position.z;
		button_instance.transform.position = temp_pos;

		buttonEventClick (((int) buttonID), this);


	}
}

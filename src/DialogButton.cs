/*
 * Button used inside dialogs. Awake stores the latest instance statically so scene buttons can
 * ignore input while a dialog is up. Unless the server helper is busy, a click plays a sound,
 * spawns the press effect and raises the dialog click event.
 */
using UnityEngine;

public class DialogButton : MonoBehaviour {

	public delegate void DialogButtonEventClick (int button_id, DialogButton button);
	public static event DialogButtonEventClick dialogButtonEventClick;

	public static DialogButton instance;

	
	public ButtonType buttonID;
	public bool buttonEnabled;

	public GameObject buttonEffect;

	void Awake () {
		instance = this;
	}

	void OnMouseDown () {
		
		
		if(ServerHelper.instance.isBusy) {
			return;
		}

		SoundManager.instance.PlayButtonClick ();
		
		GameObject button_instance = Instantiate (buttonEffect, Vector3.zero, Quaternion.identity) as GameObject;
		button_instance.transform.parent = gameObject.transform;
		
		Vector3 temp_pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		temp_pos.z = gameObject.transform.position.z;
		button_instance.transform.position = temp_pos;
		
		dialogButtonEventClick (((int) buttonID), this);
		
		
	}

}

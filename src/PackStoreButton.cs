/*
 * Store pack button giving click feedback only. Unless a dialog button exists or the server helper
 * is busy, it plays a click sound and spawns its press effect at the touch point, on the button's
 * depth.
 */
using UnityEngine;

public class PackStoreButton : MonoBehaviour {

	public delegate void PackStoreButtonEventClick (int button_id);
	public static event PackStoreButtonEventClick packStoreButtonEventClick;
	
	public ButtonType buttonID;
	public bool buttonEnabled;
	
	public GameObject buttonOn;

	// Use this for initialization
	void Awake () {
		
	}
	
	void OnMouseDown () {
		
		
		if (DialogButton.instance != null) {
			return;
		}
		
		if(ServerHelper.instance.isBusy) {
			return;
		}

	
		SoundManager.instance.PlayButtonClick ();
		
		GameObject button_instance = Instantiate (buttonOn, Vector3.zero, Quaternion.identity) as GameObject;
		button_instance.transform.parent = gameObject.transform;
		
		Vector3 temp_pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		temp_pos.z = gameObject.transform.position.z;
		button_instance.transform.position = temp_pos;
	}
}

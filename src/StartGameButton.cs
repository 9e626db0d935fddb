using UnityEngine;

public class StartGameButton : MonoBehaviour {

	public GameObject buttonOn;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown()
	{
		GameObject buttonInstance = Instantiate(buttonOn, Vector3.zero, Quaternion.identity) as GameObject;
		buttonInstance.transform.parent = gameObject.transform;

		// The z from ScreenToWorldPoint is the camera plane; it is replaced with the button's own
		// z so the instance sits on the button.
		Vector3 targetVec = Camera.main.ScreenToWorldPoint(Input.mousePosition); //careful with the z value
		targetVec.z = gameObject.transform.position.z;
		buttonInstance.transform.position = targetVec;
		Debug.Log(Camera.main.ScreenToWorldPoint(targetVec));
	}
}

using UnityEngine;

public class SingleCameraScale : MonoBehaviour {

	public Camera cam;
	
	// Use this for initialization
	void Awake () {
		// Runs in Awake so the size is set before any Start uses the camera.
		if(Screen.width >= 1024 && Screen.width <= 2048)
		{
			cam.orthographicSize = 4.2f;
		} else if(Screen.width <= 960 && Screen.width >= 480)
		{
			cam.orthographicSize = 3.75f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

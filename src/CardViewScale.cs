using UnityEngine;

public class CardViewScale : MonoBehaviour {

	public Camera cardViewCamera;
	
	// Use this for initialization
	void Awake () {
		// Same width ranges as the other scalers; between or outside them the camera keeps its
		// scene value.
		if(Screen.width >= 1024 && Screen.width <= 2048)
		{
			cardViewCamera.orthographicSize = 4.2f;
		} else if(Screen.width <= 960 && Screen.width >= 480)
		{
			cardViewCamera.orthographicSize = 3.75f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

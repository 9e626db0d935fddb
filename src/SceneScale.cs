/*
 * In Awake, sets this object's own camera and two text cameras to 4.2 for widths of 1024 to 2048,
 * or to 3.75 for widths of 480 to 960.
 */
using UnityEngine;

public class SceneScale : MonoBehaviour {
	public Camera camText1;
	public Camera camText2;

	// Use this for initialization
	void Awake () {
		if(Screen.width >= 1024 && Screen.width <= 2048)
		{
			gameObject.GetComponent<Camera>().orthographicSize = 4.2f;
			camText1.orthographicSize = 4.2f;
			camText2.orthographicSize = 4.2f;
		} else if(Screen.width <= 960 && Screen.width >= 480)
		{
			gameObject.GetComponent<Camera>().orthographicSize = 3.75f;
			camText1.orthographicSize = 3.75f;
			camText2.orthographicSize = 3.75f;
		}
	}	
}

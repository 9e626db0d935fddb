/*
 * Sets one shared orthographic size on nine cameras at start, chosen from the screen width, so
 * every layer, dialog and effect camera frames the same vertical extent.
 */
using UnityEngine;

public class CamScale : MonoBehaviour {
	public Camera camLayer1;
	public Camera camLayer2;
	public Camera camLayer3;
	public Camera camLayer4;
	public Camera camLayer5;
	public Camera camLayer6;
	public Camera camLayer7;
	public Camera dialogCam;
	public Camera effectCam;

	// Use this for initialization
	void Start () {
		// Only two bands are handled: 1024 to 2048 pixels wide gets 4.2, 480 to 960 gets 3.75.
		// Widths such as 1000 or 2560 leave every camera at its scene size.
		if(Screen.width >= 1024 && Screen.width <= 2048)
		{
			camLayer1.orthographicSize = 4.2f;
			camLayer2.orthographicSize = 4.2f;
			camLayer3.orthographicSize = 4.2f;
			camLayer4.orthographicSize = 4.2f;
			camLayer5.orthographicSize = 4.2f;
			camLayer6.orthographicSize = 4.2f;
			camLayer7.orthographicSize = 4.2f;
			dialogCam.orthographicSize = 4.2f;
			effectCam.orthographicSize = 4.2f;
		}else if(Screen.width <= 960 && Screen.width >= 480)
		{
			camLayer1.orthographicSize = 3.75f;
			camLayer2.orthographicSize = 3.75f;
			camLayer3.orthographicSize = 3.75f;
			camLayer4.orthographicSize = 3.75f;
			camLayer5.orthographicSize = 3.75f;
			camLayer6.orthographicSize = 3.75f;
			camLayer7.orthographicSize = 3.75f;
			dialogCam.orthographicSize = 3.75f;
			effectCam.orthographicSize = 3.75f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}

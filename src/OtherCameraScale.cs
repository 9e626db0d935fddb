/*
 * At start, gives the dialog camera, the effect camera and five layer cameras one orthographic
 * size picked from the screen width.
 */
using UnityEngine;

public class OtherCameraScale : MonoBehaviour {
	public Camera dialogCam;
	public Camera layerCam1;
	public Camera layerCam2;
	public Camera layerCam3;
	public Camera layerCam4;
	public Camera layerCam5;
	public Camera effectCam;

	// Use this for initialization
	void Start () {
		// A width of 1280 falls in the first band and gets 4.2, and 800 gets 3.75. Widths from 961
		// to 1023, or outside 480 to 2048, change nothing.
		if(Screen.width >= 1024 && Screen.width <= 2048)
		{
			dialogCam.orthographicSize = 4.2f;
			layerCam1.orthographicSize = 4.2f;
			layerCam2.orthographicSize = 4.2f;
			layerCam3.orthographicSize = 4.2f;
			layerCam4.orthographicSize = 4.2f;
			layerCam5.orthographicSize = 4.2f;
			effectCam.orthographicSize = 4.2f;
		}else if(Screen.width <= 960 && Screen.width >= 480)
		{
			dialogCam.orthographicSize = 3.75f;
			layerCam1.orthographicSize = 3.75f;
			layerCam2.orthographicSize = 3.75f;
			layerCam3.orthographicSize = 3.75f;
			layerCam4.orthographicSize = 3.75f;
			layerCam5.orthographicSize = 3.75f;
			effectCam.orthographicSize = 3.75f;
		}
	}
	
}

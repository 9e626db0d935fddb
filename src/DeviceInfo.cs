/*
 * Gives screen width over height (1920 by 1080 gives about 1.78) and a constant false mode flag.
 */
using UnityEngine;

public class DeviceInfo : MonoBehaviour {

	public static float DeviceAspectRatio()
	{
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		return screenWidth/screenHeight;
	}

	public static bool IsProductionMode ()
	{
		return false;
	}
}

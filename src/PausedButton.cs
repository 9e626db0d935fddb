/*
 * Resumes the paused battle through BattleManager when clicked.
 */
using UnityEngine;

public class PausedButton : MonoBehaviour {

	void OnMouseDown () {
	
		BattleManager.instance.UnPaused();

	}
}

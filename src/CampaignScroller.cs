/*
 * Drags the campaign holder vertically, and on release either lets a tap select a mission or ends
 * the scroll. OnMouseDown records the press point, and each OnMouseDrag moves the holder by the
 * distance since the previous drag frame, then clamps it. OnMouseUp applies one more step and
 * eases the holder back inside its bounds. Only if the gesture never became a scroll does it ask
 * each unlocked MissionButton to test the touch.
 */
using UnityEngine;

public class CampaignScroller : MonoBehaviour {

	public GameObject campaigneHolder;
	
	
	private Vector3 initialTouchPos;
	private Vector3 pressTouchPos;

	private bool wasScrolling;
	private float distance;
	private bool wasScrollingUp;
	
	// Use this for initialization
	void Start () {
		wasScrolling = false;
		
	}

	void OnMouseUp () {



		// Repeats the last drag step once, shortened by 0.001, in the last drag direction.
		if (wasScrollingUp && distance > 0) {
			distance -= 0.001f;
			campaigneHolder.transform.position = new Vector3 (campaigneHolder.transform.position.x,  (campaigneHolder.transform.position.y - distance), campaigneHolder.transform.position.z);

		} else if (!wasScrollingUp && distance > 0) {
			distance -= 0.001f;
			campaigneHolder.transform.position = new Vector3 (campaigneHolder.transform.position.x, (campaigneHolder.transform.position.y + distance), campaigneHolder.transform.position.z);
		}

		// Past these inner bounds the holder eases to -0.48 or 14.3, and the leftover distance is
		// cleared.
		if (campaigneHolder.transform.localPosition.y <= -0.7f) {
			distance = 0;
			iTween.MoveTo (campaigneHolder, iTween.Hash("y", -0.48f, "easetype", iTween.EaseType.easeOutExpo));
		}

		if (campaigneHolder.transform.localPosition.y >= 14.5f) {
		
			distance = 0;
			iTween.MoveTo (campaigneHolder, iTween.Hash("y", 14.3f, "easetype", iTween.EaseType.easeOutExpo));
		}

		if (!wasScrolling) {
			MissionButton[] mission = FindObjectsOfType(typeof(MissionButton)) as MissionButton[];

			foreach(MissionButton button in mission) {
		
				if(!button.isLocked) {
					button.CheckIfButtonTouched();
				}

			}

		} else {

			// A scroll suppresses selection only for its own release; the flag is cleared here for
			// the next gesture.
			wasScrolling = false;
		}

	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnMouseDown () {
		
		initialTouchPos = Camera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
		pressTouchPos = initialTouchPos;




	}

	void OnMouseDrag () {

		Vector3 currentTouchPos = Camera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
		Vector3 moveDiff = initialTouchPos - currentTouchPos;

		// Measured from the previous frame's point, since initialTouchPos is reset at the end of
		// each drag call.
		distance = Vector2.Distance (initialTouchPos, currentTouchPos);


		// A move over 0.2 world units since the press makes this gesture a scroll, so its release
		// will not select a mission.
		if (Vector2.Distance (pressTouchPos, currentTouchPos) > 0.2) {
			wasScrolling = true;
		}


		// moveDiff.y > 0 means the pointer went down since the last frame, so the holder follows
		// it down. The full 2D distance, x included, is applied vertically.
		if (moveDiff.y > 0 && distance > 0) {
			campaigneHolder.transform.position = new Vector3 (campaigneHolder.transform.position.x,  (campaigneHolder.transform.position.y - distance), campaigneHolder.transform.position.z);
			wasScrollingUp = true;
		} else if (moveDiff.y < 0 && distance > 0) {
			campaigneHolder.transform.position = new Vector3 (campaigneHolder.transform.position.x, (campaigneHolder.transform.position.y + distance), campaigneHolder.transform.position.z);
			wasScrollingUp = false;
		}

		if (campaigneHolder.transform.localPosition.y <= -0.8f) {
			campaigneHolder.transform.position = new Vector3 (campaigneHolder.transform.position.x,  -0.8f, campaigneHolder.transform.position.z);
		}

		if (campaigneHolder.transform.localPosition.y >= 15) {
			campaigneHolder.transform.position = new Vector3 (campaigneHolder.transform.position.x,  15, campaigneHolder.transform.position.z);
		}


		initialTouchPos = Camera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
	}
}

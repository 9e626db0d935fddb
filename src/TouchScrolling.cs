/*
 * Scrolls the card holder vertically when the user drags over this object's collider, and tells a
 * tap from a drag. OnMouseDown records the press point. OnMouseDrag moves the holder with the
 * finger each frame and clamps it. OnMouseUp adds a small final step, eases the holder back into
 * range and, after a tap, asks every Card to check whether it was touched. Awake publishes the
 * component through the static instance and looks up the CardHolder-tagged object, so that object
 * must already exist then.
 */
using UnityEngine;

public class TouchScrolling : MonoBehaviour
{
	public static TouchScrolling instance;
	
	/// <summary>
	/// Start point of the current drag step; pressTouchPos keeps the original press point so the
	/// tap test measures total travel.
	/// </summary>
	Vector3 initialTouchPos;
	Vector3 pressTouchPos;
	
	GameObject cardHolder;
	
	/// <summary>
	/// Set once the finger has moved more than 0.2 world units from the press point; OnMouseUp then
	/// skips the card touch check and clears the flag.
	/// </summary>
	internal bool wasScrolling;
	private bool wasScrollingUp;
	
	public bool isBusy;

	public SceneType sceneType;
	/// <summary>
	/// Length of the last drag step in world units, kept so OnMouseUp can push the holder one step
	/// further in the last direction.
	/// </summary>
	float distance;
	
	void Awake()
	{
		cardHolder = GameObject.FindGameObjectWithTag("CardHolder");
		isBusy = false;
		instance = this;
		distance = 0;
	}
	
	// Use this for initialization
	void Start () 
	{
		wasScrolling = false;
	}

    //For the collider of the device
    void OnMouseUp()
    {
        // Release nudge: moves the holder by the last step minus 0.001, down if the finger last
        // moved down and up otherwise.
        if (wasScrollingUp && distance > 0)
        {
            distance -= 0.001f;
            cardHolder.transform.position = new Vector3(cardHolder.transform.position.x,
                cardHolder.transform.position.y - distance,
                cardHolder.transform.position.z);
        }
        else if (!wasScrollingUp && distance > 0)
        {
            distance -= 0.001f;
            cardHolder.transform.position = new Vector3(cardHolder.transform.position.x,
                cardHolder.transform.position.y + distance,
                cardHolder.transform.position.z);
        }

        // At or above maxHeight the holder eases to maxHeight minus 2, and below 0 it eases to 0,
        // so a release past either edge springs back.
        if (cardHolder.transform.position.y >= CardCollection.instance.maxHeight)
        {
            distance = 0;
            iTween.MoveTo(cardHolder.gameObject, iTween.Hash("y", CardCollection.instance.maxHeight - 2, "easetype", iTween.EaseType.easeOutExpo));
        }
        else if (cardHolder.transform.position.y < 0)
        {
            distance = 0;
            iTween.MoveTo(cardHolder.gameObject, iTween.Hash("y", 0f, "easetype", iTween.EaseType.easeOutExpo));
        }

        // A press that never became a scroll counts as a tap, and every Card in the scene tests
        // itself against it.
        if (!wasScrolling)
        {
            Card[] cards = FindObjectsOfType(typeof(Card)) as Card[];

            foreach (Card card in cards)
            {
                card.CheckIfCardTouched();
            }
        }
        else
        {
            wasScrolling = false;
        }
    }
	
	//For the collider of the device
	void OnMouseDown()
	{
        // Each press starts as a tap until it has moved more than 0.2 in all.
        wasScrolling = false;
		initialTouchPos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		pressTouchPos = initialTouchPos;
	}
	
	//For the collider of the device
	void OnMouseDrag()
	{
		// Dragging does nothing while the collection is in viewing mode.
		if (!CardCollection.instance.viewing)
		{
			Vector3 finalTouchPos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			
			Vector3 xAndY = initialTouchPos - finalTouchPos;
			
			// Vector2.Distance also counts sideways movement: a step from (0,2) to (0.3,1.6) gives
			// 0.5, and because the finger moved down the holder drops 0.5 × 0.6 = 0.3.
			distance = Vector2.Distance(initialTouchPos, finalTouchPos);

            if (Vector2.Distance(pressTouchPos, finalTouchPos) > 0.2)
            {
                wasScrolling = true;
            }
			
			if (xAndY.y > 0 && distance > 0)
			{
				cardHolder.transform.position = new Vector3(cardHolder.transform.position.x,
				                                            cardHolder.transform.position.y - distance * 0.6f,
				                                            cardHolder.transform.position.z);
				wasScrollingUp = true;
			}
			else if (xAndY.y < 0 && distance > 0)
			{
				cardHolder.transform.position = new Vector3(cardHolder.transform.position.x,
				                                           cardHolder.transform.position.y + distance * 0.6f,
				                                           cardHolder.transform.position.z);
				wasScrollingUp = false;
			}
			
			// The start point is reset every frame, so distance measures one frame's step.
			initialTouchPos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			
			// While dragging, the holder stays between -1 and maxHeight; the release code then
			// eases it further in.
			if (cardHolder.transform.position.y > CardCollection.instance.maxHeight)
			{
				cardHolder.transform.position = new Vector3(cardHolder.transform.position.x,
				                                            CardCollection.instance.maxHeight,
				                                            cardHolder.transform.position.z);
			}
			if (cardHolder.transform.position.y < -1)
			{
				cardHolder.transform.position = new Vector3(cardHolder.transform.position.x,-1,cardHolder.transform.position.z);	
			}			
		}
    }
}

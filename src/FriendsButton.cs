/*
 * Opens a friend's profile panel when this button is released. OnMouseUp skips the tap while any
 * object tagged LargeCardView exists, then checks that the pointer is still over this button's own
 * collider. It then spawns the friendsProfile prefab, which must carry a FriendView, and passes it
 * this button's sprite, fbID and name.
 */
using UnityEngine;

public class FriendsButton : MonoBehaviour {
	public TextMesh friendsName;
	public string fbID;
	public GameObject friendsProfile;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void InitFriendsData(string name, string _fbID)
	{
		friendsName.text = name;
		fbID = _fbID;
	}
	
	internal void CheckIfButtonTouched() {
		// Debounce to ignore touches on other objects
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		// The ray is cast against this collider only, within 2000 units, so a touch elsewhere
		// opens nothing. Unlike OnMouseUp, this method tests the ray before looking for a
		// LargeCardView.
		if (collider.Raycast(ray, out hit, 2000)) {
			
			GameObject g = GameObject.FindGameObjectWithTag("LargeCardView");

			if(g != null)
			{
				return;
			}

			GameObject profile = Instantiate( friendsProfile ) as GameObject;
			profile.GetComponent<FriendView>().InitFriendView(gameObject.GetComponent<SpriteRenderer>().sprite, fbID, friendsName.text);
		}
	}
	
	void OnMouseUp(){
		GameObject g = GameObject.FindGameObjectWithTag("LargeCardView");

		if(g != null)
		{
			return;
		}

		// Debounce to ignore touches on other objects
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		if (collider.Raycast(ray, out hit, 2000)) {
			GameObject profile = Instantiate( friendsProfile ) as GameObject;
			profile.GetComponent<FriendView>().InitFriendView(gameObject.GetComponent<SpriteRenderer>().sprite, fbID, friendsName.text);
		}
	}
}

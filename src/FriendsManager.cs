/*
 * Builds a scrollable grid of Facebook friend icons and turns taps on it into button checks. Awake
 * sends the UDID and access token to the game server, and only when that request finishes are
 * Facebook friends fetched. Friends with an "installed" value are kept, and their pictures are
 * then requested one at a time, each callback placing an icon and asking for the next.
 * friendsData, currentFriendCount and the xRow/yRow cursor carry state across those callbacks.
 * Mouse press, drag and release move friendsHolder vertically between bounds, with Update driving
 * the release motion, and a release that barely moved asks every FriendsButton to check itself.
 */
using UnityEngine;
using Prime31;
using System.Collections;
using System.Collections.Generic;

public class FriendsManager : MonoBehaviour {

	public GameObject friendIcon;
	public GameObject friendsHolder;
	public GameObject friendsProfile;
	/// <summary>
	/// Index into friendsData of the friend whose picture is awaited; it advances once per
	/// successful response, whether or not a texture came back.
	/// </summary>
	private int currentFriendCount = 0;
	private int numOfFriends;

	/// <summary>
	/// Reset to the pointer at the end of each drag frame, so a drag measures only the step since
	/// the last frame; pressTouchPos keeps the press point for the tap test.
	/// </summary>
	private Vector3 initialTouchPos;
	private Vector3 pressTouchPos;

	private bool wasScrolling = false;
	private bool wasScrollingUp;
	/// <summary>
	/// Length of the last drag step, reused on release as momentum that shrinks by 0.0001 per call.
	/// </summary>
	private float distance = 0f;

	private ArrayList friendsData;
	/// <summary>
	/// Grid cursor: xRow is the column (0 to 4) and yRow is the row of the next icon.
	/// </summary>
	int xRow = 0, yRow = 0;
	/// <summary>
	/// Upper scroll bound in holder y; it stays 0 until the picture chain ends and is then the row
	/// count, so 12 friends use rows 0 to 2 and give 3.
	/// </summary>
	private float maxHeight = 0f;
	void Awake () {
		friendsData = new ArrayList();
		// The server response is never read; the yield in WaitForRequest only orders the friends
		// query after it.
		WWW www = new WWW(ServerHelper.serverUrl + "UpdatePlayerFBID/?udid=" + PlayerPrefs.GetString("UDID") + "&access_token=" + FB.AccessToken);

		StartCoroutine(WaitForRequest(www));
	}


	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		GetFriendsList();
	}

	internal void GetFriendsList() {
		// The dialog stays up until the picture chain ends or any request fails, and each of those
		// paths hides it.
		EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);
		FB.API("/me/friends?fields=installed,name,id", Facebook.HttpMethod.GET, friendListCompletionHandler, null);
	}
	
	private void friendListCompletionHandler( FBResult result ) {
		if(result.Error == null) {
			var dict = (IDictionary)Json.jsonDecode(result.Text);
			var dataDict = (IList)dict["data"];
			
			// Kept entries stay in response order, and that order is the index the picture chain
			// walks.
			foreach(IDictionary data in dataDict) {
				if(data["installed"] != null)
					friendsData.Add(data);
			}

			numOfFriends = friendsData.Count;

			if(numOfFriends > 0) {
				// Only the first picture is requested here; loadFBPicture requests the rest, so a
				// response always belongs to currentFriendCount.
				IDictionary friendDataFirst = (IDictionary)friendsData[currentFriendCount];
				GetProfileImg(friendDataFirst["id"].ToString());
			}
			else
			{
				EtceteraAndroid.hideProgressDialog();
			}
		}
		else
		{
			EtceteraAndroid.hideProgressDialog();
		}
	}

	private void GetProfileImg(string _userId) {
		FB.API("/" + _userId + "/picture", Facebook.HttpMethod.GET, loadFBPicture);
	}

	private void loadFBPicture(FBResult result)
	{
		if(result.Error == null)
		{	
			if(result.Texture != null){
				// With five columns, the sixth icon finds xRow at 5, resets it to 0 and starts row
				// 1.
				if(xRow%5 == 0 && xRow != 0){
					xRow = 0;
					yRow++;
				}
				// Columns fall at x = -4.5, -2.3, -0.1, 2.1 and 4.3, and rows step down 2.2 from y
				// = 0.8.
				GameObject friendInst = Instantiate(friendIcon, new Vector3(xRow * 2.2f - 4.5f, yRow * -2.2f + 0.8f, 0f), Quaternion.identity) as GameObject;
				friendInst.transform.parent = friendsHolder.transform;
				TextureScale.Bilinear(result.Texture, 600,600);
				friendInst.GetComponent<SpriteRenderer>().sprite = Sprite.Create(result.Texture, new Rect(0,0,result.Texture.width,result.Texture.height), new Vector2(0.5f,0.5f));
				friendInst.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);

				// currentFriendCount still points at this picture's friend, because it is only
				// incremented below.
				IDictionary friendData = (IDictionary)friendsData[currentFriendCount];

				friendInst.GetComponent<FriendsButton>().InitFriendsData(friendData["name"].ToString(), friendData["id"].ToString());

				xRow++;

				currentFriendCount++;
				if(currentFriendCount < numOfFriends){
					IDictionary friendDataCur = (IDictionary)friendsData[currentFriendCount];
					GetProfileImg(friendDataCur["id"].ToString());
				}
				else
				{
					EtceteraAndroid.hideProgressDialog();
					// For example, 7 friends end with yRow 1, so maxHeight is 2.
					maxHeight = yRow + 1;
				}
			}
			else{
				// A friend with no texture is skipped with no icon and no grid step, and the chain
				// goes on.
				currentFriendCount++;

				if(currentFriendCount < numOfFriends){
					IDictionary friendDataCur = (IDictionary)friendsData[currentFriendCount];
					GetProfileImg(friendDataCur["id"].ToString());
				}
				else
				{
					EtceteraAndroid.hideProgressDialog();
					maxHeight = yRow + 1;
				}
			 }
		}
		else
		{
			// An error ends the chain, so later friends get no icon and maxHeight keeps its old
			// value.
			EtceteraAndroid.hideProgressDialog();
		}
	}

	void OnMouseUp(){
		// Momentum: the holder keeps moving in the last drag direction, so a step of 0.05 moves
		// 0.0499 on the next call, and so on each frame while Update calls this.
		if(wasScrollingUp && distance > 0){
			distance -= 0.0001f;
			friendsHolder.transform.position = new Vector3(friendsHolder.transform.position.x,friendsHolder.transform.position.y - distance, friendsHolder.transform.position.z);
		}
		else if(!wasScrollingUp && distance > 0){
			distance -= 0.0001f;
			friendsHolder.transform.position = new Vector3(friendsHolder.transform.position.x, friendsHolder.transform.position.y + distance, friendsHolder.transform.position.z);
		}
		
		// The release bound (-0.7) lies inside the drag clamp (-0.8), and the tween settles the
		// holder at -0.48 and ends the scroll.
		if(friendsHolder.transform.localPosition.y <= -0.7f){
			distance = 0f;
			iTween.MoveTo(friendsHolder,iTween.Hash("y", -0.48f, "easetype", iTween.EaseType.easeOutExpo));
			wasScrolling = false;
		}
		
		if(friendsHolder.transform.localPosition.y >= maxHeight){
			distance = 0f;
			iTween.MoveTo(friendsHolder,iTween.Hash("y", maxHeight - 0.2f, "easetype", iTween.EaseType.easeOutExpo));
			wasScrolling = false;
		}

		// Buttons are checked only when no scroll is in progress and the pointer is still within 0.2
		// of where it was pressed, so a drag, even one stopped at a bound, does not count as a tap.
		if(!wasScrolling && Vector2.Distance(pressTouchPos, Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition)) <= 0.2) {
			// The scene-wide search leaves hit testing to each button.
			FriendsButton[] buttons = FindObjectsOfType(typeof(FriendsButton)) as FriendsButton[];
			
			foreach(FriendsButton button in buttons) {
				
				button.CheckIfButtonTouched();
				
			}
		}
		
	}

	void Update(){
		if(wasScrolling){
			// Keeps the release movement and bounds check running every frame until a bound or the
			// next press stops the scroll.
			OnMouseUp();
		}
	}

	void OnMouseDown(){
		// Each press starts as a tap until it has moved more than 0.2.
		wasScrolling = false;
		initialTouchPos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		pressTouchPos = initialTouchPos;
	}
	
	void OnMouseDrag()
	{
		
		Vector3 curScreenPoint = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

		Vector3 offset = initialTouchPos - curScreenPoint;

		distance = Vector2.Distance(initialTouchPos, curScreenPoint);

		// A press that has moved 0.2 world units or less in all still counts as a tap.
		if(Vector2.Distance(pressTouchPos, curScreenPoint) > 0.2)
			wasScrolling = true;
		
		// When the pointer moves down, the holder moves down by the same step; wasScrollingUp
		// records this for the release motion.
		if(offset.y > 0 && distance > 0){
			friendsHolder.transform.position = new Vector3(friendsHolder.transform.position.x,friendsHolder.transform.position.y - distance, friendsHolder.transform.position.z);
			wasScrollingUp = true;
		}
		else if(offset.y < 0 && distance > 0){
			friendsHolder.transform.position = new Vector3(friendsHolder.transform.position.x, friendsHolder.transform.position.y + distance, friendsHolder.transform.position.z);
			wasScrollingUp = false;
		}

		// During a drag the holder is held at -0.8 below and maxHeight above; release then eases
		// it back inside.
		if(friendsHolder.transform.localPosition.y <= -0.8f){
			friendsHolder.transform.position = new Vector3(friendsHolder.transform.position.x, -0.8f, friendsHolder.transform.position.z);
		}

		if(friendsHolder.transform.localPosition.y >= maxHeight){
			friendsHolder.transform.position = new Vector3(friendsHolder.transform.position.x, maxHeight, friendsHolder.transform.position.z);
		}

		// The next drag frame measures from here.
		initialTouchPos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
	}
}

/*
 * Shows a profile panel for one friend. InitFriendView sets the picture and name, then requests
 * the friend's data from the server's GetFriendData endpoint by fbID. While the request runs, a
 * shadow overlay and a progress dialog are shown and clicks do not close the panel. The response
 * fills the level and card-count texts; on "Player Data Invalid" or a network error, the panel
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Prime31;

public class FriendView : MonoBehaviour {
	public static FriendView instance;
	
	public SpriteRenderer profileImage;
	public string fbID;
	public GameObject Shadow;
	public GameObject noDataPrefab;
	
	private GameObject shadowOverlay;
	
	public TextMesh levelText;
	public TextMesh noOfCardText;
	public TextMesh nameText;
	
	private IList myCards;
	
	private bool isloading;
	
	private string serverEndPoint = ServerHelper.serverUrl;
	
	// Use this for initialization
	void Awake () {
		instance = this;
		
		isloading = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown() {
		if(!isloading)
			Destroy(gameObject);
	}
	
	public void InitFriendView(Sprite img, string _fbID, string name)
	{	
		profileImage.sprite = img;
		fbID = _fbID;
		nameText.text = name;
		isloading = true;
		
		GetFriendData(fbID);
	}
	
	public void GetFriendData(string fbID)
	{
		string url = "GetFriendData/?fbID=" + fbID;
		StartServerRequest(url, "GetFriendData");
	}
	
	#region SERVER REQUEST
	
	private void StartServerRequest(string endPointURL, string type)
	{
		shadowOverlay = Instantiate(Shadow) as GameObject;	
		EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);
		
		Debug.Log(serverEndPoint + endPointURL);
		
		WWW www = new WWW(serverEndPoint + endPointURL);
		StartCoroutine(WaitForRequest(www, type));
	}
	
	private IEnumerator WaitForRequest(WWW www, string type)
	{
		yield return www;
		
		if(shadowOverlay != null)
		{
			Destroy(shadowOverlay);
			shadowOverlay = null;
		}
		
		EtceteraAndroid.hideProgressDialog();
		
		isloading = false;
		
		// A successful response must be a JSON object with a msg entry. Any msg other than "Player
		// Data Invalid" counts as success and must carry player_data with level and my_cards.
		if(string.IsNullOrEmpty(www.error))
		{	
			IDictionary serverMsg = Json.jsonDecode(www.text) as IDictionary;
			
			if((serverMsg["msg"].Equals("Player Data Invalid"))){
					EtceteraAndroid.showAlert("Error", "Friends data was not found.", "Ok");
					Destroy(gameObject);
			}
			else{
				IDictionary playerData = serverMsg["player_data"] as IDictionary;
				
				myCards = playerData["my_cards"] as IList;
				
				levelText.text = string.Format("{0} : {1}", LocalizationText.GetText("Localize_Level"), playerData["level"].ToString());
			
				// The card count is the number of entries in my_cards, so 12 entries give "<label>
				// : 12".
				noOfCardText.text = string.Format("{0} : {1}", LocalizationText.GetText("Localize_Total_Cards") , myCards.Count);
			}	
				
		}
		else
		{
			Instantiate(noDataPrefab);
			Destroy(gameObject);
		}
		
	}
	
	#endregion
}

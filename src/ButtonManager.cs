/*
 * Routes scene button clicks and native alert answers to scene fades, server requests, shop calls
 * and dialog prefabs. Awake publishes the instance statically, and OnEnable and OnDisable attach
 * ButtonDidClick to the scene button event and alertButtonClicked to the Android alert event.
 * ButtonDidClick switches on the ButtonType int. The duel choice can show an alert, and the label
 * of the button chosen there comes back through alertButtonClicked. Campaign and duel choices
 * leave PlayerPrefs flags for the scenes they open.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour {

	public GameObject settingsDialogPrefab;
	public GameObject defReqDialogPrefab;
	public GameObject storePrefab;
	public GameObject notEnoughSilverDialogPrefab;
	public GameObject shareDialogPrefab;


	/// <summary>
	/// Set in Awake to the most recently awakened manager.
	/// </summary>
	public static ButtonManager instance;

	// Use this for initialization
	void Awake () {
		instance = this;
	
	}



	void Start () {
	
	}
	// Update is called once per frame
	void Update () {

	}
	
	void OnEnable(){
		Button.buttonEventClick += ButtonDidClick;
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;


	}
	
	void OnDisable(){
		Button.buttonEventClick -= ButtonDidClick;
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;

	}

	/// <summary>
	/// Matches the answer by its localized label, so alerts must be shown with the same localized
	/// labels. Play_Campaign starts the mission saved under CampaignID.
	/// </summary>
	void alertButtonClicked (string text)
	{
		if (text.Equals (LocalizationText.GetText ("Setup_Offense"))) {
			SceneTransition.instance.StartFadeIn ("OffenseSetup");
		} else if (text.Equals (LocalizationText.GetText ("Play"))) {
			ServerHelper.instance.StartBattle ();
			FlurryAndroid.logEvent ("Play_Battle");
		} else if (text.Equals (LocalizationText.GetText ("Play_Campaign"))) {
			ServerHelper.instance.StartCampaign (PlayerPrefs.GetInt ("CampaignID"));
			FlurryAndroid.logEvent ("Play_Campaign");
		} else if (text.Equals (" Ok ")) {
			SceneTransition.instance.StartFadeIn ("Lobby");
		}
	}





	void ButtonDidClick(int buttonID, Button button) {

		// Clicks are dropped while a server request or a scene fade is running; a missing helper
		// does not block them.
		if(ServerHelper.instance != null && ServerHelper.instance.isBusy) {
			return;
		}

		if (SceneTransition.instance != null && SceneTransition.instance.isBusy) {
			return;
		}

		switch (buttonID) {


		case (int)ButtonType.BUTTON_PLAY :
			ServerHelper.instance.GetPlayerData();

			break;

		case (int)ButtonType.FB_LOGIN_BUTTON:

			LoginToFacebook();

			break;

		case (int)ButtonType.CAMPAIGN_BUTTON:

			// The Duel PlayerPrefs flag is 0 here and 1 for the duel button.
			PlayerPrefs.SetInt ("Duel", 0);

			SceneTransition.instance.StartFadeIn("Campaign");

			break;

		case (int) ButtonType.DUEL_BUTTON:

			PlayerPrefs.SetInt ("Duel", 1);
			// Clears the P2ID preference before the duel flow.
			PlayerPrefs.SetString("P2ID", string.Empty);

			// With no saved offense the player goes straight to setup; otherwise the alert offers
			// setup or play, answered in alertButtonClicked. A duel needs a defense first.
			if (PlayerData.instance.defense == null) {
				Instantiate (defReqDialogPrefab);
			} else if (PlayerData.instance.offense == null) {
				SceneTransition.instance.StartFadeIn ("OffenseSetup");
			} else {
				EtceteraAndroid.showAlert (LocalizationText.GetText ("START_BATTLE_LOCALIZE_QUESTION"), LocalizationText.GetText ("START_BATTLE_LOCALIZE"), LocalizationText.GetText ("Setup_Offense"), LocalizationText.GetText ("Play"));
			}

			break;
			
		case (int) ButtonType.MANAGE_BUTTON:
			
			SceneTransition.instance.StartFadeIn("MyCards");
			
			break;

		case (int) ButtonType.DEFENSE_BUTTON:
			
			SceneTransition.instance.StartFadeIn("DefenseSetup");


			break;
			
		case (int) ButtonType.HOME_BUTTON:
			
			SceneTransition.instance.StartFadeIn("Lobby");
			
			break;
			
			
		case (int) ButtonType.LOBBY_BUTTON:
			
			SceneTransition.instance.StartFadeIn("Lobby");
			break;
			
			
		case (int) ButtonType.TRADE_BUTTON:
			
			
			SceneTransition.instance.StartFadeIn("Trade");
			
			break;

		case (int) ButtonType.OK_BUTTON:
			
			
			// Closes the enclosing dialog by destroying the button's parent object.
			Destroy(button.transform.parent.gameObject);
			
			break;
			
		case (int) ButtonType.SETTINGS_BUTTON:
			
			Instantiate(settingsDialogPrefab);

			break;
			
		case (int) ButtonType.SET_DEFENSE_BUTTON:
			
			ServerHelper.instance.SaveDefense();

			break;
			
		case (int) ButtonType.VIEW_PACK_BUTTON:
			
			SceneTransition.instance.StartFadeIn("ViewPack");

			break;
			
		// Pack types map to BuyPack indices 0, 1 and 2.
		case (int) ButtonType.PACKTYPE_SILVER:

			ServerHelper.instance.BuyPack(0);
			break;
			
		case (int) ButtonType.PACKTYPE_GOLD:

			ServerHelper.instance.BuyPack(1);

			break;

		case (int) ButtonType.PACKTYPE_IRONCLAD:
			
			ServerHelper.instance.BuyPack(2);
			
			break;

		case (int) ButtonType.PACK_STORE_BUTTON:

			SceneTransition.instance.StartFadeIn("Store");

			break;

		case (int) ButtonType.SET_OFFENSE_BUTTON:

			ServerHelper.instance.SaveOffense();

			break;


		case (int) ButtonType.SUBMIT_TRADE:

			ServerHelper.instance.TradeMyCards();

			break;


		case (int) ButtonType.CARD_SHOP_BUTTON:

			ShopManager.instance.ShowCardShop();

			break;

		case (int) ButtonType.FACTION_BUTTON:

			ShopManager.instance.ShowFaction();

			break;


		// Shows the all-time leaderboard when signed in to Play Games Services; otherwise it
		// starts sign-in, and the user must press again.
		case (int) ButtonType.GPGS_BUTTON:
			if(PlayGameServices.isSignedIn()) {
				PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID", GPGLeaderboardTimeScope.AllTime);
			} else {
				PlayGameServices.authenticate();
			}

			break;


		case (int) ButtonType.FRIEND_BUTTON:
			
			GetFriend ();
			
			break;


		case (int) ButtonType.PAUSED_BUTTON:
			BattleManager.instance.Paused();

			break;


		case (int) ButtonType.FILTER_LEFT:
			CardFilter.instance.ChangeFilterLeft();

			break;

		case (int) ButtonType.FILTER_RIGHT:
			CardFilter.instance.ChangeFilterRight();
			
			break;

		case (int) ButtonType.REDEEM_CODE:

			RedeemCode ();

			break;



		case (int) ButtonType.STARTTUT_BUTTON:

			// LobbyTut = 1 marks a tutorial started from here, so ENDTUT_BUTTON returns to Lobby
			// instead of Home.
			PlayerPrefs.SetInt("LobbyTut", 1);

			SceneTransition.instance.StartFadeIn("Tut1");
			
			break;


		case (int) ButtonType.NEXT_TUT1:
			
			SceneTransition.instance.StartFadeIn("Tut2");
			
			break;
	
		case (int) ButtonType.NEXT_TUT2:
			
			SceneTransition.instance.StartFadeIn("Tut3");
			
			break;
	
		case (int) ButtonType.NEXT_TUT3:
			
			SceneTransition.instance.StartFadeIn("Tut4");
			
			break;


		case (int) ButtonType.NEXT_TUT4:
			
			SceneTransition.instance.StartFadeIn("Tut5");
			
			break;

		case (int) ButtonType.ENDTUT_BUTTON:
			
			if(PlayerPrefs.GetInt("LobbyTut") == 1) {
				SceneTransition.instance.StartFadeIn("Lobby");
			} else {
				SceneTransition.instance.StartFadeIn("Home");
			}
			break;
		
			
		// A win destroys the button's parent and opens the share dialog, and a loss fades to
		// Lobby. With no BattleManager nothing happens.
		case (int) ButtonType.SHARE_BUTTON:	
			
			if(BattleManager.instance != null) {
				
				if(BattleManager.instance.playerOneDidWin) {
					
					Destroy(button.transform.parent.gameObject);
					Instantiate(shareDialogPrefab);
					
				} else {
					SceneTransition.instance.StartFadeIn("Lobby");

				}
				
				
			}
		break;

		}




	}

	/// <summary>
	/// Each call instantiates another copy of the store prefab.
	/// </summary>
	internal void ShowStore ()
	{
		Instantiate (storePrefab);
	}

	internal void ShowNotEnoughSilver ()
	{

		Instantiate (notEnoughSilverDialogPrefab);
	}




	#region Facebook
	void LoginToFacebook() {
		
		// Asks for email and friends permissions; the callback reloads player data whatever the
		// login result.
		FB.Login ("email,user_friends", FBLoginCallback);
	}
	
	void FBLoginCallback(FBResult result) {

		ServerHelper.instance.GetPlayerData();

		
	}
	
	/// <summary>
	/// Opens Friends only when logged in; otherwise it starts login, and the user presses again
	/// after it.
	/// </summary>
	void GetFriend() {
		
		if (FB.IsLoggedIn) {
			SceneTransition.instance.StartFadeIn("Friends");

		} else {
			LoginToFacebook();
		}
		

		
	}
	#endregion
	
	#region Redeem Code

	/// <summary>
	/// When logged in, reads the code from the TextMesh tagged RedeemCode and sends it. When not,
	/// it clears that field and starts login instead.
	/// </summary>
	void RedeemCode() {

		if (FB.IsLoggedIn) {


			GameObject redeem_code = GameObject.FindGameObjectWithTag("RedeemCode");

			ServerHelper.instance.RedeemCode(redeem_code.GetComponent<TextMesh>().text);
		
		} else {
		
			GameObject redeem_code = GameObject.FindGameObjectWithTag("RedeemCode");
			redeem_code.GetComponent<TextMesh>().text = string.Empty;
			LoginToFacebook();
		}
		
		
	}
	#endregion
}

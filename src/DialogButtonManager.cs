/*
 * Routes dialog button clicks to scene changes, team formation choices, in-app purchases, sound
 * settings, sharing and external pages. One instance persists across scene loads, and OnEnable and
 * OnDisable attach ButtonDidClick to the static dialog click event. Cases that close their dialog
 * destroy the clicked button's parent object.
 */
using UnityEngine;

public class DialogButtonManager : MonoBehaviour {


	

	void Awake () {

		// Keeps a single manager: a copy in a later scene finds two and destroys itself, so only
		// the first one lives on.
		DialogButtonManager[] managers = FindObjectsOfType(typeof(DialogButtonManager)) as DialogButtonManager[];
		
		if(managers.Length > 1) {
			Destroy(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
		}

	
	}

	void Start () {
	
	}
	// Update is called once per frame
	void Update () {

	}
	
	void OnEnable(){
		DialogButton.dialogButtonEventClick += ButtonDidClick;
		
	}
	
	void OnDisable(){
		DialogButton.dialogButtonEventClick -= ButtonDidClick;
		
	}
	
	void ButtonDidClick(int buttonID, DialogButton button) {
		
		// Both ServerHelper and SceneTransition instances are read without null checks, so they
		// must exist wherever a dialog button can be clicked.
		if(ServerHelper.instance.isBusy || SceneTransition.instance.isBusy) {
			return;
		}

		switch (buttonID) {


		case (int) ButtonType.OK_CONNECT_BUTTON:
			SceneTransition.instance.StartFadeIn("Home");

			break;

		case (int) ButtonType.OK_BUTTON:
			
			
			Destroy(button.transform.parent.gameObject);
			
			break;

		case (int) ButtonType.ENTER_LOBBY_BUTTON:
			
			
			SceneTransition.instance.StartFadeIn("Lobby");
			
			break;

		case (int) ButtonType.SET_TEAM_433:

			// Stores the chosen formation as a number under PlayerPrefs key Team, then has
			// DefenseManager show the cards and closes the picker.
			PlayerPrefs.SetInt("Team", 433);
			DefenseManager.instance.ShowCards();
			Destroy(button.transform.parent.gameObject);

			break;

		case (int) ButtonType.SET_TEAM_343:
			
			PlayerPrefs.SetInt("Team", 343);
			DefenseManager.instance.ShowCards();
			Destroy(button.transform.parent.gameObject);
			
			break;

		case (int) ButtonType.SET_TEAM_334:
			
			PlayerPrefs.SetInt("Team", 334);
			DefenseManager.instance.ShowCards();
			Destroy(button.transform.parent.gameObject);
			
			break;

		// Each gold pack maps to a store product ID handed to PurchaseGoldCoin.
		case (int) ButtonType.GOLD_STORE_4:
			 
			PurchaseGoldCoin("goleador.gold.4");

			break;

		case (int) ButtonType.GOLD_STORE_9:
			
			PurchaseGoldCoin("goleador.gold.9");
			
			break;

		case (int) ButtonType.GOLD_STORE_19:
			
			PurchaseGoldCoin("goleador.gold.19");
			
			break;

		case (int) ButtonType.GOLD_STORE_49:
			
			PurchaseGoldCoin("goleador.gold.49");
			
			break;

		case (int) ButtonType.GOLD_STORE_99:
			
			PurchaseGoldCoin("goleador.gold.99");
			
			break;

		

		// TUNES_ON passes false and TUNES_OFF passes true, so each button sets the opposite of its
		// own name.
		case (int) ButtonType.TUNES_ON:

			SettingsManager.instance.ToggleMusic(false);
			
			break;
			
		case (int) ButtonType.TUNES_OFF:
			
			
			SettingsManager.instance.ToggleMusic(true);
			break;

		case (int) ButtonType.SFX_OFF:
			
			SettingsManager.instance.ToggleSFX(false);
			
			break;
			
		case (int) ButtonType.SFX_ON:


			SettingsManager.instance.ToggleSFX(true);
			
			break;

		case (int) ButtonType.SHARE_ON_FACEBOOK_LOGIN_BUTTON:

			ShareFB();

			break;

		case (int) ButtonType.DSHARE_ON_FACEBOOK_LOGIN_BUTTON:
			
			DShareFB();
			
			break;
			
		case (int) ButtonType.SHARE_ON_TWITTER_LOGIN_BUTTON:
			// Opens a tweet intent with the localized sharing text URL-escaped as the text
			// parameter.
			Application.OpenURL("https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(LocalizationText.GetText("TWITTER_SHARING_TEXT")));
			
			break;
		case (int) ButtonType.SHARE_ON_EMAIL_LOGIN_BUTTON:
			
			
			EtceteraAndroid.showEmailComposer("", "Goleador League on iOS", string.Format("{0} https://play.google.com/store/apps/details?id=com.Tordelin.GoleadorLeague", LocalizationText.GetText("SHARING_TEXT")), false);
			
			break;

		case (int) ButtonType.DSHARE_ON_EMAIL_LOGIN_BUTTON:

			EtceteraAndroid.showEmailComposer("", "Goleador League on iOS", string.Format("{0} https://play.google.com/store/apps/details?id=com.Tordelin.GoleadorLeague", LocalizationText.GetText("DSHARE_TEXT")), false);

			break;

		case (int) ButtonType.SHARE_ON_SMS_LOGIN_BUTTON:
			
			// The SMS composer is shown only when the device reports one; otherwise the click does
			// nothing.
			if(EtceteraAndroid.isSMSComposerAvailable()) {
				EtceteraAndroid.showSMSComposer(string.Format("{0} https://play.google.com/store/apps/details?id=com.Tordelin.GoleadorLeague", LocalizationText.GetText("SHARING_TEXT")));
			}

			break;

		case (int) ButtonType.DSHARE_ON_SMS_LOGIN_BUTTON:
			
			if(EtceteraAndroid.isSMSComposerAvailable()) {
				EtceteraAndroid.showSMSComposer(LocalizationText.GetText("DSHARE_TEXT"));
			}
			
			break;

		case (int) ButtonType.SET_DEFENSE_BUTTON:
			
			SceneTransition.instance.StartFadeIn("DefenseSetup");
			
			
			break;

		case (int) ButtonType.LEARN_MORE:
			
			EtceteraAndroid.showEmailComposer("support@game-support.example", string.Format("{0} https://play.google.com/store/apps/details?id=com.Tordelin.GoleadorLeague", LocalizationText.GetText("EMAIL_SUBJECT_SUPPORT")), string.Empty, false);
						
			break;

		case (int) ButtonType.UPDATE_BUTTON:

			// Opens the app's store page and closes the dialog.
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.Tordelin.GoleadorLeague");

			Destroy(button.transform.parent.gameObject);
			
			break;
			
		case (int) ButtonType.ENTER_STAGES_AFTER_TUTORIAL_LOGIN_BUTTON:
			
			SceneTransition.instance.StartFadeIn("Lobby");

			break;
			
			
		case (int) ButtonType.GIS_BUTTON:
		
					
			Application.OpenURL("http://www.privacy-policy.example/services/privacy-cookies.aspx");
			
			break;


		}
		
		
		
		
	}

	#region Facebook
	/// <summary>
	/// Posts the sharing text to the feed when logged in. Otherwise it only logs in, with no
	/// callback, so the user must press share again.
	/// </summary>
	void ShareFB() {
		

		
		
		if (FB.IsLoggedIn) {

			FB.Feed(string.Empty, "https://play.google.com/store/apps/details?id=com.Tordelin.GoleadorLeague", "Goleador League", "Goleador League", LocalizationText.GetText ("SHARING_TEXT"), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, null);
		} else {
			
			FB.Login ("email,user_friends", null);
		}
		
	}

	/// <summary>
	/// Same as ShareFB, but with the DSHARE_TEXT string.
	/// </summary>
	void DShareFB() {
		
		
		
		
		if (FB.IsLoggedIn) {
			
			FB.Feed(string.Empty, "https://play.google.com/store/apps/details?id=com.Tordelin.GoleadorLeague", "Goleador League", "Goleador League", LocalizationText.GetText ("DSHARE_TEXT"), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, null);
		} else {
			
			FB.Login ("email,user_friends", null);
		}
		
	}
	#endregion


	#region In App Purchase
	/// <summary>
	/// Skips the purchase while Store.instance reports loading, so taps then are dropped, not
	/// queued.
	/// </summary>
	void PurchaseGoldCoin (string productID)
	{
		
		if (!Store.instance.isLoading) {
			GoogleIAB.purchaseProduct (productID);
		}
	}
	#endregion
}

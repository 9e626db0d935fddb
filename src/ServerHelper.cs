using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Talks to the game server, one request at a time, with the progress dialog up while it runs.
/// Every reply carries "status" ("ok" or "error") and "msg"; an ok reply updates PlayerData and
/// leads to the scene or message that follows.
/// </summary>
public class ServerHelper : MonoBehaviour {
	#region Variables
	public static ServerHelper instance;

	internal bool isBusy;

	/// <summary>
	/// The server's address: the SERVER_URL setting, or the address the game was built with.
	/// </summary>
	internal static string serverUrl {
		get {
			string url = Environment.GetEnvironmentVariable("SERVER_URL") ?? "http://203.0.113.10/";
			return url.EndsWith("/") ? url : url + "/";
		}
	}

	private string udid {
		get { return WWW.EscapeURL(PlayerPrefs.GetString("UDID")); }
	}
	#endregion

	#region Defaults
	void Awake () {
		ServerHelper[] objs = FindObjectsOfType(typeof(ServerHelper)) as ServerHelper[];

		if(objs.Length > 1) {

			Destroy(this.gameObject);
		}
		else {

			instance = this;

			isBusy = false;

			DontDestroyOnLoad(this.gameObject);
		}
	}
	#endregion

	#region Requests
	internal void DoesPlayerExists () {
		Request("DoesPlayerExists/?udid=" + udid, "DoesPlayerExists");
	}

	internal void CreateUserName (string userName) {
		Request("CreateUserName/?udid=" + udid + "&uname=" + WWW.EscapeURL(userName), "CreateUserName");
	}

	internal void GetPlayerData () {
		Request("GetPlayerData/?udid=" + udid, "GetPlayerData");
	}

	/// <summary>
	/// A duel against P2ID, or against any player with a defense when it is empty.
	/// </summary>
	internal void StartBattle () {
		PlayerPrefs.SetString("BattleType", "DUEL");
		Request("StartBattle/?udid=" + udid + "&p2id=" + WWW.EscapeURL(PlayerPrefs.GetString("P2ID")), "Battle");
	}

	internal void StartCampaign (int mission) {
		PlayerPrefs.SetString("BattleType", "CAMPAIGN");
		Request("StartCampaign/?udid=" + udid + "&mission=" + mission, "Battle");
	}

	internal void SaveDefense () {
		SaveTeam("SaveDefense", "defense");
	}

	internal void SaveOffense () {
		SaveTeam("SaveOffense", "offense");
	}

	/// <summary>
	/// Pack types: 0 silver, 1 gold, 2 ironclad.
	/// </summary>
	internal void BuyPack (int packType) {
		Request("BuyPack/?udid=" + udid + "&type=" + packType, "NewCards");
	}

	internal void TradeMyCards () {
		string cards = TradeCardManager.instance.GetCardList();

		if(cards.Equals(string.Empty)) {

			EtceteraAndroid.showAlert("Error", "Choose 10 cards of the same rarity to trade.", "Ok");
			return;
		}

		Request("TradeMyCards/?udid=" + udid + "&cards=" + cards, "NewCards");
	}

	internal void RedeemCode (string code) {
		Request("RedeemCode/?udid=" + udid + "&code=" + WWW.EscapeURL(code), "RedeemCode");
	}
	#endregion

	#region Functions
	/// <summary>
	/// Defense and offense are both set up on the DefenseManager screen and need all 11 cards.
	/// </summary>
	private void SaveTeam (string endPoint, string field) {
		string cards = DefenseManager.instance.GetDefenseList();

		if(cards.Equals(string.Empty)) {

			EtceteraAndroid.showAlert("Error", "Choose 11 cards for your team.", "Ok");
			return;
		}

		Request(endPoint + "/?udid=" + udid + "&" + field + "=" + cards, endPoint);
	}

	private void Request (string endPoint, string type) {
		isBusy = true;

		EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);

		StartCoroutine(WaitForRequest(new WWW(serverUrl + endPoint), type));
	}

	private IEnumerator WaitForRequest (WWW www, string type) {
		yield return www;

		isBusy = false;

		EtceteraAndroid.hideProgressDialog();

		if(!string.IsNullOrEmpty(www.error)) {

			EtceteraAndroid.showAlert("Error", "Please make sure you have data connection", "Ok");
			yield break;
		}

		IDictionary reply = Json.jsonDecode(www.text) as IDictionary;
		string msg = reply["msg"].ToString();

		if(!reply["status"].Equals("ok")) {

			if(msg.Equals("not enough silver"))
				ButtonManager.instance.ShowNotEnoughSilver();
			else if(msg.Equals("not enough gold"))
				ButtonManager.instance.ShowStore();
			else
				EtceteraAndroid.showAlert("Error", msg, "Ok");
			yield break;
		}

		PlayerData.instance.UpdatePlayerData(www.text);

		switch(type) {

		case "DoesPlayerExists":
			if((bool)reply["exists"])
				GetPlayerData();
			else
				SceneTransition.instance.StartFadeIn("SignIn");
			break;

		case "CreateUserName":
		case "GetPlayerData":
			SceneTransition.instance.StartFadeIn("Lobby");
			break;

		case "Battle":
			PlayerData.instance.UpdatePlayerBattleData(www.text);
			SceneTransition.instance.StartFadeIn("Battle");
			break;

		case "SaveDefense":
			// ButtonManager answers " Ok " with the Lobby.
			EtceteraAndroid.showAlert("Defense", msg, " Ok ");
			break;

		case "SaveOffense":
			if(PlayerPrefs.GetInt("Duel") == 1)
				StartBattle();
			else
				StartCampaign(PlayerPrefs.GetInt("CampaignID"));
			break;

		case "NewCards":
			SceneTransition.instance.StartFadeIn("ViewPack");
			break;

		case "RedeemCode":
			EtceteraAndroid.showAlert("Redeem Code", msg, "Ok");
			if(UserTextInformation.instance != null)
				UserTextInformation.instance.UpdateUIInformation();
			break;
		}
	}
	#endregion
}

/*
 * Holds the player's profile parsed from server JSON in one object kept across scenes. Each
 * UpdatePlayerData call copies the current stats into the pre_ fields before overwriting them, so
 * before and after values can be compared. A level rise sets didLevelUp and stores the reward data
 * until ShowLevelUp clears the flag and spawns the level-up prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerData : MonoBehaviour {
	#region Variables
	public static 	PlayerData 	instance;
	
	public			GameObject	levelUpPrefab;

	internal		string		battleJson;
	
	internal		IList		defense, offense, myCards;
	internal		IList		newPack;

	internal		int			experience;
	internal		int			next_experience;
	internal		int			prev_experience;
	/// <summary>
	/// The pre_ fields hold the values from before the latest update. On the first update they
	/// equal the new values.
	/// </summary>
	internal		int			pre_experience;
	internal		int			pre_next_experience;
	internal		int			pre_prev_experience;
	internal		int			level;
	internal		int			silverCoins;
	internal		int			goldCoins;
	internal		int			campaignMission;
	internal		int			pre_level;
	internal		int			pre_silverCoins;
	internal		int			pre_goldCoins;
	
	internal		string		facebook_id;
	
	internal		bool		didLevelUp		= false;
	
	internal		IDictionary	levelUpData;

	internal		string		UDID;
	#endregion

	#region Defaults
	void Awake () {
		
		PlayerData[] objs	= FindObjectsOfType(typeof(PlayerData)) as PlayerData[];
		
		didLevelUp = false;
		
		if(objs.Length > 1) {
			
			Destroy(this.gameObject);
		}
		
		else{
			
			instance	= this;
			
			DontDestroyOnLoad(this.gameObject);
		}
		
		// -1 marks that no response has been applied yet, and UpdatePlayerData uses it to choose
		// its first-load branch. It is set on every Awake, including a copy about to be destroyed,
		// which touches only that copy's field.
		experience = -1;
	}
	
	void Start () {
				
	}
		
	void Update () {
			
	}
	#endregion
	
	#region Functions
	internal void UpdatePlayerData (string response) {
		
		IDictionary responseData = (IDictionary)Prime31.Json.jsonDecode(response);
	
		IDictionary playerData	= (IDictionary)(responseData["player_data"]);
		
		// This is read before the null check, so a response without player_data still replaces
		// newPack.
		newPack		= (IList)responseData["NewPack"];
		
		if(playerData != null) {
			
			facebook_id = playerData["facebook_id"].ToString();
			
			UDID		= playerData["udid"].ToString();
			
			defense		= (IList)playerData["defense"];

			offense		= (IList)playerData["offense"];
			
			myCards    	= (IList)playerData["my_cards"];
			
			// On first load the pre_ values equal the new ones, so no gain shows and no level-up
			// is flagged.
			if(experience == -1) {

				experience		= System.Convert.ToInt32(playerData["experience"]);
								
				next_experience = System.Convert.ToInt32(playerData["next_exp"]);
				
				prev_experience = System.Convert.ToInt32(playerData["prev_exp"]);

				level			= System.Convert.ToInt32(playerData["level"]);

				silverCoins		= System.Convert.ToInt32(playerData["silver_coin"]);

				goldCoins		= System.Convert.ToInt32(playerData["gold_coin"]);
				
				campaignMission    = System.Convert.ToInt32(playerData["campaign_mission"]);
				
				pre_experience		= experience;
				
				pre_next_experience = next_experience;
				
				pre_prev_experience = prev_experience;
		
				pre_level			= level;
		
				pre_silverCoins		= silverCoins;
		
				pre_goldCoins		= goldCoins;
			}
			else {
				
				pre_experience		= experience;
				
				pre_next_experience = next_experience;
				
				pre_prev_experience = prev_experience;

				pre_level			= level;
				
				pre_silverCoins		= silverCoins;

				pre_goldCoins		= goldCoins;
				
				// The comparison uses the level held from the last response. Going from 4 to 5
				// sets didLevelUp and keeps the levelup_reward dictionary. didLevelUp then stays
				// true across later updates until ShowLevelUp resets it.
				if(level < System.Convert.ToInt32(playerData["level"])) {
					
					didLevelUp		= true;
					
					levelUpData		= (IDictionary)responseData["levelup_reward"];
				}
				
				experience		 	= System.Convert.ToInt32(playerData["experience"]);
				
				next_experience  	= System.Convert.ToInt32(playerData["next_exp"]);
				
				prev_experience		= System.Convert.ToInt32(playerData["prev_exp"]);
				
				level			 	= System.Convert.ToInt32(playerData["level"]);
				
				silverCoins		 	= System.Convert.ToInt32(playerData["silver_coin"]);
				
				goldCoins		 	= System.Convert.ToInt32(playerData["gold_coin"]);
				
				campaignMission    	= System.Convert.ToInt32(playerData["campaign_mission"]);
			}
		}
	}
	
	internal void UpdatePlayerBattleData (string responseData) {

		battleJson		= responseData;
	}

	internal void ShowLevelUp () {
		
		didLevelUp		= false;
		
		Instantiate(levelUpPrefab);
	}
	#endregion
}

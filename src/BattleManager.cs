/*
 * Replays a battle that was already resolved and stored as JSON in PlayerData. Awake decodes the
 * JSON, and Start invokes StartBattle, which reads the player names and skips the leading steps
 * that deploy nothing. Each step then runs as a timed chain: SetPlayerTurn, DeployCards,
 * PlayerAction once per action, then three dead-card sweeps, and Invoke starts the next step.
 * Every stage stores its number in currentUnpausedSequence before it checks isPaused, so UnPaused
 * can restart the stage that stopped. After the last step, the winner picks the win or lose video,
 * and the video's finish event opens the result dialog.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

using Prime31;

using System.IO;



/// <summary>

/// Battle manager.

/// </summary>

public class BattleManager : MonoBehaviour 

{

	#region Variables

	/// <summary>
	/// Awake sets this to the manager that woke most recently, and other scripts reach the battle
	/// through it.
	/// </summary>
	public static BattleManager instance;



	public GameObject matchResultDialogPrefab ;

	public Vector3[] playerOneSlotPositions;

	public Vector3[] playerTwoSlotPositions;



	public Card cardPrefab;



	/// <summary>
	/// Four staging objects per side, indexed 0 to 3; Awake and SetPlayerTurn index four entries,
	/// so each array needs at least four.
	/// </summary>
	public GameObject[] p1Staging;

	public GameObject[] p2Staging;



	/// <summary>
	/// Countdown labels that share their indices with the staging objects of the same side.
	/// </summary>
	public TextMesh[] p1StagingCountDown;

	public TextMesh[] p2StagingCountDown;

	

	/// <summary>
	/// Turn bars: the side whose turn it is gets white and the other side gets black.
	/// </summary>
	public SpriteRenderer playerOneTurnbar;

	public SpriteRenderer playerTwoTurnbar;

	

	public GameObject pausedScreen;

	

	/// <summary>

	/// 1-6

	/// </summary>

	private ArrayList playerOneCardsOnField;

	/// <summary>

	/// 1-6

	/// </summary>

	private ArrayList playerTwoCardsOnField;

	/// <summary>

	/// The player one.

	/// </summary>

	private string playerOne;

	/// <summary>

	/// The player two.

	/// </summary>

	private string playerTwo;



	/// <summary>
	/// StartBattle sets this for any battle type other than "DUEL", and it picks the "(Campaign)"
	/// health key in the attack branch.
	/// </summary>
	bool isCampaignBattle = false;

	/// <summary>

	/// The battle json.

	/// </summary>

	private IDictionary battleJson;

	/// <summary>

	/// The sequence.

	/// </summary>

	private IList sequence;

	/// <summary>

	/// The player action data.

	/// </summary>

	private IList playerActionData;



	/// <summary>

	/// The current action count.

	/// </summary>

	private int currentActionCount;

	/// <summary>

	/// The current sequence count.

	/// </summary>

	internal int currentSequenceCount;

	

	/// <summary>

	/// The winner.

	/// </summary>

	private string winner;



	public Card tmpC;

	public Card tmpD ;

	/// <summary>
	/// True from Paused until UnPaused; each stage returns early while it is set, so the chain
	/// stops at the next stage boundary.
	/// </summary>
	internal bool isPaused =false;

	/// <summary>
	/// Stage last entered: 0 turn, 1 deploy, 2 action, 3 position check, 4 dead-card sweep;
	/// UnPaused switches on this value.
	/// </summary>
	private int currentUnpausedSequence = 0;



	/// <summary>
	/// Each entry is a dictionary with string "name" and "score" keys, and AddToScoreCard keeps one
	/// entry per card name.
	/// </summary>
	internal ArrayList playerOneScoreCard ;

	internal ArrayList playerTwoScoreCard ;



	/// <summary>
	/// Set only after the final step, just before the win or lose video plays.
	/// </summary>
	internal bool playerOneDidWin;

	/// <summary>
	/// Empty on a loss; on a win it holds a reward line built from battleJson's "exp_gained" and
	/// "silver_coin_gained".
	/// </summary>
	internal string battleRewardStr ;

	#endregion

	#region Main Methods

		/// <summary>
		/// Runs before Start, so battleJson is decoded before StartBattle reads it.
		/// </summary>
		private void Awake ()

		{

			currentSequenceCount =0;

			instance = this;

			isPaused = false ;



			// The capacity of 6 is only a starting size, since ArrayList grows as cards are
			// inserted.
			playerOneCardsOnField = new ArrayList (6);

			playerTwoCardsOnField = new ArrayList (6);



			// Index 0 holds a placeholder, so a card's slot number can be used as its list index;
			// every sweep loop starts at 1 to skip it.
			playerOneCardsOnField.Add(string.Empty);

			playerTwoCardsOnField.Add(string.Empty);



			playerOneScoreCard = new ArrayList();

			playerTwoScoreCard=  new ArrayList();

			if (Music.instance != null)

			{

				Music.instance.StopMusic();

			}



			// Both staging arrays must hold at least four objects, or this loop throws.
			for (int i =0 ; i < 4; ++i )

			{

				p1Staging[i].SetActive(false);

				p2Staging[i].SetActive(false);

			}

			pausedScreen.SetActive(false);

			// The explicit cast throws if the decoded root is neither a dictionary nor null.
			battleJson = (IDictionary)Json.jsonDecode(PlayerData.instance.battleJson);

			

			



			// Player one's picture is only requested when a non-empty id is stored.
			if (!PlayerData.instance.facebook_id.Equals(string.Empty))

			{

				GetProfileImg(PlayerData.instance.facebook_id,true);

			}

			

			// The "Duel" int preference controls the opponent's picture, while StartBattle reads
			// "player2" under the separate "BattleType" string.
			if (PlayerPrefs.GetInt("Duel") == 1)

			{

				IDictionary player2 = battleJson ["player2"] as IDictionary;

				string facebookId = player2 ["facebook_id"].ToString();

				if (!facebookId.Equals(string.Empty))

				{

					GetProfileImg(facebookId,false);

				}

			}

	}

	void Start ()

	{

		Prime31.EtceteraAndroid.hideProgressDialog();

		Prime31.EtceteraAndroid.hideProgressDialog();

		// StartBattle runs half a second later on the Invoke timer; UnPaused checks that timer
		// through IsInvoking.
		Invoke("StartBattle",0.5f);

	}



	/// <summary>
	/// Pending invokes still fire while paused, but each stage only records its number and returns.
	/// </summary>
	internal void Paused ()

	{

		isPaused = true ;

		pausedScreen.SetActive(true);

	}

	/// <summary>
	/// Resumes the battle. A stage still waiting for its Invoke goes on by itself; otherwise the
	/// switch restarts the stage that stopped at the pause, as each records its number first.
	/// </summary>
	internal void UnPaused ()

	{

		isPaused = false ;

		pausedScreen.SetActive(false);

		// IsInvoking with no name is true for any pending Invoke on this component, and that stage
		// runs when its timer fires.
		if (IsInvoking())

		{

			return ;

		}

		switch (currentUnpausedSequence)

		{

		case 0:

		SetPlayerTurn();

		break ;

		case 1:

		DeployCards();

		break ;

		case 2:

		PlayerAction();

		break ;

		case 3:

		DeployCheckPosition();

		break ;

		case 4:

			// All three sweeps record 4, so a pause in the second or third sweep resumes from the
			// first; a repeated sweep leaves the lists as they are, because removed cards are
			// already gone.
			CheckForDeadCards ();

		break ;

		}

	

	}

	/// <summary>
	/// playerOne always comes from "player_data"'s "uname", which is later compared with step turns
	/// and the winner.
	/// </summary>
	void StartBattle()

	{
		
		IDictionary battleData = battleJson["battle_data"] as IDictionary;

		IDictionary player_data = battleJson["player_data"] as IDictionary;

		playerOne = player_data["uname"].ToString();

		if (PlayerPrefs.GetString("BattleType").Equals("DUEL"))

		{

			IDictionary player_data_two = battleJson["player2"] as IDictionary;

			playerTwo = player_data_two["uname"].ToString();

		}

		else 

		{

			isCampaignBattle = true;

			// In a campaign, player two's label is localized text, not a user name.
			playerTwo = LocalizationText.GetText("CAMPAIGN_STR");

		}

		BattleInformation.instance.SetPlayerOneName(playerOne);

		BattleInformation.instance.SetPlayerTwoName(playerTwo);

		sequence = battleData["sequence"] as IList;



		// The winner is kept as a string and compared with playerOne only after the last step.
		winner = battleData["winner"].ToString();

		IDictionary  step = sequence[currentSequenceCount]as IDictionary;



		IList deployingCards = step["deploying_cards"]as IList;

		


		// Moves the start index past the steps with no deployments, so the first step shown puts
		// cards on the field; at least one step must deploy cards, or the index runs past the
		// list.
		while (deployingCards.Count ==0 )

		{

			currentSequenceCount ++;

			step = sequence[currentSequenceCount]as IDictionary;

			deployingCards = step["deploying_cards"]as IList;


		}




		// BattleSequence is the only entry into the per-step chain that StartBattle uses.
		BattleSequence();

	}



	/// <summary>
	/// Checks the "MUSIC" preference every frame, so the play or stop call repeats on each frame
	/// while the setting stays the same.
	/// </summary>
	void Update ()

	{

		if (PlayerPrefs.GetInt("MUSIC")== 1)

		{

			if (SoundManager.instance!=null)

			{

				SoundManager.instance.PlayGameMusic();

			}

		}

		else 

		{

			if (SoundManager.instance!=null)

			{

				SoundManager.instance.StopGameMusic();

			}

		}

		

		}



	// The battle music is this scene's only; leaving the scene stops it.
	void OnDestroy ()

	{

		if (SoundManager.instance!=null)

		{

			SoundManager.instance.StopGameMusic();

		}

	}



	/// <summary>
	/// Starts the first step's chain; later steps come from CheckForDeadCards3 through Invoke.
	/// </summary>
	void BattleSequence ()

	{

		SetPlayerTurn();

	}

	#endregion



	/// <summary>
	/// Shows whose turn it is and that side's staged cards, then calls DeployCards in the same
	/// frame.
	/// </summary>
	private void SetPlayerTurn()

	{

		// The stage number is stored before the pause check, so a paused turn resumes here.
		currentUnpausedSequence = 0;



		if (isPaused)

		{

			return ;

		}

		IDictionary step = sequence[currentSequenceCount] as IDictionary ;


		// "staging4" goes to the active player's side only; that side's slots past its list are
		// hidden. The other side's staging objects keep whatever they last showed.
		IList stagingData = step["staging4"] as IList;

		// The step's "turn" holds a user name; any value other than playerOne, including a
		// campaign turn, counts as player two's.
		if (step["turn"].ToString().Equals(playerOne) )

		{

			playerOneTurnbar.color = Color.white ;

			playerTwoTurnbar.color = Color.black ;

			

			// At most four staged entries fit, because each staging array has four objects.
			for (int i = 0; i < stagingData.Count ; ++i)

			{



				IDictionary stagedCard = stagingData[i] as IDictionary ;

				p1Staging[i].SetActive(true);

				// GetCardName builds the sprite path; for example, player_number 3 and team_id 2
				// give "Cards/viking3".
				Sprite s =Resources.Load<Sprite>(GetCardName(System.Convert.ToInt32(stagedCard["player_number"]),System.Convert.ToInt32(stagedCard["team_id"])));

				p1Staging[i].gameObject.GetComponent<SpriteRenderer>().sprite= s  ;

				p1StagingCountDown[i].text = string.Format("{0}",System.Convert.ToInt32(stagedCard["deployment"]));

			}

			// Hides the unused slots after the staged ones; an empty list hides all four.
			for (int i = stagingData.Count; i < 4; ++i)

			{

				p1Staging[i].SetActive(false);

			}

		}

		else 

		{

			playerOneTurnbar.color = Color.black ;

			playerTwoTurnbar.color = Color.white ;

			for (int i = 0; i < stagingData.Count ; ++i)

			{

				IDictionary stagedCard = stagingData[i] as IDictionary ;

				p2Staging[i].SetActive(true);

				Sprite s =Resources.Load<Sprite>(GetCardName(System.Convert.ToInt32(stagedCard["player_number"]),System.Convert.ToInt32(stagedCard["team_id"])));

				p2Staging[i].gameObject.GetComponent<SpriteRenderer>().sprite= s  ;

				p2StagingCountDown[i].text = string.Format("{0}",System.Convert.ToInt32(stagedCard["deployment"]));

			}

			for (int i = stagingData.Count; i < 4; ++i)

			{

				p2Staging[i].SetActive(false);

			}

		}

		DeployCards();



	}



	/// <summary>
	/// Builds every card listed in the step, inserts each into its side's list at its slot, then
	/// schedules PlayerAction 0.3 s later.
	/// </summary>
	private void DeployCards()

	{

		currentUnpausedSequence = 1;



		if (isPaused)

		{

			return ;

		}

		IDictionary step = sequence[currentSequenceCount] as IDictionary ;

		IList deployingCards = step["deploying_cards"]as IList;

		

		// RemoveAt(0) empties the decoded list itself, so running this again on the same step
		// creates no duplicate cards.
		while (deployingCards.Count >0 )

		{

			Card newCard = Instantiate(cardPrefab) as Card;

			IDictionary deployingCard = deployingCards[0] as IDictionary  ;

			newCard.InitializeCard(deployingCard["name"].ToString() ,

			                     System.Convert.ToInt16(deployingCard["hp"]),

			                     System.Convert.ToInt16(deployingCard["def"]),

			                     System.Convert.ToInt16(deployingCard["atk"]),

			                     System.Convert.ToInt16(deployingCard["spd"]),

			                     deployingCard["rarity"].ToString(),

					deployingCard["player"].ToString().Equals("p1"),

			                     System.Convert.ToInt16(deployingCard["slot"]),

			                     System.Convert.ToInt16(deployingCard["player_number"]),

			                     System.Convert.ToInt16(deployingCard["team_id"]),

			                     deployingCard["ability_name"].ToString(),false

					);



			// The card starts at zero scale and iTween grows it to 0.41 over 0.3 s, the same time
			// as the delay before PlayerAction.
			newCard.transform.localScale = new Vector3 (0,0,0);

			iTween.ScaleTo(newCard.gameObject,iTween.Hash("x",0.41f,"y",0.41f,"z",1.0f,"time",0.3f,"easetype",iTween.EaseType.easeOutExpo));



			if (deployingCard["player"].ToString().Equals("p1"))

			{

				// Insert shifts later cards up by one, and a slot outside 0 to Count throws; for
				// example, [placeholder, A] with slot 1 becomes [placeholder, new, A].
				playerOneCardsOnField.Insert(System.Convert.ToInt16(deployingCard["slot"]),newCard);

			}

			else 

			{

				playerTwoCardsOnField.Insert(System.Convert.ToInt16(deployingCard["slot"]),newCard);	

			}

			deployingCards.RemoveAt(0);

		}

		// Resets the index so PlayerAction starts from the step's first action.
		currentActionCount = 0 ;

		DeployCheckPosition();

		Invoke("PlayerAction",0.3f);

	}



	/// <summary>
	/// Plays one action of the current step per call, checking "update" first and then "action". It
	/// calls itself again one second later until the step's actions run out, then starts the sweep.
	/// </summary>
	private void PlayerAction ()

	{

		currentUnpausedSequence = 2;



		if (isPaused)

		{

			return ;

		}

		IDictionary step = sequence[currentSequenceCount] as IDictionary ;

		IList playerActions = step["playerActions"]as IList;

		// A step without actions goes straight to the sweep after 1.5 s.
		if (playerActions.Count >0)

		{

			IDictionary playerAction = playerActions[currentActionCount]as IDictionary ;

			//Update

			IDictionary actingCard = playerAction["card"] as IDictionary ;

			// An update entry carries a new hp value for one card; "rend" also shows the e_dot
			// icon.
			if (playerAction["update"]!=null)

			{

				IDictionary affectedCard = playerAction["affectedCard"] as IDictionary ;

				

				int slot = System.Convert.ToInt16(affectedCard["slot"]);

				// object.Equals on a JSON string value compares its characters with "p1".
				if (affectedCard["player"].Equals("p1"))

				{

					// Update and heal entries with a slot out of range are skipped, while the
					// other branches index the list directly.
					if (slot >=0 && slot < playerOneCardsOnField.Count) 

					{

						((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));

						if (playerAction["update"].ToString().Equals("rend"))

						{

						 	((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).ShowEffectIcon(EffectIcon.e_dot);

						}

					}



				}

				else

				{

					if (slot >=0 && slot < playerTwoCardsOnField.Count) 

					{

						((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));

						if (playerAction["update"].ToString().Equals("rend"))

						{

						 	((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).ShowEffectIcon(EffectIcon.e_dot);

						}

					}



				}

			

			}

				// healing



			else if (playerAction["action"].ToString().Equals("heal"))

			{

				Debug.Log("HEALING");

				SoundManager.instance.PlayHealSound();

				// Heal targets come from the acting card's own side.
				IList affectedCards = playerAction["affectedCards"]as IList;



				if (actingCard["player"].Equals("p1"))

				{

					for (int i =0; i < affectedCards.Count;  ++i)

					{

						IDictionary affectedCard = affectedCards[i] as IDictionary;

					

						int slot = System.Convert.ToInt16(affectedCard["slot"]);



						if (slot >=0 && slot < playerOneCardsOnField.Count) 

						{

							// The amount healed is the new hp minus the current hp; for example,
							// hp 30 over a current 22 passes 8 to Boost.
							int healed = System.Convert.ToInt16(affectedCard["hp"]) - ((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).currentHealth ;

							((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));

							((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).Boost(null,SkillType.Heal,healed);

						}



					}

				}// player one 

				else

				{

					for (int i =0; i < affectedCards.Count;  ++i)

					{

						IDictionary affectedCard = affectedCards[i] as IDictionary;

					

						int slot = System.Convert.ToInt16(affectedCard["slot"]);



						if (slot >=0 && slot < playerTwoCardsOnField.Count) 

						{

							int healed = System.Convert.ToInt16(affectedCard["hp"]) - ((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).currentHealth ;

							((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));

							((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).Boost(null,SkillType.Heal,healed);

						}



					}

				}

			}

			else if (playerAction["action"].ToString().Equals("quickattack"))

			{
				// The roll changes only the sound and the SkillType passed to Attack; hit points
				// still come from the step data.
				int elementRoll = UnityEngine.Random.Range(1,5);
				SkillType skill =SkillType.Fire ;
				switch (elementRoll)
				{
				case 1:
					SoundManager.instance.PlayFireSound();
					skill = SkillType.Fire ;
					break;
				case 2 :
					SoundManager.instance.PlayIceSound();
					skill = SkillType.Ice ;
					break ;
				case 3:
					SoundManager.instance.PlayLightningSound();
					skill = SkillType.Lightning ;
					break;
				case 4: 
					SoundManager.instance.PlayRedSlashSound();
					skill = SkillType.SlashAttack ;
					break ;

				case 5:
					SoundManager.instance.PlaySlashSound();
					skill = SkillType.AirAttack ;
					break;
				default : 
					SoundManager.instance.PlayFireSound();
					skill = SkillType.Fire ;
					break ;
				}

				// Target cards sit on the side opposite the acting card, and each gets its JSON hp
				// before Attack animates the hit.
				IList affectedCards = playerAction["affectedCards"]as IList;

				// A missing list means a hit on the opposing player, not on cards: Attack gets a
				// null target, and the damage goes to the score card.
				if (affectedCards !=null)

				{

					for (int i =0; i < affectedCards.Count;  ++i)

					{

						IDictionary affectedCard = affectedCards[i] as IDictionary;

						if (actingCard["player"].Equals("p1"))

						{

							((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));

							((Card)playerOneCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).Attack
							((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])],
							 skill
							 ,System.Convert.ToInt16(playerAction["amount"]));
						}

						else

						{

							((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));

							((Card)playerTwoCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).Attack
							((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])], 
							 skill
							 ,System.Convert.ToInt16(playerAction["amount"]));

						}



					}

				}

				else 

				{

					SoundManager.instance.PlayDirectDamageSound();

					if (actingCard["player"].Equals("p1"))

					{

						IDictionary player_health = playerAction["playerHealth"] as IDictionary ;

						((Card)playerOneCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).Attack(null,

							    skill

						 ,System.Convert.ToInt16(playerAction["amount"]));



						// Only direct hits on a player add to the score cards.
						AddToScoreCard(true,((Card)playerOneCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).cardName , playerAction["amount"].ToString());

						BattleInformation.instance.SetPlayerOneHP(player_health[playerOne].ToString());

					}

					else 

					{

						IDictionary player_health = playerAction["playerHealth"] as IDictionary ;

						((Card)playerTwoCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).Attack(null,

							     skill

						 ,System.Convert.ToInt16(playerAction["amount"]));

						AddToScoreCard(false,((Card)playerTwoCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).cardName , playerAction["amount"].ToString());

						// In a duel the health key is player two's name; any other battle type
						// uses "(Campaign)".
						if (PlayerPrefs.GetString("BattleType").Equals("DUEL"))

						{

							BattleInformation.instance.SetPlayerTwoHP(player_health[playerTwo].ToString());

						}

						else

						{

							BattleInformation.instance.SetPlayerTwoHP(player_health["(Campaign)"].ToString());

						}

					}

				}



			}

			// atk

			else if (playerAction["action"].ToString().Equals("attack"))

			{
				// Same random element roll as quickattack, and again it does not change hit
				// points.
				int elementRoll = UnityEngine.Random.Range(1,5);
				SkillType skill =SkillType.Fire ;
				switch (elementRoll)
				{
				case 1:
					SoundManager.instance.PlayFireSound();
					skill = SkillType.Fire ;
					break;
				case 2 :
					SoundManager.instance.PlayIceSound();
					skill = SkillType.Ice ;
					break ;
				case 3:
					SoundManager.instance.PlayLightningSound();
					skill = SkillType.Lightning ;
					break;
				case 4: 
					SoundManager.instance.PlayRedSlashSound();
					skill = SkillType.SlashAttack ;
					break ;
				case 5:
					SoundManager.instance.PlaySlashSound();
					skill = SkillType.AirAttack ;
					break;
				default : 
					SoundManager.instance.PlayFireSound();
					skill = SkillType.Fire ;
					break ;
				}

				IList affectedCards = playerAction["affectedCards"]as IList;

				if (affectedCards !=null)

				{

					for (int i =0; i < affectedCards.Count;  ++i)

					{

						IDictionary affectedCard = affectedCards[i] as IDictionary;

						if (actingCard["player"].Equals("p1"))

						{

							((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));

							((Card)playerOneCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).Attack
							((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])],
							 skill
							 ,System.Convert.ToInt16(playerAction["amount"]));

						}

						else

						{

							((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));

							((Card)playerTwoCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).Attack
							((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])], 
							 skill
							 ,System.Convert.ToInt16(playerAction["amount"]));

						}



					}

				}

				else 

				{

					// As in quickattack, a missing target list means a direct hit on the opposing
					// player.
					SoundManager.instance.PlayDirectDamageSound();

					if (actingCard["player"].Equals("p1"))

					{

						IDictionary player_health = playerAction["playerHealth"] as IDictionary ;

						((Card)playerOneCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).Attack(null,

							     skill
						 ,System.Convert.ToInt16(playerAction["amount"]));

						BattleInformation.instance.SetPlayerOneHP(player_health[playerOne].ToString());

						AddToScoreCard(true,((Card)playerOneCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).cardName , playerAction["amount"].ToString());
					}

					else 

					{

						IDictionary player_health = playerAction["playerHealth"] as IDictionary ;

						((Card)playerTwoCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).Attack(null,


							         skill
						 ,System.Convert.ToInt16(playerAction["amount"]));

						// This branch has three health-key forms, where quickattack has two.
						if (PlayerPrefs.GetString("BattleType").Equals("DUEL"))

						{

							BattleInformation.instance.SetPlayerTwoHP(player_health[playerTwo].ToString());

						}

						else if (isCampaignBattle)

						{

							BattleInformation.instance.SetPlayerTwoHP(player_health["(Campaign)"].ToString());

						}

						else 

						{

							BattleInformation.instance.SetPlayerTwoHP(player_health[string.Format("({0})",playerTwo)].ToString());

						}



						AddToScoreCard(false,((Card)playerTwoCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).cardName , playerAction["amount"].ToString());

					}





				}



			}

			else if (playerAction["action"].ToString().Equals("lasteffort"))

			{


				// Last effort only sets hp on the opposing side's cards, with no sound or
				// animation.
				IList affectedCards = playerAction["affectedCards"]as IList;

		

				for (int i =0; i < affectedCards.Count;  ++i)

				{

					IDictionary affectedCard = affectedCards[i] as IDictionary;

				

					if (actingCard["player"].Equals("p1"))

					{

						((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));

					}

					else

					{

						((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));

					}



				}

			}

			else if (playerAction["action"].ToString().Equals("bigstun")|| playerAction["action"].ToString().Equals("stun"))

			{

				// Both stun actions call Stun on every listed card of the opposing side.
				IList affectedCards = playerAction["affectedCards"]as IList;


				SoundManager.instance.PlayStunSound();

				if (actingCard["player"].Equals("p1"))

				{

					for (int i =0; i < affectedCards.Count;  ++i)

					{

						IDictionary affectedCard = affectedCards[i] as IDictionary;

						((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).Stun();
					}

				}

				else

				{

					for (int i =0; i < affectedCards.Count;  ++i)

					{

						IDictionary affectedCard = affectedCards[i] as IDictionary;

						((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).Stun();
					}

				}



			}

			else if (playerAction["action"].ToString().Equals("inhibit"))

			{


				// Inhibit works like stun: every listed card on the opposing side is inhibited.
				IList affectedCards = playerAction["affectedCards"]as IList;


				SoundManager.instance.PlayInhibitSound();

				if (actingCard["player"].Equals("p1"))

				{

					for (int i =0; i < affectedCards.Count;  ++i)

					{
	
						IDictionary affectedCard = affectedCards[i] as IDictionary;
	
						((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).Inhibit();
					}

				}

				else

				{

					for (int i =0; i < affectedCards.Count;  ++i)

					{
	
						IDictionary affectedCard = affectedCards[i] as IDictionary;
	
						((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).Inhibit();
					}

				}
				


			}

			else if (playerAction["action"].ToString().Equals("meditation"))

			{

				// Meditation affects only the acting card, on its own side.
				SoundManager.instance.PlayMeditationSound();

				if (actingCard["player"].Equals("p1"))

				{
					((Card)playerOneCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).Meditation();

				}

				else

				{
					((Card)playerTwoCardsOnField[System.Convert.ToInt16(actingCard["slot"])]).Meditation();
				}

			}

			else if (playerAction["action"].ToString().Equals("counter"))

			{

				Debug.Log("ACtion "+ playerAction["action"]);

				// Counter picks the side from each affected card's own "player" field, sets its hp
				// and shows the counter icon.
				IList affectedCards = playerAction["affectedCards"]as IList;

				for (int i =0; i < affectedCards.Count;  ++i)

				{

					IDictionary affectedCard = affectedCards[i] as IDictionary;

					

					if (affectedCard["player"].Equals("p1"))

					{

						((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));
						((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).ShowEffectIcon(EffectIcon.e_counter);
					}

					else

					{

						((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));
						((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).ShowEffectIcon(EffectIcon.e_counter);
					}



				}



			}

			else if (playerAction["action"].ToString().Equals("respawn"))

			{
				

				
			}

			else {

				// Any other action name only sets hp, and each target's own "player" field picks
				// its side.
				IList affectedCards = playerAction["affectedCards"]as IList;

				for (int i =0; i < affectedCards.Count;  ++i)

				{

					IDictionary affectedCard = affectedCards[i] as IDictionary;

					

					if (affectedCard["player"].Equals("p1"))

					{

						((Card)playerOneCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));
					}

					else

					{

						((Card)playerTwoCardsOnField[System.Convert.ToInt16(affectedCard["slot"])]).SetCardHealth(System.Convert.ToInt16(affectedCard["hp"]));
					}



				}

			}



			// The count is kept in a field, so each invoked call handles the next action.
			currentActionCount ++;

			if (currentActionCount < playerActions.Count)

			{

				// One second passes between actions.
				Invoke("PlayerAction",1.0f);

			}

			else 

			{

				// After the last action, 1.5 s pass before the dead cards are removed.
				Invoke("CheckForDeadCards",1.5f);

			}

		}

		else 

		{

			Invoke("CheckForDeadCards",1.5f);

		}

	}

	

	/// <summary>
	/// Only records stage 3 and checks the pause; it changes nothing on the field.
	/// </summary>
	private void DeployCheckPosition ()

	{

		currentUnpausedSequence = 3;



		if (isPaused)

		{

			return ;

		}

	}

	/// <summary>
	/// Removes dead cards from each side, renumbers the survivors to their list indices, then moves
	/// them. CheckForDeadCards2 and CheckForDeadCards3 repeat the same pass in the same frame
	/// before the next step.
	/// </summary>
	private void CheckForDeadCards ()

	{

		currentUnpausedSequence = 4;



		if (isPaused)

		{

			return ;

		}

		for ( int i =1 ; i < playerOneCardsOnField.Count;  ++i )

		{

			if (((Card)playerOneCardsOnField[i]).isDead)

			{

				playerOneCardsOnField.RemoveAt(i);

				// After a removal i becomes 1, and the loop's ++ makes index 2 the next one
				// checked; the two later sweeps run the pass again on the shorter list.
				i =1 ;

			}

		}

		// Each card's stored slot becomes its index after removals, so slot numbers in later steps
		// index this compacted list.
		for (int i =1 ;  i <playerOneCardsOnField.Count ; ++i )

		{

			((Card)playerOneCardsOnField[i]).UpdateCardSlot(i);

		}



		// Cards move only after every slot is renumbered.
		for (int i =1 ; i < playerOneCardsOnField.Count ; ++i )

		{

			((Card)playerOneCardsOnField[i]).MoveToNewBattleFieldSlot();



		}



		

		for ( int i =1 ; i < playerTwoCardsOnField.Count;  ++i )

		{

			if (((Card)playerTwoCardsOnField[i]).isDead)

			{

				playerTwoCardsOnField.RemoveAt(i);

				i =1 ;

			}

		}

		for (int i =1 ;  i <playerTwoCardsOnField.Count ; ++i )

		{

			((Card)playerTwoCardsOnField[i]).UpdateCardSlot(i);

		}

		for (int i =1 ; i <playerTwoCardsOnField.Count ; ++i )

		{

			((Card)playerTwoCardsOnField[i]).MoveToNewBattleFieldSlot();

		}

		// The next sweep runs at once, with no delay.
		CheckForDeadCards2 ();

	}



	/// <summary>
	/// The same removal, renumbering and movement pass as CheckForDeadCards.
	/// </summary>
	private void CheckForDeadCards2 ()

	{
		
		// Stores 4 as well, so a resume restarts at CheckForDeadCards.
		currentUnpausedSequence = 4;
		
		
		
		if (isPaused)
			
		{
			
			return ;
			
		}
		
		for ( int i =1 ; i < playerOneCardsOnField.Count;  ++i )
			
		{
			
			if (((Card)playerOneCardsOnField[i]).isDead)
				
			{
				
				playerOneCardsOnField.RemoveAt(i);
				
				i =1 ;
				
			}
			
		}
		
		for (int i =1 ;  i <playerOneCardsOnField.Count ; ++i )
			
		{
			
			((Card)playerOneCardsOnField[i]).UpdateCardSlot(i);
			
		}
		
		
		
		for (int i =1 ; i < playerOneCardsOnField.Count ; ++i )
			
		{
			
			((Card)playerOneCardsOnField[i]).MoveToNewBattleFieldSlot();
			
		}
		
		

		
		for ( int i =1 ; i < playerTwoCardsOnField.Count;  ++i )
			
		{
			
			if (((Card)playerTwoCardsOnField[i]).isDead)
				
			{
				
				playerTwoCardsOnField.RemoveAt(i);
				
				i =1 ;
				
			}
			
		}
		
		for (int i =1 ;  i <playerTwoCardsOnField.Count ; ++i )
			
		{
			
			((Card)playerTwoCardsOnField[i]).UpdateCardSlot(i);
			
		}
		
		for (int i =1 ; i <playerTwoCardsOnField.Count ; ++i )
			
		{
			
			((Card)playerTwoCardsOnField[i]).MoveToNewBattleFieldSlot();
			
		}
		
		CheckForDeadCards3 ();
		
		
	}



	/// <summary>
	/// The last sweep, which also moves on to the next step or ends the battle.
	/// </summary>
	private void CheckForDeadCards3 ()

	{
		
		currentUnpausedSequence = 4;
		
		
		
		if (isPaused)
			
		{
			
			return ;
			
		}
		
		for ( int i =1 ; i < playerOneCardsOnField.Count;  ++i )
			
		{
			
			if (((Card)playerOneCardsOnField[i]).isDead)
				
			{
				
				playerOneCardsOnField.RemoveAt(i);
				
				i =1 ;
				
			}
			
		}
		
		for (int i =1 ;  i <playerOneCardsOnField.Count ; ++i )
			
		{
			
			((Card)playerOneCardsOnField[i]).UpdateCardSlot(i);
			
		}
		
		
		
		for (int i =1 ; i < playerOneCardsOnField.Count ; ++i )
			
		{
			
			((Card)playerOneCardsOnField[i]).MoveToNewBattleFieldSlot();
			
		}
		
		

		
		for ( int i =1 ; i < playerTwoCardsOnField.Count;  ++i )
			
		{
			
			if (((Card)playerTwoCardsOnField[i]).isDead)
				
			{
				
				playerTwoCardsOnField.RemoveAt(i);
				
				i =1 ;
				
			}
			
		}
		
		for (int i =1 ;  i <playerTwoCardsOnField.Count ; ++i )
			
		{
			
			((Card)playerTwoCardsOnField[i]).UpdateCardSlot(i);
			
		}
		
		for (int i =1 ; i <playerTwoCardsOnField.Count ; ++i )
			
		{
			
			((Card)playerTwoCardsOnField[i]).MoveToNewBattleFieldSlot();
			
		}
		
	
		
		// Later steps are not checked for deployments; a step with none just runs DeployCards with
		// nothing to place.
		currentSequenceCount++ ;

		if (currentSequenceCount <sequence.Count )  
			
		{
			
			// The next step starts half a second after the sweep.
			Invoke("SetPlayerTurn",0.5f);

		}
		
		else 

		{

			// Any winner other than playerOne's user name counts as a loss.
			if (playerOne.Equals(winner))

			{
				// ShowBattleResult runs when this video raises videoFinishedPlaying.
				Video.instance.PlayerWin();
				playerOneDidWin = true ;
				
				// The Italian reward text is chosen by the name of the systemLanguage enum value.
				if (Application.systemLanguage.ToString().Equals("Italian")) 
				{
					battleRewardStr = string.Format("HAI GUADAGNATO {0} PUNTI ESPERIENZA E {1} DI ARGENTO",battleJson["exp_gained"],battleJson["silver_coin_gained"]);
				}
				else 
				{
					battleRewardStr = string.Format("EARNED : {0} EXP & {1} SILVER COIN",battleJson["exp_gained"],battleJson["silver_coin_gained"]);
				}
				

			}

			else 

			{

				Video.instance.PlayerLose();
				playerOneDidWin = false ;
				battleRewardStr = string.Empty;

			}



		}

	}



	void OnGUI ()

	{

	}
	#region Helper Methods

	/// <summary>

	/// Gets the name of the card.

	/// </summary>

	/// <returns>The card name.</returns>

	/// <param name="_cardID">Card I.</param>

	/// <param name="_teamID">Team I.</param> 

	private string GetCardName (int _cardID , int _teamID)

	{

		

		string team= string.Empty;

		// Team ids 1 to 11 give a name prefix; any other id leaves the prefix empty.
		switch (_teamID)

		{

			case 1:	

				team= "monk";

			break ;

		case 2:

			team = "viking";

			break;

		case 3:

			team = "punk";

			break;

		case 4:

			team = "vampire";

			break;

		case 5:

			team = "pirate";

			break;

		case 6:

			team = "maori";

			break;

		case 7:

			team = "assassin";

			break;

		case 8:

			team = "bronxbeat";

			break;

		case 9:

			team = "cowboy";

			break;

		case 10:

			team = "widow";

			break;

		case 11:

			team = "troll";

			break;

		}

		// Team 12 returns a fixed name with no "Cards/" folder and no card number; an unknown team
		// such as 0 with card 4 gives "Cards/4".
		if (_teamID == 12)

		{

			return "goleador";

		}

		else 

		{

			return string.Format("Cards/{0}{1}",team,_cardID);

		}

		

	}



	/// <summary>
	/// Requests the user's picture from the Graph API, and p1Profile picks the callback that sets
	/// the matching portrait.
	/// </summary>
	private void GetProfileImg(string _userId,bool p1Profile)

	{

		//		/{facebook-id}/picture?type={small, album, large, square}

		if (p1Profile)

		{

			FB.API ("/"+_userId+ "/picture",Facebook.HttpMethod.GET,fbPicForPlayerOne);

		}

		else 

		{

			FB.API ("/"+_userId+ "/picture",Facebook.HttpMethod.GET,fbPicForPlayerTwo);

		}

		

		

	}



	/// <summary>
	/// Runs when player one's picture request completes and puts the picture on player one's
	/// portrait.
	/// </summary>
	private void fbPicForPlayerOne (FBResult result)

	{

		

		// Scaled to the 200 by 200 region that Sprite.Create takes, so the whole picture shows.
		TextureScale.Bilinear ( result.Texture ,200,200 );

		// The sprite pivots on its centre, and the portrait is then scaled to 0.8.
		BattleInformation.instance.playerOnePicture.sprite = Sprite.Create( result.Texture ,new Rect (0,0,200,200),new Vector2 (0.5f,0.5f));

		BattleInformation.instance.playerOnePicture.transform.localScale = new Vector3 (0.8f,0.8f,1);

	}

	/// <summary>
	/// Same steps as player one's callback, applied to player two's portrait.
	/// </summary>
	private void fbPicForPlayerTwo (FBResult result)

	{

		TextureScale.Bilinear ( result.Texture ,200,200 );
		BattleInformation.instance.playerTwoPicture.sprite = Sprite.Create( result.Texture ,new Rect (0,0,200,200),new Vector2 (0.5f,0.5f));

		BattleInformation.instance.playerTwoPicture.transform.localScale = new Vector3 (0.8f,0.8f,1);

		

	}

	#endregion



	#region Video

	void OnEnable()

	{

		// Subscribes while enabled; OnDisable removes the handler, so a disabled manager is not
		// called.
		Video.videoFinishedPlaying += ShowBattleResult;

	}

	void OnDisable()

	{

		Video.videoFinishedPlaying -= ShowBattleResult;

	}



	/// <summary>
	/// Each time the event fires, a new result dialog is created.
	/// </summary>
	private void ShowBattleResult()

	{

		Instantiate(matchResultDialogPrefab);

	}



	#endregion



	/// <summary>
	/// Adds damage to one side's score card, with one entry per card name. A matching entry is
	/// replaced by a new dictionary holding the sum; for example, "40" plus "25" gives "65". amt is
	/// parsed only when the name already exists, and an amount that does not parse makes Convert
	/// throw.
	/// </summary>
	private void AddToScoreCard(bool isP1, string name , string amt)

	{

		bool exist = false ;

		if (isP1)

		{

			for (int i =0; i < playerOneScoreCard.Count ; ++i)

			{

				IDictionary entry = playerOneScoreCard[i]as IDictionary ;

				if (entry["name"].Equals(name))

				{

					exist = true ;

					int score = System.Convert.ToInt32(entry["score"]) + System.Convert.ToInt32(amt);



					IDictionary newEntry = new Dictionary<string , string>() ;

					newEntry.Add("name",name);

					newEntry.Add("score",score.ToString());

					playerOneScoreCard[i] = newEntry ;

				}

			}

			// A first hit stores amt as the string it was given.
			if (!exist)

			{

				IDictionary newEntry = new Dictionary<string , string>() ;

				newEntry.Add("name",name);

				newEntry.Add("score",amt);

				playerOneScoreCard.Add(newEntry);

			}

		}

		else 

		{

			for (int i =0; i < playerTwoScoreCard.Count ; ++i)

			{

				IDictionary entry = playerTwoScoreCard[i]as IDictionary ;

				if (entry["name"].Equals(name))

				{

					exist = true ;

					int score = System.Convert.ToInt32(entry["score"]) + System.Convert.ToInt32(amt);

					IDictionary newEntry = new Dictionary<string , string>() ;



					newEntry.Add("name",name);

					newEntry.Add("score",score.ToString());

					playerTwoScoreCard[i] = newEntry ;

				}

			}

			// Player two's score card follows the same rule as player one's.
			if (!exist)

			{

				IDictionary newEntry = new Dictionary<string , string>() ;

				newEntry.Add("name",name);

				newEntry.Add("score",amt);

				playerTwoScoreCard.Add(newEntry);

			}

		}

	}

}

/*
 * Builds the campaign and battle scenes and the card prefab they share, and registers both scene
 * builders under their names in Engine.Scenes. Each builder makes objects with the Make, Text,
 * Button and Prefab helpers from Scenes.cs and hands them to the fields of the managers that run
 * the scene. Battle gets its card through CardPrefab, which calls CardViewPrefab, so each card
 * prefab carries its own large view; the card screens in CardScenes.cs call CardPrefab too. Both
 * scene builders end with Common, after their own objects exist.
 */
using System.Linq;
using UnityEngine;

// The campaign map, the battle and the card with its large view.
public static partial class Scenes
{
	/// <summary>
	/// Called from Register in Scenes.cs; the keys are the scene names used to load them, e.g.
	/// ServerHelper fades to "Battle", so renaming a key breaks those loads.
	/// </summary>
	static void RegisterBattle()
	{
		Engine.Scenes["Campaign"] = Campaign;
		Engine.Scenes["Battle"] = Battle;
	}

	static void Campaign()
	{
		// One holder object is made here, and CampaignManager and CampaignScroller both get that
		// same object.
		GameObject holder = Make("CampaignHolder");
		CampaignManager campaign = Make("CampaignManager").AddComponent<CampaignManager>();
		campaign.campaigneHolder = holder;
		// The level text and the three icons are children at the button's origin; buttonOn is the
		// one click effect that Click shares with every button.
		campaign.missionPrefab = Prefab("Mission", root =>
		{
			MissionButton mission = root.AddComponent<MissionButton>();
			root.AddComponent<Collider>();
			mission.buttonOn = Click();
			mission.missionLevel = Text("MissionLevel", 0, 0, root.transform);
			mission.missionIconLocked = Make<SpriteRenderer>("Locked", 0, 0, root.transform);
			mission.missionIconLockFlag = Make<SpriteRenderer>("LockFlag", 0, 0, root.transform);
			mission.missionIconUnlocked = Make<SpriteRenderer>("Unlocked", 0, 0, root.transform);
		});
		CampaignScroller scroller = Make<CampaignScroller>("CampaignScroller", 0, 0);
		scroller.campaigneHolder = holder;
		scroller.gameObject.AddComponent<Collider>();
		Button(ButtonType.LOBBY_BUTTON, -5, 4);
		// The title only carries the CAMPAIGN_STR key on a LocalizeTextMesh; no text is set here.
		Text("CampaignTitle", 0, 4.5f).gameObject.AddComponent<LocalizeTextMesh>().localize_string = "CAMPAIGN_STR";
		Common();
	}

	static void Battle()
	{
		BattleManager battle = Make<BattleManager>("BattleManager");
		// Seven slots a side, 1.8 apart from x -7: i 0 gives -7 and i 6 gives -7 + 10.8 = 3.8.
		// Player one's row is at y -2, and player two's row is mirrored at y 2.
		battle.playerOneSlotPositions = Enumerable.Range(0, 7).Select(i => new Vector3(-7 + 1.8f * i, -2, 0)).ToArray();
		battle.playerTwoSlotPositions = Enumerable.Range(0, 7).Select(i => new Vector3(-7 + 1.8f * i, 2, 0)).ToArray();
		// A new card prefab is built for this scene, and the battle keeps only its Card component.
		battle.cardPrefab = CardPrefab().GetComponent<Card>();
		battle.p1Staging = new GameObject[4];
		battle.p2Staging = new GameObject[4];
		battle.p1StagingCountDown = new TextMesh[4];
		battle.p2StagingCountDown = new TextMesh[4];
		// Four staging spots per player down the right edge at x 7. Player one's run from y -1
		// down to -4 and player two's from 1 up to 4. Each has its countdown text as a child at
		// its centre, and index i in the staging and countdown arrays names the same spot.
		for (int i = 0; i < 4; i++)
		{
			battle.p1Staging[i] = Make<SpriteRenderer>("P1Staging" + (i + 1), 7, -1 - i).gameObject;
			battle.p1StagingCountDown[i] = Text("P1CountDown" + (i + 1), 0, 0, battle.p1Staging[i].transform);
			battle.p2Staging[i] = Make<SpriteRenderer>("P2Staging" + (i + 1), 7, 1 + i).gameObject;
			battle.p2StagingCountDown[i] = Text("P2CountDown" + (i + 1), 0, 0, battle.p2Staging[i].transform);
		}
		battle.playerOneTurnbar = Make<SpriteRenderer>("P1TurnBar", 0, -3.5f);
		battle.playerTwoTurnbar = Make<SpriteRenderer>("P2TurnBar", 0, 3.5f);
		battle.pausedScreen = Make<PausedButton>("PausedScreen").gameObject;
		battle.pausedScreen.AddComponent<Collider>();
		battle.matchResultDialogPrefab = Prefab("ResultDialog", root =>
		{
			ScoreBoard board = root.AddComponent<ScoreBoard>();
			// Five scorer rows, i 1 to 5, at y = 2 - 0.5i, so from 1.5 down to -0.5. Names and
			// scores sit side by side at x -4 and -2 for player one and at 2 and 4 for player two;
			// equal indexes in the four arrays form one row.
			board.p1ScorerNames = Enumerable.Range(1, 5).Select(i => Text("P1Scorer" + i, -4, 2 - 0.5f * i, root.transform)).ToArray();
			board.p1ScorerScores = Enumerable.Range(1, 5).Select(i => Text("P1ScorerScore" + i, -2, 2 - 0.5f * i, root.transform)).ToArray();
			board.p2ScorerNames = Enumerable.Range(1, 5).Select(i => Text("P2Scorer" + i, 2, 2 - 0.5f * i, root.transform)).ToArray();
			board.p2ScorerScores = Enumerable.Range(1, 5).Select(i => Text("P2ScorerScore" + i, 4, 2 - 0.5f * i, root.transform)).ToArray();
			// The winner and score headers sit above the rows at y 3 and 2.5, player one on the
			// left and player two on the right.
			board.p1Winner = Text("P1Winner", -3, 3, root.transform);
			board.p1WinnerName = Text("P1WinnerName", -3, 2.5f, root.transform);
			board.p2Winner = Text("P2Winner", 3, 3, root.transform);
			board.p2WinnerName = Text("P2WinnerName", 3, 2.5f, root.transform);
			board.p1Score = Text("P1Score", -1, 3, root.transform);
			board.p2Score = Text("P2Score", 1, 3, root.transform);
			board.earnedText = Text("Earned", 0, -1.5f, root.transform);
			// Made with Button, not DialogButton, so it gets buttonOn and not buttonEffect, and it
			// is a child of the dialog root.
			Button(ButtonType.SHARE_BUTTON, 0, -3, root.transform);
		});
		BattleInformation info = Make<BattleInformation>("BattleInformation");
		// Player one's name, HP and picture line up along y -4 and player two's along y 4, beside
		// the bottom and top card rows.
		info.playerOneNameText = Text("P1Name", -5, -4);
		info.playerOneHPText = Text("P1HP", -3, -4);
		info.playerOneHPLeftText = Text("P1HPLeft", -1, -4);
		info.playerTwoNameText = Text("P2Name", -5, 4);
		info.playerTwoHPText = Text("P2HP", -3, 4);
		info.playerTwoHPLeftText = Text("P2HPLeft", -1, 4);
		info.playerOnePicture = Make<SpriteRenderer>("P1Picture", -7, -4);
		info.playerTwoPicture = Make<SpriteRenderer>("P2Picture", -7, 4);
		Make<Video>("Video");
		Make<FadeScene>("FadeScene");
		// CamScale gets seven layer cameras plus a dialog camera and an effect camera, each a
		// separate object at the origin.
		CamScale scale = Make<CamScale>("BattleCameraScale");
		scale.camLayer1 = Make<Camera>("CamLayer1");
		scale.camLayer2 = Make<Camera>("CamLayer2");
		scale.camLayer3 = Make<Camera>("CamLayer3");
		scale.camLayer4 = Make<Camera>("CamLayer4");
		scale.camLayer5 = Make<Camera>("CamLayer5");
		scale.camLayer6 = Make<Camera>("CamLayer6");
		scale.camLayer7 = Make<Camera>("CamLayer7");
		scale.dialogCam = Make<Camera>("BattleDialogCamera");
		scale.effectCam = Make<Camera>("BattleEffectCamera");
		// The same level, experience and coin texts that the lobby and store show.
		UserInfo();
		// The pause button goes in the top right corner at (7, 4); the PausedScreen made above has
		// its own collider.
		Button(ButtonType.PAUSED_BUTTON, 7, 4);
		Common();
	}

	// The card as the battle and the card screens use it, with its large view.
	static GameObject CardPrefab()
	{
		// Each call builds a new card prefab, so the battle and every card screen own separate
		// ones.
		return Prefab("Card", root =>
		{
			root.AddComponent<SpriteRenderer>();
			root.AddComponent<Collider>();
			Card card = root.AddComponent<Card>();
			card.effect_icon = Make<SpriteRenderer>("EffectIcon", 0, 1, root.transform);
			card.spriteFrame = Make<SpriteRenderer>("Frame", 0, 0, root.transform);
			card.spriteHp = Make<SpriteRenderer>("HpBar", 0, -1, root.transform);
			// Each stat is a TextGroup, so the card holds the container, e.g. NameTexts, and the
			// visible TextMesh is its child Name.
			card.nameTextObject = TextGroup("Name", root.transform);
			card.abilityTextObject = TextGroup("Ability", root.transform);
			card.rareTextObject = TextGroup("Rarity", root.transform);
			card.speedTextObject = TextGroup("Speed", root.transform);
			card.attackTextObject = TextGroup("Attack", root.transform);
			card.defenseTextObject = TextGroup("Defense", root.transform);
			card.glow = Make("Glow", 0, 0, root.transform);
			// The attack, damage and status effects are empty prefabs that differ only by name,
			// one field each.
			card.atkFirePrefab = Effect("FireAttack");
			card.atkIcePrefab = Effect("IceAttack");
			card.atkLightningPrefab = Effect("LightningAttack");
			card.atkAirPrefab = Effect("AirAttack");
			card.meditationPrefab = Effect("Meditation");
			card.fireDamagePrefab = Effect("FireDamage");
			card.iceDamagePrefab = Effect("IceDamage");
			card.lightningDamagePrefab = Effect("LightningDamage");
			card.slashDamagePrefab = Effect("SlashDamage");
			card.healPrefab = Effect("Heal");
			card.stunPrefab = Effect("Stun");
			card.inhibitPrefab = Effect("Inhibit");
			card.destroyedPrefab = Effect("Destroyed");
			// AmountText and a TextMesh go on one object, and amtText points at that TextMesh. The
			// card keeps the TextMesh taken from the returned prefab, not the GameObject.
			card.amountTextPrefab = Prefab("AmountText", text => text.AddComponent<AmountText>().amtText = text.AddComponent<TextMesh>()).GetComponent<TextMesh>();
			// Each card prefab gets its own large view prefab, built on every CardPrefab call.
			card.viewCardPrefab = CardViewPrefab();
		});
	}

	static GameObject CardViewPrefab()
	{
		return Prefab("CardView", root =>
		{
			root.tag = "LargeCardView";
			root.AddComponent<Collider>();
			CardView view = root.AddComponent<CardView>();
			view.nameTextObject = TextGroup("ViewName", root.transform);
			view.abilityTextObject = TextGroup("ViewAbility", root.transform);
			view.rareTextObject = TextGroup("ViewRarity", root.transform);
			view.speedTextObject = TextGroup("ViewSpeed", root.transform);
			view.attackTextObject = TextGroup("ViewAttack", root.transform);
			view.defenseTextObject = TextGroup("ViewDefense", root.transform);
			// The five detail texts stack at x 3 from y 1 down to -1, 0.5 apart, opposite the card
			// image at x -3.
			view.detailAbilityTextObject = Text("AbilityDetail", 3, 1, root.transform);
			view.detailSpeedTextObject = Text("SpeedDetail", 3, 0.5f, root.transform);
			view.detailAttackTextObject = Text("AttackDetail", 3, 0, root.transform);
			view.detailDefenseTextObject = Text("DefenseDetail", 3, -0.5f, root.transform);
			view.detailTeamTextObject = Text("TeamDetail", 3, -1, root.transform);
			view.cardTeamTextObject = Text("CardTeam", -3, -2, root.transform);
			view.viewCardImage = Make<SpriteRenderer>("CardImage", -3, 0, root.transform);
			UseCardButton use = Make<UseCardButton>("UseButton", 0, -3, root.transform);
			use.gameObject.AddComponent<Collider>();
			// Besides being a child of the view, the use button gets the view root in its parent
			// field.
			use.parent = root;
			view.useButton = use.gameObject;
		});
	}

	// A text object whose child text meshes all show the same value, as the card scripts fill them.
	static GameObject TextGroup(string name, Transform parent)
	{
		// The container takes a Texts suffix and the single TextMesh inside keeps the plain name:
		// TextGroup("Speed") gives SpeedTexts holding Speed, and callers get the container.
		GameObject group = Make(name + "Texts", 0, 0, parent);
		Text(name, 0, 0, group.transform);
		return group;
	}

	/// <summary>
	/// An effect is a named prefab with nothing added to it.
	/// </summary>
	static GameObject Effect(string name) { return Prefab(name, root => { }); }
}

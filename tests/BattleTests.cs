using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Campaign, duel, the replay and its result; then the rules the replay rests on.
public class BattleTests
{
	/// <summary>
	/// Looked up by name on every read, so it refers to the holder in whatever scene is loaded at
	/// that moment, not an object from an earlier load.
	/// </summary>
	static Transform Holder { get { return Engine.Find("CampaignHolder").transform; } }

	[Fact]
	public void TheCampaignUnlocksMissionsUpToThePlayersAndStartsOne()
	{
		using (Phone phone = Phone.InLobby())
		{
			phone.Do("tap CAMPAIGN_BUTTON", "wait 3");
			// Counts the MissionButton objects whose isLocked is false; the known player's server
			// data must leave exactly four unlocked.
			Assert.Equal(4, Object.FindObjectsOfType(typeof(MissionButton)).Cast<MissionButton>().Count(m => !m.isLocked));
			// Mission 5 lies past the four unlocked ones, so tapping it must print no alert line
			// at all.
			phone.Do("tap CampaignScroller over Mission 5");
			Assert.DoesNotContain(Engine.Printed, line => line.StartsWith("alert"));
			// A drag of 20 overshoots past 14.5 and then settles back at 14.3 within a second; the
			// opposite drag settles at -0.48. Together these are the scroller's two ends, compared
			// to three decimal places.
			phone.Do("drag CampaignScroller 20");
			Assert.True(Holder.localPosition.y > 14.5f);
			phone.Do("wait 1");
			Assert.Equal(14.3f, Holder.localPosition.y, 3);
			phone.Do("drag CampaignScroller -20", "wait 1");
			Assert.Equal(-0.48f, Holder.localPosition.y, 3);
			// The half-unit drag comes just before the tap, so a tap right after a small scroll
			// must still select the mission.
			phone.Do("drag CampaignScroller 0.5", "tap CampaignScroller over Mission 3");
			// Printed alerts read as title, message and the bracketed buttons, separated by " | ".
			Assert.True(phone.Printed("alert: Start the match? | Play this mission with your current offense? | [Set up offense] [Play mission]"));
			phone.Do("answer Play mission", "wait 3");
			Assert.Equal("Battle", Engine.Scene);
			Assert.Equal(3, PlayerPrefs.GetInt("CampaignID"));
			Assert.Equal("CAMPAIGN", PlayerPrefs.GetString("BattleType"));
		}
	}

	[Fact]
	public void AMissionWithoutAnOffenseOpensTheOffenseSetup()
	{
		using (Phone phone = Phone.InLobby(udid: "friend-phone"))
		{
			// "friend-phone" is not the known player, and for it a mission tap goes straight to
			// OffenseSetup instead of asking for confirmation.
			phone.Do("tap CAMPAIGN_BUTTON", "wait 3", "tap CampaignScroller over Mission 9", "wait 3");
			Assert.Equal("OffenseSetup", Engine.Scene);
		}
	}

	[Fact]
	public void ADuelAsksThenPlays()
	{
		using (Phone phone = Phone.InLobby())
		{
			phone.Do("tap DUEL_BUTTON");
			Assert.True(phone.Printed("alert: Start the match? | Play a duel with your current offense? | [Set up offense] [Play]"));
			phone.Do("answer Set up offense", "wait 3");
			Assert.Equal("OffenseSetup", Engine.Scene);
			// The test returns to the Lobby by loading the level directly; the short wait lets it
			// start before DUEL_BUTTON is tapped.
			Application.LoadLevel("Lobby");
			phone.Do("wait 0.1", "tap DUEL_BUTTON", "answer Play", "wait 3");
			Assert.Equal("Battle", Engine.Scene);
			Assert.Equal("DUEL", PlayerPrefs.GetString("BattleType"));
		}
	}

	[Fact]
	public void ADuelWithoutADefenseAsksForOne()
	{
		// Phone.Player sets the known player's "defense" field to null in the copied server data
		// before the server starts.
		using (Phone phone = Phone.InLobby(data: Phone.Player("known-phone", "defense", null)))
		{
			phone.Do("tap DUEL_BUTTON", "tap SET_DEFENSE_BUTTON", "wait 3");
			Assert.Equal("DefenseSetup", Engine.Scene);
		}
	}

	[Fact]
	public void TheReplayShowsTheServersBattleToItsResult()
	{
		// Giving the known player facebook_id "1001" lets the replay load both players' pictures,
		// checked below.
		using (Phone phone = Phone.InLobby(data: Phone.Player("known-phone", "facebook_id", "1001")))
		{
			// The extra second after the scene load lets the battle fill in names and counters
			// before they are read.
			phone.Do("tap DUEL_BUTTON", "answer Play", "wait 3", "wait 1");
			Assert.Equal("VETERAN", phone.Text("P1Name"));
			Assert.Equal("LIA", phone.Text("P2Name"));
			// The label reads 250 while PlayerData already holds 370, which is 250 plus the 120
			// experience points shown as earned in the next test.
			Assert.Equal("250 (25%)", phone.Text("Experience"));
			Assert.Equal(370, PlayerData.instance.experience);
			Assert.Equal("2", phone.Text("P1CountDown1"));
			// Only the red channel is compared, which is enough to tell the turn bar is white.
			Assert.Equal(Color.white.r, Engine.Find("P1TurnBar").GetComponent<SpriteRenderer>().color.r);
			Assert.NotNull(Engine.Find("P1Picture").GetComponent<SpriteRenderer>().sprite);
			Assert.NotNull(Engine.Find("P2Picture").GetComponent<SpriteRenderer>().sprite);
			// While paused for ten seconds the replay must not advance, so the opponent's health
			// text stays empty.
			phone.Do("tap PAUSED_BUTTON", "wait 10");
			Assert.Equal("", phone.Text("P2HP"));
			phone.Do("tap PausedScreen", "wait 40");
			// "LEFT" counts down from 20: a health of 20 leaves 0, and in the direct-hit test a
			// health of 7 leaves 13.
			Assert.Equal("20", phone.Text("P1HP"));
			Assert.Equal("0 LEFT", phone.Text("P1HPLeft"));
			Assert.Equal("7", phone.Text("P2HP"));
			// A zero x scale is how a cleared card shows, as in the dead-card test below.
			Assert.Equal(0f, Card("Raffa Duca").transform.localScale.x);
			// (-5.2, 2, 0) is the first slot's position, the same spot a card moves up to in the
			// dead-card test. Positions are compared as strings, so the check holds at the
			// precision ToString prints.
			Assert.Equal(new Vector3(-5.2f, 2, 0).ToString(), Card("Ivo Tempesta").transform.position.ToString());
			Assert.True(phone.Printed("movie: you_win_goleador.mp4"));
			Assert.NotNull(Engine.Find("ResultDialog"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void TheResultShowsTheScoreboardAndSharingLeadsToTheLevelUp()
	{
		// The player starts at 390 experience in Italian, so the points earned in this battle lead
		// to the level-4 screen once the lobby is entered.
		using (Phone phone = Phone.InLobby("it", data: Phone.Player("known-phone", "experience", 390)))
		{
			// "Gioca" is the Italian label of the Play button in the duel confirmation.
			phone.Do("tap DUEL_BUTTON", "answer Gioca", "wait 3", "wait 40");
			Assert.Equal("HAI VINTO", phone.Text("P1Winner"));
			Assert.Equal("VETERAN", phone.Text("P1WinnerName"));
			Assert.Equal("Edo Marini", phone.Text("P1Scorer1"));
			Assert.Equal("15", phone.Text("P1ScorerScore2"));
			Assert.Equal("20", phone.Text("P1Score"));
			Assert.Equal("HAI GUADAGNATO 120 PUNTI ESPERIENZA E 40 DI ARGENTO", phone.Text("Earned"));
			// After a win, Share opens the ShareDialog; only leaving it through ENTER_LOBBY_BUTTON
			// leads to the level-up texts.
			phone.Do("tap SHARE_BUTTON");
			Assert.NotNull(Engine.Find("ShareDialog"));
			phone.Do("tap ENTER_LOBBY_BUTTON", "wait 3");
			Assert.Equal("4", phone.Text("Level"));
			Assert.Equal("LEVEL 4", phone.Text("LevelText"));
			Assert.Equal("HAI GUADAGNATO 10 GOLD", phone.Text("RewardText"));
		}
	}

	[Fact]
	public void ALostBattleSharesNothingAndGoesToTheLobby()
	{
		// Rewrites battle.json in the copied server data so that P2 wins. The replacement matches
		// the exact text "winner": "{P1}", spacing included; if the file's formatting differs,
		// nothing changes and the battle stays a win.
		using (Phone phone = Phone.InLobby(data: dir => File.WriteAllText(Path.Combine(dir, "battle.json"),
			File.ReadAllText(Path.Combine(dir, "battle.json")).Replace("\"winner\": \"{P1}\"", "\"winner\": \"{P2}\""))))
		{
			phone.Do("tap DUEL_BUTTON", "answer Play", "wait 3", "wait 40");
			Assert.True(phone.Printed("movie: you_lose_goleador.mp4"));
			Assert.Equal("YOU LOST", phone.Text("P1Winner"));
			// On a loss no earnings are shown, and Share leads straight back to the Lobby instead
			// of opening a dialog.
			Assert.Equal("", phone.Text("Earned"));
			phone.Do("tap SHARE_BUTTON", "wait 3");
			Assert.Equal("Lobby", Engine.Scene);
		}
	}

	internal static Card Card(string name)
	{
		// Single throws unless exactly one Card in the scene has the name, so every name a test
		// looks up must be unique in its scene. CardTests uses it too.
		return Object.FindObjectsOfType(typeof(Card)).Cast<Card>().Single(c => c.cardName == name);
	}

	// The rules, on small battles given to the battle scene as ServerHelper gives the server's.
	static string Deploy(string player, int slot, string name, int hp = 40)
	{
		// Every stat except hp is fixed at 1. The default hp of 40 is the denominator in the
		// health-bar checks below. Names must not contain an apostrophe, because Replay turns
		// every single quote into a double quote.
		return "{'name':'" + name + "','hp':" + hp + ",'def':1,'atk':1,'spd':1,'rarity':'C','player':'" + player + "','slot':" + slot +
			",'player_number':1,'team_id':1,'ability_name':'x'}";
	}

	static void Replay(Phone phone, bool duel, params string[] turns)
	{
		// Both preferences are set before the Battle scene loads, so it starts as a duel or as a
		// campaign battle.
		PlayerPrefs.SetInt("Duel", duel ? 1 : 0);
		PlayerPrefs.SetString("BattleType", duel ? "DUEL" : "CAMPAIGN");
		// The winner is always 'ME', and the names ME and YOU are also the keys Act uses in
		// playerHealth.
		string json = "{'player_data':{'uname':'ME'},'player2':{'uname':'YOU','facebook_id':''},'exp_gained':1,'silver_coin_gained':1," +
			"'battle_data':{'winner':'ME','sequence':[" + string.Join(",", turns) + "]}}";
		// Replaces every single quote with a double quote, which turns the hand-written text into
		// valid JSON.
		PlayerData.instance.UpdatePlayerBattleData(json.Replace('\'', '"'));
		Application.LoadLevel("Battle");
		// The short wait lets the Battle scene start before the test continues; later steps count
		// time from here.
		phone.Do("wait 0.6");
	}

	static string Turn(string turn, string deploys, params string[] actions)
	{
		// staging4 is always empty, and deploys may be "" for a turn that brings no new cards.
		return "{'turn':'" + turn + "','staging4':[],'deploying_cards':[" + deploys + "],'playerActions':[" + string.Join(",", actions) + "]}";
	}

	static string Act(string player, int slot, string action, string rest)
	{
		// rest is spliced in as raw JSON members after the action, for example
		// "'amount':10,'affectedCards':[...]", so it must not begin with a comma.
		return "{'card':{'player':'" + player + "','slot':" + slot + "},'action':'" + action + "'," + rest + "}";
	}

	/// <summary>
	/// Despite the name, this deploys three cards: A in p1's slot 1, and X and Y in p2's slots 1
	/// and 2.
	/// </summary>
	static readonly string Two = Deploy("p1", 1, "A") + "," + Deploy("p2", 1, "X") + "," + Deploy("p2", 2, "Y");

	[Fact]
	public void ActionsThatChangeHpShowOnTheCards()
	{
		using (Phone phone = Phone.InLobby())
		{
			Replay(phone, false, Turn("ME", Two,
				Act("p1", 1, "attack", "'amount':10,'affectedCards':[{'player':'p2','slot':1,'hp':30}]"),
				Act("p2", 2, "heal", "'affectedCards':[{'player':'p2','slot':1,'hp':35}]"),
				"{'update':'rend','affectedCard':{'player':'p1','slot':1,'hp':20}}",
				Act("p2", 1, "counter", "'affectedCards':[{'player':'p2','slot':2,'hp':10}]"),
				Act("p1", 1, "lasteffort", "'affectedCards':[{'player':'p2','slot':2,'hp':8}]"),
				Act("p1", 1, "shield", "'affectedCards':[{'player':'p1','slot':1,'hp':24}]")));
			// Gathers every TextMesh text shown over eight seconds of frames. The attack's amount
			// shows as -10, and the heal from 30 to 35 shows as +5.
			var seen = phone.Seen(8);
			Assert.Contains("-10", seen);
			Assert.Contains("+5", seen);
			// The health bar's y scale is hp/40. X ends at 35/40 = 0.875; Y drops to 10 and then
			// 8, giving 0.2; A goes to 20 after the rend update and back to 24 after the shield.
			Assert.Equal(35f / 40, Card("X").spriteHp.transform.localScale.y);
			Assert.Equal(8f / 40, Card("Y").spriteHp.transform.localScale.y);
			Assert.Equal(24f / 40, Card("A").spriteHp.transform.localScale.y);
		}
	}

	[Fact]
	public void DirectHitsChangePlayerHealthAndAddUpOnTheScoreCard()
	{
		using (Phone phone = Phone.InLobby())
		{
			// playerHealth carries running totals: ME goes 4 then 7 and YOU goes to 2. The
			// P1HPLeft text then reads 20 - 7 = 13.
			Replay(phone, true, Turn("ME", Two,
				Act("p1", 1, "attack", "'amount':4,'playerHealth':{'ME':4,'YOU':0}"),
				Act("p1", 1, "quickattack", "'amount':3,'playerHealth':{'ME':7,'YOU':0}"),
				Act("p2", 2, "attack", "'amount':2,'playerHealth':{'ME':7,'YOU':2}")));
			phone.Do("wait 5");
			Assert.Equal("7", phone.Text("P1HP"));
			Assert.Equal("13 LEFT", phone.Text("P1HPLeft"));
			Assert.Equal("2", phone.Text("P2HP"));
			// The first entry of the score card holds "7" as a string: the 4 and 3 hits added up.
			Assert.Equal("7", ((System.Collections.IDictionary)BattleManager.instance.playerOneScoreCard[0])["score"]);
		}
	}

	[Theory]
	[InlineData("attack")]
	[InlineData("quickattack")]
	public void ACampaignsHealthKeyIsTheSameInEveryLanguage(string action)
	{
		using (Phone phone = Phone.InLobby("it"))
		{
			// The health key stays "(Campaign)" even in Italian, while the displayed P2 name is
			// translated to Campagna. Both attack kinds must use that same key.
			Replay(phone, false, Turn("(Campaign)", Two, Act("p2", 1, action, "'amount':6,'playerHealth':{'ME':0,'(Campaign)':6}")));
			phone.Do("wait 2");
			Assert.Equal("6", phone.Text("P2HP"));
			Assert.Equal("Campagna", phone.Text("P2Name"));
		}
	}

	[Fact]
	public void DeadCardsAreClearedAndTheOthersMoveUp()
	{
		using (Phone phone = Phone.InLobby())
		{
			// X dies at hp 0 in the first turn. In the second turn, p2's slot 1 (X's old slot)
			// stuns A; the stun carries no hp.
			Replay(phone, false, Turn("ME", Two, Act("p1", 1, "quickattack", "'amount':40,'affectedCards':[{'player':'p2','slot':1,'hp':0}]")),
				Turn("YOU", "", Act("p2", 1, "stun", "'affectedCards':[{'player':'p1','slot':1}]")));
			Assert.Contains("-40", phone.Seen(3));
			phone.Do("wait 0.5");
			// Once cleared, X shrinks to zero width, and Y takes slot 1 and the first slot's
			// position.
			Assert.Equal(0f, Card("X").transform.localScale.x);
			Assert.Equal(1, Card("Y").slot);
			Assert.Equal(new Vector3(-5.2f, 2, 0).ToString(), Card("Y").transform.position.ToString());
			Assert.True(Card("A").effect_icon.gameObject.activeSelf);
		}
	}

	[Fact]
	public void InhibitOnASlotTheActingSideHasNotIsShown()
	{
		using (Phone phone = Phone.InLobby())
		{
			// p1 has only slot 1, and p2's slot 2 is the target; the effect icon must still appear
			// on Y without any logged error.
			Replay(phone, false, Turn("ME", Two, Act("p1", 1, "inhibit", "'affectedCards':[{'player':'p2','slot':2,'hp':40}]")));
			phone.Do("wait 1");
			Assert.True(Card("Y").effect_icon.gameObject.activeSelf);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void APauseHoldsTheStageAndResumesIt()
	{
		using (Phone phone = Phone.InLobby())
		{
			// After half a second the first attack has shown, so P1HP reads 1 and must stay there
			// through five paused seconds. Resuming then lets the second attack bring it to 2.
			Replay(phone, false, Turn("ME", Two,
				Act("p1", 1, "attack", "'amount':1,'playerHealth':{'ME':1,'(Campaign)':0}"),
				Act("p1", 1, "attack", "'amount':1,'playerHealth':{'ME':2,'(Campaign)':0}")));
			phone.Do("wait 0.5", "tap PAUSED_BUTTON", "wait 5");
			Assert.Equal("1", phone.Text("P1HP"));
			phone.Do("tap PausedScreen", "wait 2");
			Assert.Equal("2", phone.Text("P1HP"));
		}
	}

	[Fact]
	public void AQuickResumeGoesOnOnceFromWhereTheBattleStopped()
	{
		using (Phone phone = Phone.InLobby())
		{
			Replay(phone, false, Turn("ME", Two,
				Act("p1", 1, "attack", "'amount':1,'playerHealth':{'ME':1,'(Campaign)':0}"),
				Act("p1", 1, "attack", "'amount':1,'playerHealth':{'ME':2,'(Campaign)':0}")),
				Turn("ME", "", Act("p1", 1, "attack", "'amount':1,'playerHealth':{'ME':3,'(Campaign)':0}")));
			// Resumed while the next action, then the next turn, is still to come.
			phone.Do("wait 0.5", "tap PAUSED_BUTTON", "tap PausedScreen", "wait 0.5");
			Assert.Equal("1", phone.Text("P1HP"));
			// The second quick pause and resume comes in the gap between turns; the battle still
			// reaches the last turn's health of 3 and the win movie without errors.
			phone.Do("wait 2", "tap PAUSED_BUTTON", "tap PausedScreen", "wait 2.5");
			Assert.Equal("3", phone.Text("P1HP"));
			Assert.True(phone.Printed("movie: you_win_goleador.mp4"));
			Assert.Empty(Engine.Errors);
		}
	}
}

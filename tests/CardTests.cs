/*
 * Drives the card collection and the defense and offense setup screens from the Lobby. It checks
 * filter counts, scroll bounds and the large card view, then the rule of eleven cards, the
 * formation labels and how a removal reshapes the selection. Cards are chosen through Phone.Pick,
 * which taps each name in the grid and then the view's use button, so every picked name must be in
 * the known player's collection.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// My cards, defense and offense setup; then the rules of the team screens.
public class CardTests
{
	/// <summary>
	/// FindObjectsOfType returns only active objects, so this count reflects what the current
	/// filter leaves visible together with any selected cards.
	/// </summary>
	static int Shown() { return Object.FindObjectsOfType(typeof(Card)).Length; }

	[Fact]
	public void MyCardsFilterScrollAndOpenInTheLargeView()
	{
		using (Phone phone = Phone.InLobby())
		{
			// One step left from the starting filter gives ALL CARDS with 25 cards; one step right
			// gives COMMON with 12, and five more give LEGENDARY with 1.
			phone.Do("tap MANAGE_BUTTON", "wait 3", "tap FILTER_LEFT");
			Assert.Equal("25 CARDS", phone.Text("CardCount"));
			Assert.Equal("ALL CARDS", phone.Text("FilterText"));
			Assert.Equal(25, Shown());
			phone.Do("tap FILTER_RIGHT");
			Assert.Equal("COMMON", phone.Text("FilterText"));
			Assert.Equal(12, Shown());
			phone.Do("tap FILTER_RIGHT", "tap FILTER_RIGHT", "tap FILTER_RIGHT", "tap FILTER_RIGHT", "tap FILTER_RIGHT");
			Assert.Equal("LEGENDARY", phone.Text("FilterText"));
			Assert.Equal(1, Shown());
			// Five steps left from LEGENDARY land on COMMON again, one step right of ALL CARDS.
			phone.Do("tap FILTER_LEFT", "tap FILTER_LEFT", "tap FILTER_LEFT", "tap FILTER_LEFT", "tap FILTER_LEFT");
			phone.Do("drag TouchScrolling 15");
			// A drag of 15 overshoots to at least maxHeight, and after a second the holder settles
			// at exactly maxHeight - 2.
			Assert.True(GameObject.FindGameObjectWithTag("CardHolder").transform.position.y >= CardCollection.instance.maxHeight);
			phone.Do("wait 1");
			Assert.Equal(CardCollection.instance.maxHeight - 2, GameObject.FindGameObjectWithTag("CardHolder").transform.position.y);
			phone.Do("drag TouchScrolling -3", "wait 1");
			// A slow drag of four tenths of a unit, started on a card, must not open the card
			// view.
			phone.SlowDrag("TouchScrolling", BattleTests.Card("Zeno Fulmine").transform.position, 4);
			Assert.Null(Engine.Find("CardView"));
			phone.Do("tap TouchScrolling over Zeno Fulmine");
			Assert.Equal("Zeno Fulmine", phone.Text("ViewName"));
			Assert.Equal("LEGENDARY", phone.Text("ViewRarity"));
			Assert.Equal("Attack : 30", phone.Text("AttackDetail"));
			Assert.Equal("Team : Punks", phone.Text("TeamDetail"));
			Assert.Equal("Hits first when deployed", phone.Text("AbilityDetail"));
			// The collection's large view has no use button; that button appears only when picking
			// for a team.
			Assert.Null(Engine.Find("UseButton"));
			phone.Do("tap CardView");
			Assert.Null(Engine.Find("CardView"));
		}
	}

	[Fact]
	public void ADefenseOfElevenIsSavedAndFewerIsRefused()
	{
		using (Phone phone = Phone.InLobby())
		{
			// On the defense screen, one step right with the filter leaves no Card shown.
			phone.Do("tap DEFENSE_BUTTON", "wait 3", "tap FILTER_RIGHT");
			Assert.Equal(0, Shown());
			phone.Do("tap SET_TEAM_433");
			// Ten cards are one too few, so saving brings the Error alert instead of saving.
			phone.Pick(Phone.Eleven.Take(10).ToArray());
			phone.Do("tap SET_DEFENSE_BUTTON");
			Assert.True(phone.Printed("alert: Error | Choose 11 cards for your team. | [Ok]"));
			phone.Do("answer Ok");
			// The eleventh card is picked together with one extra; the counter stopping at 11/11
			// shows the extra is ignored.
			phone.Pick(Phone.Eleven[10], "Ezio Mura");
			Assert.Equal("11/11", phone.Text("CardCounter"));
			phone.Do("tap SET_DEFENSE_BUTTON");
			Assert.True(phone.Printed("alert: Defense | Your defense is saved. | [ Ok ]"));
			phone.Do("answer Ok", "wait 3");
			Assert.Equal("Lobby", Engine.Scene);
			// The saved ids are mapped back to names in the order of myCards, not the order of the
			// defense, so Eleven must match the order of the cards in the collection.
			Assert.Equal(Phone.Eleven, PlayerData.instance.myCards.Cast<IDictionary>()
				.Where(c => PlayerData.instance.defense.Cast<long>().Contains((long)c["id"])).Select(c => (string)c["name"]));
			phone.Do("tap BUTTON_PLAY", "wait 1");
			Assert.Equal(11, PlayerData.instance.defense.Count);
		}
	}

	[Fact]
	public void AnOffenseIsSavedAndTheDuelThatLedThereStarts()
	{
		// With no offense, this phone's duel tap goes to OffenseSetup. Saving the offense there
		// starts the duel, with BattleType still DUEL.
		using (Phone phone = Phone.InLobby(udid: "friend-phone"))
		{
			phone.Do("tap DUEL_BUTTON", "wait 3");
			Assert.Equal("OffenseSetup", Engine.Scene);
			phone.Do("tap SET_TEAM_334");
			phone.Pick(Phone.Eleven);
			phone.Do("tap SET_OFFENSE_BUTTON", "wait 3");
			Assert.Equal("Battle", Engine.Scene);
			Assert.Equal(11, PlayerData.instance.offense.Count);
			Assert.Equal("DUEL", PlayerPrefs.GetString("BattleType"));
		}
	}

	[Theory]
	[InlineData("SET_TEAM_433", 4, 3, 3)]
	[InlineData("SET_TEAM_343", 3, 4, 3)]
	[InlineData("SET_TEAM_334", 3, 3, 4)]
	public void EachFormationLabelsItsPositions(string formation, int def, int mid, int atk)
	{
		using (Phone phone = Phone.InLobby())
		{
			phone.Do("tap DEFENSE_BUTTON", "wait 3", "tap " + formation);
			// Ten position labels are read. The counts of DEF, MID and ATK must equal the
			// formation's digits; for example, 433 gives 4 + 3 + 3 = 10.
			string[] labels = Enumerable.Range(1, 10).Select(i => phone.Text("Position" + i)).ToArray();
			Assert.Equal(new[] { def, mid, atk }, new[] { "DEF", "MID", "ATK" }.Select(l => labels.Count(x => x == l)));
		}
	}

	[Fact]
	public void ElevenAtMostAndARemovalShiftsTheCardsAfterIt()
	{
		using (Phone phone = Phone.InLobby())
		{
			phone.Do("tap DEFENSE_BUTTON", "wait 3", "tap SET_TEAM_433");
			phone.Pick(Phone.Eleven);
			phone.Pick("Ezio Mura");
			Assert.Equal(11, DefenseManager.instance.selectedCards.Count);
			// The first slot's position is taken before the removal, so the card that moves up can
			// be compared to it.
			Vector3 first = DefenseManager.instance.DefensePositions[0];
			// Removing the first picked card leaves 10 and moves the next card to index 0, at the
			// first slot's position.
			phone.Do("tap Bruno Calce");
			Assert.Equal("10/11", phone.Text("CardCounter"));
			Assert.Equal("Edo Marini", ((Card)DefenseManager.instance.selectedCards[0]).cardName);
			Assert.Equal(first.ToString(), ((Card)DefenseManager.instance.selectedCards[0]).transform.position.ToString());
			// The arithmetic means 25 Card objects remain in the scene while ten are selected.
			Assert.Equal(15, Shown() - 10);
		}
	}
}

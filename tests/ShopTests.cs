/*
 * Drives the Lobby through scripted taps and waits on a Phone and checks the trade screen, pack
 * buying and the gold store by the current scene, PlayerData and the lines the phone printed. Each
 * test opens its own Phone in a using block, and most start already in the Lobby. Pack() picks out
 * the opened pack's cards by their scale.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Trade, packs and the gold store; then their rules.
public class ShopTests
{
	/// <summary>
	/// Only cards whose local x scale is exactly 0.35 count as the opened pack; the float
	/// comparison is exact, so any other scale leaves a card out.
	/// </summary>
	static string[] Pack() { return Object.FindObjectsOfType(typeof(Card)).Cast<Card>().Where(c => c.transform.localScale.x == 0.35f).Select(c => c.cardName).ToArray(); }

	[Fact]
	public void TenCardsOfOneRarityAreTradedForANewOne()
	{
		using (Phone phone = Phone.InLobby())
		{
			phone.Do("tap TRADE_BUTTON", "wait 3");
			// Nine picks are one short of ten, so the submit below must raise the "choose 10"
			// error instead of trading.
			phone.Pick(Phone.Eleven.Take(9).ToArray());
			phone.Do("tap SUBMIT_TRADE");
			Assert.True(phone.Printed("alert: Error | Choose 10 cards of the same rarity to trade. | [Ok]"));
			phone.Do("answer Ok");
			// The test expects this card to be refused with the rarity alert while the nine others
			// stay picked.
			phone.Pick("Carlo Fonte");
			Assert.True(phone.Printed("alert: Rarity Mismatched | You can only trade cards of the same rarity. | [Ok]"));
			phone.Do("answer Ok");
			// Skip(9) adds the last two names of Phone.Eleven, yet the check below expects exactly
			// ten selected cards, not eleven.
			phone.Pick(Phone.Eleven.Skip(9).ToArray());
			Assert.Equal(10, TradeCardManager.instance.selectedCards.Count);
			phone.Do("tap SUBMIT_TRADE", "wait 3");
			Assert.Equal("ViewPack", Engine.Scene);
			// The card received in trade is the only one shown at pack scale.
			Assert.Equal(new[] { "Carlo Fonte" }, Pack());
			Assert.Equal(16, PlayerData.instance.myCards.Count);
		}
	}

	[Fact]
	public void AFilterChangePutsThePicksBack()
	{
		using (Phone phone = Phone.InLobby())
		{
			phone.Do("tap TRADE_BUTTON", "wait 3");
			phone.Pick(Phone.Eleven.Take(3).ToArray());
			// Turning the filter must drop every pick: the selection empties and all twelve cards
			// go back under the CardHolder-tagged object.
			phone.Do("tap FILTER_RIGHT");
			Assert.Empty(TradeCardManager.instance.selectedCards);
			Assert.Equal(12, Object.FindObjectsOfType(typeof(Card)).Length);
			Assert.All(Object.FindObjectsOfType(typeof(Card)).Cast<Card>(), c => Assert.Equal(GameObject.FindGameObjectWithTag("CardHolder").transform, c.transform.parent));
		}
	}

	[Fact]
	public void PacksAreBoughtAndShownInRowsOfFive()
	{
		// Italian locale, so faction texts are checked in Italian.
		using (Phone phone = Phone.InLobby("it"))
		{
			phone.Do("tap PACK_STORE_BUTTON", "wait 3", "tap FACTION_BUTTON", "wait 0.1");
			Assert.Null(Engine.Find("PACKTYPE_SILVER"));
			Assert.Equal("Nessuna regola, solo attacco.", phone.Text("Punks"));
			phone.Do("tap CARD_SHOP_BUTTON", "tap PACKTYPE_SILVER", "wait 3");
			Assert.Equal(5, Pack().Length);
			// The known player shows 500 silver in the Lobby, so 400 means the silver pack cost
			// 100.
			Assert.Equal(400, PlayerData.instance.silverCoins);
			phone.Do("tap LOBBY_BUTTON", "wait 3", "tap PACK_STORE_BUTTON", "wait 3", "tap PACKTYPE_GOLD", "wait 3");
			Card[] cards = Object.FindObjectsOfType(typeof(Card)).Cast<Card>().Where(c => c.transform.localScale.x == 0.35f).ToArray();
			// All five gold-pack cards sit at y 0.8, that is, one row of five; gold drops from 20
			// to 10.
			Assert.Equal(new[] { 0.8f, 0.8f, 0.8f, 0.8f, 0.8f }, cards.Select(c => c.transform.position.y));
			Assert.Equal(10, PlayerData.instance.goldCoins);
		}
	}

	[Fact]
	public void WithoutTheCoinsTheSilverDialogOrTheGoldStoreShows()
	{
		// This player holds only 50 silver, not enough for a silver pack.
		using (Phone phone = Phone.InLobby(data: Phone.Player("known-phone", "silver_coin", 50)))
		{
			phone.Do("tap PACK_STORE_BUTTON", "wait 3", "tap PACKTYPE_SILVER");
			Assert.NotNull(Engine.Find("NotEnoughSilverDialog"));
			phone.Do("tap OK_BUTTON");
			Assert.Null(Engine.Find("NotEnoughSilverDialog"));
			phone.Do("tap PACKTYPE_IRONCLAD");
			Assert.NotNull(Engine.Find("GoldStore"));
			Assert.Equal("Store", Engine.Scene);
		}
	}

	[Fact]
	public void GoldIsAskedOfBillingWhichAnswersUnpaid()
	{
		using (Phone phone = Phone.InLobby(data: Phone.Player("known-phone", "gold_coin", 0)))
		{
			phone.Do("tap PACK_STORE_BUTTON", "wait 3", "tap PACKTYPE_GOLD");
			// Each gold amount maps to its own product id, and the test expects every request to
			// come back unpaid.
			foreach (string gold in new[] { "4", "9", "19", "49", "99" })
			{
				phone.Do("tap GOLD_STORE_" + gold);
				Assert.True(phone.Printed("billing: purchase goleador.gold." + gold + " not paid"));
			}
			// While the store is loading, another tap must send no billing request, so the count
			// of billing lines stays the same and gold stays 0.
			Store.instance.isLoading = true;
			int asked = Engine.Printed.Count(line => line.StartsWith("billing"));
			phone.Do("tap GOLD_STORE_4");
			Assert.Equal(asked, Engine.Printed.Count(line => line.StartsWith("billing")));
			Assert.Equal(0, PlayerData.instance.goldCoins);
		}
	}
}

/*
 * Covers the Lobby-side features and shared pieces: settings that persist across a restart, battle
 * and lobby music, code redemption, share and link targets, the leaderboard, the connection
 * dialog, language-dependent scenes, camera sizes and tutorial details. Effects a real device
 * would perform are checked through the lines the Engine prints, so assertions compare exact text.
 * SCREEN_WIDTH is set outside Phone and is cleared in a finally block.
 */
using System;
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

// Settings and sound, redeem code, sharing and links, the leaderboard, the
// connection watch, localization on the scenes, screen fitting and fades, and the small pieces.
public class PhoneTests
{
	[Fact]
	public void SettingsTurnMusicAndEffectsOnAndOffAndAreKept()
	{
		using (Phone phone = Phone.InLobby())
		{
			phone.Do("tap SETTINGS_BUTTON", "tap TUNES_OFF", "tap SFX_ON");
			Assert.True(phone.Printed("sound: lobby_music (loop)"));
			Assert.NotNull(Engine.Find("TUNES_ON"));
			Assert.Null(Engine.Find("SFX_ON"));
			phone.Do("tap OK_BUTTON");
			Assert.True(phone.Printed("sound: button_click"));
			// Restart reuses the same phone directory, so the settings chosen above must still be
			// in effect.
			phone.Restart();
			// On the second start no tutorial appears, so the Start button is tapped right after
			// the title wait.
			phone.Do("wait 3.1", "tap StartButton", "wait 3");
			Assert.True(phone.Printed("sound: lobby_music (loop)"));
			phone.Do("tap DUEL_BUTTON", "answer Play", "wait 3", "wait 1");
			Assert.True(phone.Printed("sound: game_music (loop)"));
			Application.LoadLevel("Lobby");
			phone.Do("wait 0.1", "tap SETTINGS_BUTTON", "tap TUNES_ON", "tap SFX_OFF", "tap OK_BUTTON");
			// Both preferences must read 0 after music and effects are switched off.
			Assert.Equal(0, PlayerPrefs.GetInt("MUSIC") + PlayerPrefs.GetInt("SFX"));
			Assert.False(Music.instance.audio.isPlaying);
			// The exact count ties each tap made here to the effects setting at that moment;
			// adding or removing a tap changes it.
			Assert.Equal(4, Engine.Printed.Count(line => line == "sound: button_click"));
		}
	}

	[Fact]
	public void TheBattleMusicStopsWhenTheBattleIsLeft()
	{
		using (Phone phone = Phone.InLobby())
		{
			// With music off, the duel runs to its end and the battle's own sound is still
			// playing.
			phone.Do("tap SETTINGS_BUTTON", "tap TUNES_OFF", "tap OK_BUTTON", "tap DUEL_BUTTON", "answer Play", "wait 45");
			Assert.True(SoundManager.instance.audio.isPlaying);
			phone.Do("tap SHARE_BUTTON", "wait 1", "tap ENTER_LOBBY_BUTTON", "wait 3");
			// Leaving the battle stops SoundManager's audio, and the lobby Music plays again.
			Assert.False(SoundManager.instance.audio.isPlaying);
			Assert.True(Music.instance.audio.isPlaying);
		}
	}

	[Fact]
	public void ACodeIsRedeemedOnlyWhenLoggedIn()
	{
		using (Phone phone = Phone.InLobby())
		{
			// The first redeem only logs in to Facebook and clears the field, showing no alert;
			// the second redeem actually applies the code.
			phone.Do("tap RedeemCodeField", "type welcome10", "tap REDEEM_CODE");
			Assert.True(phone.Printed("facebook: logged in (email,user_friends)"));
			phone.Do("wait 3");
			Assert.Equal("", phone.Text("RedeemCode"));
			Assert.DoesNotContain(Engine.Printed, line => line.StartsWith("alert"));
			phone.Do("tap RedeemCodeField", "type welcome10", "tap REDEEM_CODE");
			Assert.True(phone.Printed("alert: Redeem Code | Code redeemed: 10 gold, 100 silver | [Ok]"));
			Assert.Equal("30", phone.Text("Gold"));
			// "nothing" is not a valid code, so redeeming it shows the Invalid code error.
			phone.Do("answer Ok", "type nothing", "tap REDEEM_CODE");
			Assert.True(phone.Printed("alert: Error | Invalid code | [Ok]"));
		}
	}

	[Fact]
	public void SharingAndLinksOpenWhatAPhoneWould()
	{
		using (Phone phone = Phone.InLobby())
		{
			phone.Do("tap SETTINGS_BUTTON", "tap LEARN_MORE", "tap GIS_BUTTON", "tap UPDATE_BUTTON");
			Assert.Null(Engine.Find("SettingsDialog"));
			phone.Do("tap DUEL_BUTTON", "answer Play", "wait 3", "wait 40", "tap SHARE_BUTTON");
			// There are three Facebook taps but two feed posts: the first tap only logs in. The
			// D-prefixed buttons share the duel result text.
			foreach (string share in new[] { "SHARE_ON_FACEBOOK", "SHARE_ON_FACEBOOK", "DSHARE_ON_FACEBOOK", "SHARE_ON_TWITTER", "SHARE_ON_EMAIL", "DSHARE_ON_EMAIL", "SHARE_ON_SMS", "DSHARE_ON_SMS" })
				phone.Do("tap " + share + "_LOGIN_BUTTON");
			string store = "https://play.google.com/store/apps/details?id=com.Tordelin.GoleadorLeague";
			string[] expected = {
				"e-mail composer: to <support@game-support.example> | Support request " + store + " | ",
				"open url: http://www.privacy-policy.example/services/privacy-cookies.aspx",
				"open url: " + store,
				"facebook: logged in (email,user_friends)",
				"facebook feed: " + store + " | Goleador League | Come and build your football card team with me!",
				"facebook feed: " + store + " | Goleador League | I just won a duel. Can you beat my team?",
				"open url: https://twitter.com/intent/tweet?text=Come+and+build+your+football+card+team+with+me!",
				"e-mail composer: to <> | Goleador League on iOS | Come and build your football card team with me! " + store,
				"e-mail composer: to <> | Goleador League on iOS | I just won a duel. Can you beat my team? " + store,
				"sms composer: Come and build your football card team with me! " + store,
				"sms composer: I just won a duel. Can you beat my team?"
			};
			// Where keeps the printed order, so the order of expected must match the order of the
			// taps.
			Assert.Equal(expected, Engine.Printed.Where(l => l.StartsWith("e-mail") || l.StartsWith("open url") || l.StartsWith("facebook") || l.StartsWith("sms")));
		}
	}

	[Fact]
	public void TheLeaderboardSignsInFirstAndTheLobbySubmitsTheScore()
	{
		using (Phone phone = Phone.InLobby())
		{
			phone.Do("tap GPGS_BUTTON");
			Assert.True(phone.Printed("leaderboard: signed in"));
			phone.Do("tap GPGS_BUTTON", "tap HOME_BUTTON", "tap MANAGE_BUTTON", "wait 3", "tap LOBBY_BUTTON", "wait 3");
			Assert.True(phone.Printed("leaderboard: YOUR_LEADERBOARD_ID shown"));
			Assert.True(phone.Printed("leaderboard: score 250 submitted to YOUR_LEADERBOARD_ID"));
		}
	}

	[Fact]
	public void TheConnectionDialogStaysHiddenWhileTheServerAnswersAndShowsWhenItDoesNot()
	{
		using (Phone phone = Phone.InLobby())
		{
			// The Lobby, loaded again, brings a copy that goes at once.
			phone.Do("tap MANAGE_BUTTON", "wait 3", "tap LOBBY_BUTTON", "wait 3");
			Transform dialog = UnityEngine.Object.FindObjectsOfType(typeof(NoDataConnection)).Cast<NoDataConnection>().Single().transform;
			Assert.Same(dialog, NoDataConnection.instance.transform);
			phone.Do("wait 2");
			Assert.Equal(-100f, dialog.localPosition.z);
			phone.StopServer();
			phone.Do("wait 0.2");
			Assert.Equal(0f, dialog.localPosition.z);
			// Confirming the dialog takes the phone back to the Home scene.
			phone.Do("tap OK_CONNECT_BUTTON", "wait 3");
			Assert.Equal("Home", Engine.Scene);
		}
	}

	[Fact]
	public void TheConnectionDialogHidesOnceTheServerAnswersAgain()
	{
		using (Phone phone = Phone.InLobby())
		{
			// The two leading spaces match how the "show" command prints each object.
			string line = "  NoDataConnection: Please make sure you have data connection";
			phone.StopServer();
			phone.Do("wait 0.2", "show");
			Assert.True(phone.Printed(line));
			// A new server at the same URL; Printed is cleared first, so only the dump after
			// recovery is checked.
			using (new GameServer(Environment.GetEnvironmentVariable("SERVER_URL")))
			{
				Engine.Printed.Clear();
				phone.Do("wait 0.2", "show");
				Assert.False(phone.Printed(line));
				Assert.Equal(-100f, UnityEngine.Object.FindObjectsOfType(typeof(NoDataConnection)).Cast<NoDataConnection>().Single().transform.localPosition.z);
			}
		}
	}

	[Theory]
	[InlineData(null, "Level", "lobby_new", false)]
	[InlineData("it", "Livello", "lobby_new_it", true)]
	public void TheScenesTextsAndBackgroundsFollowTheLanguage(string lang, string label, string background, bool badge)
	{
		using (Phone phone = Phone.InLobby(lang))
		{
			// The same Lobby shows a different label and background in Italian, and has a badge
			// only in Italian.
			Assert.Equal(label, phone.Text("LevelLabel"));
			Assert.Equal(background, Engine.Find("LobbyBackground").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal(badge, Engine.Find("ItalianBadge") != null);
		}
	}

	[Theory]
	[InlineData("1024", 4.2f)]
	[InlineData("960", 3.75f)]
	[InlineData("1000", 5f)]
	public void CamerasFitTheScreenWidth(string width, float size)
	{
		// The width must be set before the Phone starts, since each camera's orthographic size
		// follows it: 1024 gives 4.2, 960 gives 3.75 and 1000 gives 5.
		Environment.SetEnvironmentVariable("SCREEN_WIDTH", width);
		try
		{
			using (Phone phone = Phone.InLobby())
			{
				Assert.Equal(size, Engine.Find("LobbyCamera").GetComponent<Camera>().orthographicSize);
				// After 1.5 seconds the Lobby is still shown; one more second brings up the card
				// scene's camera.
				phone.Do("tap MANAGE_BUTTON", "wait 1.5");
				Assert.Equal("Lobby", Engine.Scene);
				phone.Do("wait 1");
				Assert.Equal(size, Engine.Find("CardCamera").GetComponent<Camera>().orthographicSize);
				phone.Do("tap LOBBY_BUTTON", "wait 3", "tap PACK_STORE_BUTTON", "wait 3");
				Assert.Equal(size, Engine.Find("StoreLayer5").GetComponent<Camera>().orthographicSize);
				phone.Do("tap LOBBY_BUTTON", "wait 3", "tap DUEL_BUTTON", "answer Play", "wait 3");
				Assert.Equal(size, Engine.Find("CamLayer7").GetComponent<Camera>().orthographicSize);
				Application.LoadLevel("Home");
				phone.Do("wait 0.1");
				Assert.Equal(size, Engine.Find("TitleTextCamera2").GetComponent<Camera>().orthographicSize);
			}
		}
		finally { Environment.SetEnvironmentVariable("SCREEN_WIDTH", null); }
	}

	[Fact]
	public void TheSmallPiecesBehaveAsTheirCodeSays()
	{
		using (Phone phone = new Phone())
		{
			phone.Do("wait 3", "tap NEXT_TUT1", "wait 3", "tap NEXT_TUT2", "wait 3", "tap SampleCard");
			GameObject card = Engine.Find("SampleCard");
			Assert.Equal(LayerMask.NameToLayer("Layer3"), card.layer);
			Assert.Equal(LayerMask.NameToLayer("Layer4"), Engine.Find("SampleName").layer);
			phone.Do("wait 1");
			// One second after the tap, the sample card stands at (0, -0.75, 0) with an x scale of
			// 0.7.
			Assert.Equal(new Vector3(0, -0.75f, 0).ToString(), card.transform.position.ToString());
			Assert.Equal(0.7f, card.transform.localScale.x);
			Transform button = Engine.Find("NEXT_TUT3").transform;
			phone.Do("tap NEXT_TUT3");
			// The click spawns a ClickEffect as the button's first child, at the button's own
			// position.
			Assert.Equal("ClickEffect(Clone)", button.GetChild(0).gameObject.name);
			Assert.Equal(button.position.ToString(), button.GetChild(0).position.ToString());
			phone.Do("wait 3");
			// After the tutorial, exactly two maskings exist, and the Music, the
			// DialogButtonManager and the persistent buttons are each present without duplicates.
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(TopBottomMasking)).Length);
			Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Music)));
			Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(DialogButtonManager)));
			Assert.NotNull(Engine.Find("PersistentButtons"));
		}
	}
}

/*
 * Walks a new or known user from the first scene through the asset download, the connection check,
 * the tutorial pages, sign-in and the Lobby. Results are read from Engine.Scene, the lines in
 * Engine.Printed and the text of named objects. A restart inside one test reuses the same phone
 * directory and its cache.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The first scene, the tutorial, sign-in and the Lobby, as a new user meets them.
public class StartTests
{
	/// <summary>
	/// Every tap is followed by a three-second wait; tests Skip the leading steps they have already
	/// done.
	/// </summary>
	static readonly string[] Tutorial = { "wait 3", "tap NEXT_TUT1", "wait 3", "tap NEXT_TUT2", "wait 3", "tap NEXT_TUT3", "wait 3", "tap NEXT_TUT4", "wait 3", "tap ENDTUT_BUTTON", "wait 3" };

	[Fact]
	public void FirstRunDownloadsTheArtThenLaterRunsGoHome()
	{
		using (Phone phone = new Phone())
		{
			// Two samples of LoadingText taken 0.2 seconds apart must differ, so the counter of 30
			// is moving.
			phone.Do("wait 0.2");
			string first = phone.Text("LoadingText");
			phone.Do("wait 0.2");
			Assert.Matches(@"^Loading\.\.\.\d+ of 30 100%$", first);
			Assert.NotEqual(first, phone.Text("LoadingText"));
			phone.Do("wait 2");
			Assert.Equal(30, Directory.GetFiles(Path.Combine(phone.Dir, "cache", "Assets")).Length);
			Assert.True(phone.Printed("movie: IntroVideo.mp4"));
			Assert.Equal("Tut1", Engine.Scene);
			// After the restart the cache is still there; the test expects Home within 3.1 seconds
			// and no alert.
			phone.Restart();
			phone.Do("wait 3.1");
			Assert.Equal("Home", Engine.Scene);
			Assert.DoesNotContain(Engine.Printed, line => line.StartsWith("alert"));
		}
	}

	[Fact]
	public void WithoutTheServerTheConnectionAlertShows()
	{
		// Port 1 on the local host refuses the connection, and the test expects the same prompt as
		// having no network.
		using (Phone phone = new Phone(serverUrl: "http://127.0.0.1:1/"))
		{
			phone.Do("wait 1");
			Assert.True(phone.Printed("prompt: Error | Please make sure you have data connection | [Ok]"));
			Assert.Equal("Start", Engine.Scene);
		}
		using (Phone phone = new Phone())
		{
			Engine.Reachability = NetworkReachability.NotReachable;
			phone.Do("wait 1");
			// Assert.Single with a value demands exactly one matching line, so the prompt must not
			// repeat within the second.
			Assert.Single(Engine.Printed, "prompt: Error | Please make sure you have data connection | [Ok]");
			Assert.Equal("Start", Engine.Scene);
		}
	}

	[Fact]
	public void TheTutorialWalksItsPagesWithCachedBackgroundsInItalian()
	{
		using (Phone phone = new Phone("it_IT.UTF-8"))
		{
			phone.Do("wait 3");
			Assert.Equal(16, Engine.Find("Background").GetComponent<SpriteRenderer>().sprite.texture.width);
			// With this cached file deleted, Tut2 is expected to show an 8-pixel background
			// instead of the 16-pixel one.
			File.Delete(Path.Combine(phone.Dir, "cache", "Assets", "0_tutorial_2_it.png"));
			phone.Do("tap NEXT_TUT1", "wait 3");
			Assert.Equal("Tut2", Engine.Scene);
			Assert.Equal(8, Engine.Find("Background").GetComponent<SpriteRenderer>().sprite.texture.width);
			// Skip(3) drops the wait, the NEXT_TUT1 tap and the wait that were already done above.
			phone.Do(Tutorial.Skip(3).ToArray());
			Assert.Equal(new[] { "scene: Start", "scene: Tut1", "scene: Tut2", "scene: Tut3", "scene: Tut4", "scene: Tut5", "scene: Home" },
				Engine.Printed.Where(line => line.StartsWith("scene:")));
		}
	}

	[Fact]
	public void TheTutorialOpenedFromTheLobbyEndsThere()
	{
		using (Phone phone = Phone.InLobby())
		{
			phone.Do("tap STARTTUT_BUTTON", "wait 3");
			Assert.Equal("Tut1", Engine.Scene);
			// Skip(1) drops the first wait, which the tap above already took.
			phone.Do(Tutorial.Skip(1).ToArray());
			Assert.Equal("Lobby", Engine.Scene);
		}
	}

	[Fact]
	public void ANewPhoneSignsInWithAnUpperCasedName()
	{
		using (Phone phone = new Phone())
		{
			phone.Do(Tutorial);
			// An empty name is expected to get the spaces error.
			phone.Do("tap StartButton", "wait 3", "tap TextField", "type", "tap SubmitUserName");
			Assert.True(phone.Printed("alert: Error | Username can not contain spaces | [Ok]"));
			phone.Do("answer Ok", "tap TextField", "type sam rossi", "tap SubmitUserName", "wait 3");
			Assert.Equal("SignIn", Engine.Scene);
			// Lower-case input appears upper-cased in the UserName field.
			phone.Do("answer Ok", "tap TextField", "type samrossi");
			Assert.Equal("SAMROSSI", phone.Text("UserName"));
			phone.Do("tap SubmitUserName", "wait 3");
			Assert.Equal("Lobby", Engine.Scene);
		}
	}

	[Fact]
	public void AKnownPhoneGoesStraightToTheLobbyAndSeesItsValues()
	{
		using (Phone phone = Phone.InLobby())
		{
			Assert.Equal("250 (25%)", phone.Text("Experience"));
			Assert.Equal("3", phone.Text("Level"));
			Assert.Equal("500", phone.Text("Silver"));
			Assert.Equal("20", phone.Text("Gold"));
			// The bar's scale is compared to three decimal places only.
			Assert.Equal(0.4175f, Engine.Find("ExpBar").transform.localScale.x, 3);
		}
	}

	[Theory]
	[InlineData("tap BUTTON_PLAY")]
	[InlineData("tap FB_LOGIN_BUTTON")]
	public void PlayAndFacebookLoginFetchThePlayer(string tap)
	{
		// known-phone is a phone with an existing player, so either button goes to the Lobby with
		// level 3 and no name prompt.
		using (Phone phone = new Phone(udid: "known-phone"))
		{
			phone.Do(Tutorial);
			phone.Do(tap, "wait 3");
			Assert.Equal("Lobby", Engine.Scene);
			Assert.Equal(3, PlayerData.instance.level);
		}
	}
}

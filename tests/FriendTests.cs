using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Friends and challenging a friend; then its rules.
public class FriendTests
{
	// Five more friends who play, so the grid needs a second row.
	static void MoreFriends(string dir)
	{
		// Adds five friends with ids "200" to "204", each marked installed. The file is rewritten
		// in compact JSON.
		string file = Path.Combine(dir, "facebook.json");
		JsonNode facebook = JsonNode.Parse(File.ReadAllText(file));
		for (int i = 0; i < 5; i++)
			facebook["friends"].AsArray().Add(new JsonObject { ["id"] = "20" + i, ["name"] = "Friend " + i, ["installed"] = true });
		File.WriteAllText(file, facebook.ToJsonString());
	}

	static Phone InFriends(System.Action<string> data = null)
	{
		Phone phone = Phone.InLobby(data: data);
		phone.Do("tap FRIEND_BUTTON", "wait 3", "tap FRIEND_BUTTON", "wait 3", "wait 1");
		Assert.Equal("Friends", Engine.Scene);
		return phone;
	}

	[Fact]
	public void FriendsWhoPlayAreListedAndOneIsChallenged()
	{
		using (Phone phone = InFriends(MoreFriends))
		{
			Assert.True(phone.Printed("facebook: logged in (email,user_friends)"));
			FriendsButton[] icons = Object.FindObjectsOfType(typeof(FriendsButton)).Cast<FriendsButton>().ToArray();
			// Seven icons show, five of them added by MoreFriends; one friend from the base data
			// is not listed.
			Assert.Equal(7, icons.Length);
			Assert.DoesNotContain(icons, icon => icon.friendsName.text == "Teo Galli");
			// The fourth added friend sits at y -1.4, on the second row of the grid.
			Assert.Equal(new Vector3(-4.5f, -1.4f, 0).ToString(), icons.Single(i => i.friendsName.text == "Friend 3").transform.position.ToString());
			// The friend's picture texture is 50 * 12 = 600 pixels wide.
			Assert.Equal(50 * 12, icons[0].GetComponent<SpriteRenderer>().sprite.texture.width);
			Transform holder = Engine.Find("FriendsHolder").transform;
			phone.Do("drag FriendsManager -5", "wait 1");
			// A downward drag settles at -0.48, the same lower bound as the campaign scroller.
			Assert.Equal(-0.48f, holder.localPosition.y, 3);
			phone.Do("tap FriendsManager over Lia Bassi", "wait 0.5");
			Assert.Equal("Level : 5", phone.Text("FriendLevel"));
			Assert.Equal("Total cards : 14", phone.Text("FriendCards"));
			phone.Do("tap ChallengeFriendButton", "wait 3", "tap SET_TEAM_433");
			phone.Pick(Phone.Eleven);
			phone.Do("tap SET_OFFENSE_BUTTON", "wait 3", "wait 1");
			Assert.Equal("LIA", phone.Text("P2Name"));
			// Fetches the player again, so the facebook_id is read back from the server after the
			// challenge.
			ServerHelper.instance.GetPlayerData();
			phone.Do("wait 0.1");
			Assert.Equal("1001", PlayerData.instance.facebook_id);
		}
	}

	[Fact]
	public void AFriendTheServerDoesNotKnowIsNotFound()
	{
		using (Phone phone = InFriends())
		{
			phone.Do("tap FriendsManager over Marta Coppi", "wait 0.5");
			// A friend who is missing from the server's data gets the error alert, and no
			// FriendView opens.
			Assert.True(phone.Printed("alert: Error | Friends data was not found. | [Ok]"));
			Assert.Null(Engine.Find("FriendView"));
		}
	}

	[Fact]
	public void WithTheServerGoneTheNoDataViewShows()
	{
		using (Phone phone = InFriends())
		{
			phone.StopServer();
			phone.Do("tap FriendsManager over Lia Bassi", "wait 0.5");
			Assert.NotNull(Engine.Find("NoFriendData"));
			Assert.Null(Engine.Find("FriendView"));
		}
	}

	/// <summary>
	/// Looked up again on each call, because the icon moves as the list scrolls; the second
	/// SlowDrag must start where the first one left it.
	/// </summary>
	static FriendsButton Lia() { return Object.FindObjectsOfType(typeof(FriendsButton)).Cast<FriendsButton>().Single(b => b.friendsName.text == "Lia Bassi"); }

	[Fact]
	public void ADragIsNoTapAndAfterItTheListTapsAgain()
	{
		using (Phone phone = InFriends(MoreFriends))
		{
			// Pulled past the end, then a slow drag, each from a friend.
			phone.SlowDrag("FriendsManager", Lia().transform.position, -10);
			Assert.Null(Engine.Find("FriendView"));
			phone.SlowDrag("FriendsManager", Lia().transform.position, 6);
			Assert.Null(Engine.Find("FriendView"));
			// Released between both ends.
			phone.Do("drag FriendsManager -0.505", "wait 4", "tap FriendsManager over Lia Bassi", "wait 0.5");
			Assert.NotNull(Engine.Find("FriendView"));
		}
	}

	[Fact]
	public void AFailedFriendsListHidesTheProgressDialog()
	{
		// Renaming the "friends" key to "none" makes the list fail. Last throws if no
		// progress-dialog line was printed at all.
		using (Phone phone = InFriends(dir => File.WriteAllText(Path.Combine(dir, "facebook.json"),
			File.ReadAllText(Path.Combine(dir, "facebook.json")).Replace("\"friends\"", "\"none\""))))
			Assert.Equal("progress dialog hidden", Engine.Printed.Last(line => line.StartsWith("progress dialog")));
	}
}

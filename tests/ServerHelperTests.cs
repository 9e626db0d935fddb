using UnityEngine;
using Xunit;

// ServerHelper's replies from the server stand-in: an ok reply updates PlayerData and moves on,
// a refusal is shown and nothing moves.
public class ServerHelperTests
{
	static void SignIn(Phone phone, string name)
	{
		phone.Do("wait 3", "tap NEXT_TUT1", "wait 3", "tap NEXT_TUT2", "wait 3", "tap NEXT_TUT3", "wait 3", "tap NEXT_TUT4", "wait 3",
			"tap ENDTUT_BUTTON", "wait 3", "tap StartButton", "wait 3", "tap TextField", "type " + name, "tap SubmitUserName", "wait 3");
	}

	[Fact]
	public void ANewNameCreatesThePlayer()
	{
		using (Phone phone = new Phone())
		{
			SignIn(phone, "newcomer");
			Assert.Equal("Lobby", Engine.Scene);
			Assert.Equal(300, PlayerData.instance.silverCoins);
			Assert.Equal(25, PlayerData.instance.myCards.Count);
		}
	}

	[Fact]
	public void ATakenNameIsRefused()
	{
		using (Phone phone = new Phone())
		{
			SignIn(phone, "veteran");
			Assert.True(phone.Printed("alert: Error | Username already taken | [Ok]"));
			Assert.Equal("SignIn", Engine.Scene);
			Assert.False(ServerHelper.instance.isBusy);
		}
	}
}

// Stand-ins for Prime31's Google Play plug-ins and Flurry: billing answers every purchase unpaid,
// the leaderboard and sign-in are printed, analytics go nowhere.
using UnityEngine;

namespace Prime31
{
	public enum GPGLeaderboardTimeScope { AllTime }

	public class GoogleIAB
	{
		public static void purchaseProduct(string sku) { Engine.Print("billing: purchase " + sku + " not paid"); }
	}

	public class PlayGameServices
	{
		internal static bool signedIn;

		public static bool isSignedIn() { return signedIn; }

		public static void authenticate()
		{
			signedIn = true;
			Engine.Print("leaderboard: signed in");
		}

		public static void submitScore(string leaderboardId, long score) { Engine.Print("leaderboard: score " + score + " submitted to " + leaderboardId); }
		public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope) { Engine.Print("leaderboard: " + leaderboardId + " shown"); }
	}

	public class FlurryAndroid
	{
		public static void onStartSession(string apiKey, bool initializeInGooglePlay, bool enableTestAds) { }
		public static void logEvent(string eventName) { }
	}
}

// Stand-in for the Play Game Services plugin (sign-in and leaderboards), not the service: sign-in
// always succeeds, and each leaderboard's best score is kept in memory and printed when shown.
using System;
using System.Collections.Generic;

public enum GPGLeaderboardTimeScope { AllTime }

public static class PlayGameServices
{
	static bool signedIn;
	static Dictionary<string, long> best = new Dictionary<string, long>();

	public static void authenticate()
	{
		signedIn = true;
		Console.WriteLine("Play Game Services signed in");
	}

	public static bool isSignedIn() { return signedIn; }

	public static void submitScore(string leaderboardId, long score)
	{
		best[leaderboardId] = Math.Max(score, best.TryGetValue(leaderboardId, out long old) ? old : 0);
		Console.WriteLine("Play Game Services score " + score + " to " + leaderboardId);
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		Console.WriteLine("leaderboard " + leaderboardId + " best " + (best.TryGetValue(leaderboardId, out long score) ? score : 0));
	}
}

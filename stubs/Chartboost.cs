// Stand-in for the Chartboost plugin (interstitial and "more apps" ads), not the plugin: no ad is
// fetched or shown. It keeps what is cached, prints what it does, and an ad it opens stays open until
// close() (the example's `close`) dismisses it.
using System;
using System.Collections.Generic;

public enum CBLocation { Default, Startup, GameOver }

public static class Chartboost
{
	public static event Action<string> didFinishInterstitialEvent;
	public static event Action<string> didFinishMoreAppsEvent;
	static HashSet<string> cached = new HashSet<string>();
	static string open;

	public static void init(string androidAppId, string androidAppSignature, string iosAppId, string iosAppSignature, bool shouldRequestInterstitialsInFirstSession)
	{
		Console.WriteLine("Chartboost init");
	}

	public static void cacheInterstitial(CBLocation location) { Cache(location.ToString()); }
	public static void cacheMoreApps() { Cache("more apps"); }
	public static void showInterstitial(CBLocation location) { Show(location.ToString()); }
	public static void showMoreApps() { Show("more apps"); }

	/// <summary>Stand-in member: the player closes the open ad, which raises its finish event with "dismiss".</summary>
	public static void close()
	{
		string closed = open;
		open = null;
		Action<string> finished = closed == "more apps" ? didFinishMoreAppsEvent : didFinishInterstitialEvent;
		if (closed != null && finished != null) finished("dismiss");
	}

	static void Cache(string what)
	{
		cached.Add(what);
		Console.WriteLine("Chartboost cache " + what);
	}

	/// <summary>Shows what is cached, which uses it up.</summary>
	static void Show(string what)
	{
		if (!cached.Remove(what))
		{
			Console.WriteLine("Chartboost has no " + what + " cached");
			return;
		}
		open = what;
		Console.WriteLine("Chartboost show " + what);
	}
}

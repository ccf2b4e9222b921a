// Stand-in for the AdMob plugin (banner ads), not the plugin: no ad is fetched or shown. It keeps
// whether a banner is showing and prints what it does.
using System;

public enum AdMobBanner { }

public enum AdMobLocation { }

public static class AdMob
{
	public static bool bannerShowing;

	public static void init(string androidPublisherId, string iosPublisherId) { Console.WriteLine("AdMob init"); }

	public static void createBanner(string iosAdUnitId, string androidAdUnitId, AdMobBanner type, AdMobLocation location)
	{
		bannerShowing = true;
		Console.WriteLine("AdMob banner " + androidAdUnitId);
	}

	public static void destroyBanner()
	{
		bannerShowing = false;
		Console.WriteLine("AdMob banner removed");
	}
}

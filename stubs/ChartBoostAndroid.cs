// Stand-in for ChartBoostAndroid, the Chartboost ad service's Android plugin: no network; a session
// starts at init; caching an interstitial makes one available for that slot, showing it logs a line and uses it up.
using System.Collections.Generic;
using UnityEngine;

public static class ChartBoostAndroid
{
	static readonly HashSet<string> cached = new HashSet<string>();

	// A new session: nothing cached yet.
	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
	{
		cached.Clear();
	}

	public static void onStart()
	{
	}

	public static void cacheInterstitial(string location)
	{
		cached.Add(location);
	}

	public static bool hasCachedInterstitial(string location)
	{
		return cached.Contains(location);
	}

	public static void showInterstitial(string location)
	{
		cached.Remove(location);
		Debug.Log("ChartBoost: interstitial ad shown for " + location);
	}
}

// Stand-in for the Heyzap ad network SDK (HeyzapAds, HZInterstitialAd, HZIncentivizedAd): no network.
// A fetch makes an ad ready for its tag unless the host set no-fill; showing one prints it.
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	/// <summary>Set by the host: the network has no ad to give.</summary>
	public static bool noFill;

	public static void start(string publisherId, int options)
	{
		Host.Print("HeyzapAds start " + publisherId);
	}

	internal static void reset()
	{
		noFill = false;
		HZInterstitialAd.ready.Clear();
		HZIncentivizedAd.ready.Clear();
	}
}

/// <summary>One kind of ad: each kind keeps its own ready tags and listener.</summary>
public class HZAdKind<T>
{
	public delegate void AdDisplayListener(string state, string tag);

	internal static readonly HashSet<string> ready = new HashSet<string>();
	private static AdDisplayListener listener;

	public static void setDisplayListener(AdDisplayListener displayListener)
	{
		listener = displayListener;
	}

	public static void fetch(string tag)
	{
		if (!HeyzapAds.noFill) ready.Add(tag);
	}

	public static bool isAvailable(string tag)
	{
		return ready.Contains(tag);
	}

	public static void show(string tag)
	{
		if (!ready.Remove(tag)) return;
		Host.Print("Ad shown " + tag);
		if (listener != null) listener("show", tag);
		if (listener != null) listener("hide", tag);
	}
}

public class HZInterstitialAd : HZAdKind<HZInterstitialAd>
{
}

public class HZIncentivizedAd : HZAdKind<HZIncentivizedAd>
{
}

// Stand-in for the Heyzap ad network SDK (HeyzapAds, HZInterstitialAd, HZIncentivizedAd): no network.
// A fetch makes an ad ready for its tag unless the host set no-fill; showing one prints it.
using System;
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
}

internal class AdUnit
{
	private static readonly List<AdUnit> all = new List<AdUnit>();
	private readonly HashSet<string> ready = new HashSet<string>();
	public Action<string, string> listener;

	public AdUnit()
	{
		all.Add(this);
	}

	internal static void resetAll()
	{
		foreach (AdUnit unit in all) unit.ready.Clear();
		HeyzapAds.noFill = false;
	}

	public void fetch(string tag)
	{
		if (!HeyzapAds.noFill) ready.Add(tag);
	}

	public bool isAvailable(string tag)
	{
		return ready.Contains(tag);
	}

	public void show(string tag)
	{
		if (!ready.Remove(tag)) return;
		Host.Print("Ad shown " + tag);
		if (listener != null) listener("show", tag);
		if (listener != null) listener("hide", tag);
	}
}

public static class HZInterstitialAd
{
	public delegate void AdDisplayListener(string state, string tag);

	private static readonly AdUnit unit = new AdUnit();

	public static void setDisplayListener(AdDisplayListener listener) { unit.listener = new Action<string, string>(listener); }
	public static void fetch(string tag) { unit.fetch(tag); }
	public static bool isAvailable(string tag) { return unit.isAvailable(tag); }
	public static void show(string tag) { unit.show(tag); }
}

public static class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string state, string tag);

	private static readonly AdUnit unit = new AdUnit();

	public static void setDisplayListener(AdDisplayListener listener) { unit.listener = new Action<string, string>(listener); }
	public static void fetch(string tag) { unit.fetch(tag); }
	public static bool isAvailable(string tag) { return unit.isAvailable(tag); }
	public static void show(string tag) { unit.show(tag); }
}

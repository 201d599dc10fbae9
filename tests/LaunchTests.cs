/*
 * Launches the game offline with World.Launch and checks the first six seconds of run time. Clicks
 * made four seconds in open nothing; after that, every title button is on, the launch log lines
 * are printed, and no exception appears.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void OfflineLaunchReachesTheTitleMenuAfterTheHomeAd()
	{
		World.Launch();
		Host.Run(4);
		foreach (string button in new[] { "playButton", "shopButton", "beanTVButton" }) World.Click(button);
		Assert.Null(Host.Find("ReadyOverlay"));
		Assert.Null(Host.Find("ShopMenu"));
		Assert.Null(Host.Find("BeanTVMenu"));
		Host.Run(2);

		string printed = World.Printed();
		Assert.Contains("Flurry App Launched", printed);
		Assert.Contains("Play intromusic", printed);
		Assert.Contains("Ad shown Home Screen", printed);
		string screen = Host.Look();
		foreach (string button in new[] { "playButton", "shopButton", "moreAppsButton", "beanTVButton" })
		{
			Assert.Contains("TitleMenu(Clone)/" + button + " [on]", screen);
		}
		Assert.Null(Host.Find("AlmostThereOverlay"));
		Assert.DoesNotContain("Exception", printed);
	}
}

using UnityEngine;
using Xunit;

public class StatsTests : TestBase
{
	[Fact]
	public void LifetimeStatIsSavedAndReloadedBySessionAndLifetime()
	{
		new GameObject("Stats").AddComponent<StatsManager>();
		Frames(Scene.FrameLength);
		StatsManager.UpdateStat("Coins", 2);
		StatsManager.UpdateStat("Coins", 3);

		Assert.Equal(5, StatsManager.ValueForStat("Session.Coins"));
		Assert.Equal(5, PlayerPrefs.GetFloat("Lifetime.Coins"));

		Engine.Clear();
		PlayerPrefs.path = PlayerPrefs.path;
		new GameObject("Stats").AddComponent<StatsManager>();
		Frames(Scene.FrameLength);

		Assert.Equal(5, StatsManager.ValueForStat("Lifetime.Coins"));
		Assert.Equal(0, StatsManager.ValueForStat("Session.Coins"));
	}
}

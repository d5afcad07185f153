/*
 * Covers the pop-up dialog queue, the settings toggles and their listeners, and the stats that are
 * saved and reloaded. Restart stands in for a relaunch: it clears the engine and builds a new
 * scene on the same PlayerPrefs, so only saved values survive. Several tests then destroy a widget
 * and use Hooked to check that it no longer listens to the static event it used.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SettingsTests : TestBase
{
	static GameObject Get(Scene scene, string name)
	{
		return scene.Find(name);
	}

	static bool On(Scene scene, string toggle)
	{
		return Get(scene, toggle).GetComponent<UIToggle>().value;
	}

	static string Text(Scene scene, string label)
	{
		return Get(scene, label).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// Every result the dialog reports is added to the returned list, so a test can see both how
	/// many times the callback ran and what it was given.
	/// </summary>
	static List<string> Ask(string title, float duration, params string[] options)
	{
		List<string> results = new List<string>();
		DialogDesc desc = new DialogDesc();
		desc.title = title;
		desc.duration = duration;
		desc.options = options;
		desc.resultCallback = delegate(string result) { results.Add(result); };
		DialogManager.instance.ShowPopUpDialog(desc);
		return results;
	}

	// Restarts the program on the same PlayerPrefs file.
	static Scene Restart()
	{
		Engine.Clear();
		PlayerPrefs.path = PlayerPrefs.path;
		return Scene.Build();
	}

	[Fact]
	public void DialogPutsTwoOptionsOnButtonsOneAndThreeAndGivesTheChosenText()
	{
		Scene scene = Scene.Build();
		// A dialog with two options fills buttons 1 and 3 and hides button 2. Clicking button 3
		// reports its text and closes the panel.
		List<string> results = Ask("Quit?", 0, "Yes", "No");
		Scene.Wait(0.5f);

		Assert.Equal("Quit?", Text(scene, "DialogTitle"));
		Assert.True(Get(scene, "Option1").activeSelf);
		Assert.False(Get(scene, "Option2").activeSelf);
		Assert.Equal("No", Text(scene, "OptionText3"));

		scene.Click("Option3");
		Scene.Wait(0.5f);
		Assert.Equal(new[] { "No" }, results);
		Assert.False(Get(scene, "DialogPanel").activeSelf);
	}

	[Fact]
	public void DialogsQueueOneAtATimeAndATimeoutGivesEmpty()
	{
		Scene scene = Scene.Build();
		// The first dialog closes itself after 1 s, and the second waits behind it because only
		// one is shown at a time.
		List<string> first = Ask("A", 1, "OK");
		List<string> second = Ask("B", 0, "OK");
		Scene.Wait(1);

		Assert.Equal("A", Text(scene, "DialogTitle"));
		// A single option is placed on the middle button 2, with button 1 hidden.
		Assert.True(Get(scene, "Option2").activeSelf);
		Assert.False(Get(scene, "Option1").activeSelf);
		Assert.Empty(first);

		Scene.Wait(1);
		// The timeout reports an empty string, then the queued dialog B takes the panel.
		Assert.Equal(new[] { "" }, first);
		Assert.Equal("B", Text(scene, "DialogTitle"));
		scene.Click("Option2");
		Scene.Wait(0.5f);
		Assert.Equal(new[] { "OK" }, second);
	}

	[Fact]
	public void SettingsAreSavedAndReloadedAfterARestart()
	{
		Scene scene = Scene.Build();
		string[] toggles = { "MusicToggle", "SFXToggle", "TutorialToggle", "UltraxToggle", "InvertToggle" };
		bool[] before = System.Array.ConvertAll(toggles, t => On(scene, t));
		// The defaults are Music, SFX and Tutorial on and Ultrax and Invert off. Clicking every
		// toggle flips them all, and the flipped values must come back after the restart.
		Assert.Equal(new[] { true, true, true, false, false }, before);
		foreach (string toggle in toggles)
		{
			scene.Click(toggle);
		}

		scene = Restart();
		Assert.Equal(new[] { false, false, false, true, true }, System.Array.ConvertAll(toggles, t => On(scene, t)));
		Assert.True(ViewGameScreen.instance.IsControlsInverted());
	}

	[Fact]
	public void MusicSfxAndUltraxSettingsReachTheirListeners()
	{
		PlayerPrefs.SetInt(Const.highscore, 120);
		PlayerPrefs.SetInt(Const.ultrahighscore, 7);
		Scene scene = Scene.Build();
		AudioSource music = SoundManager.instance.musicSource;
		Assert.Equal("HIGHSCORE 120m", Text(scene, "HighScore"));
		scene.Click("UltraxToggle");
		// With Ultrax on, the menu shows the Ultrax best of 7 in place of the normal 120.
		Assert.Equal("HIGHSCORE 7m", Text(scene, "HighScore"));

		// Music is turned off before the shop opens, so the shop's music clip is set but does not
		// play. Each later toggle click turns playback on or off again.
		scene.Click("MusicToggle");
		scene.Click("Shop");
		Assert.Equal("music_shop", music.clip.name);
		Assert.False(music.isPlaying);
		scene.Click("ShopBack");
		scene.Click("MusicToggle");
		Assert.True(music.isPlaying);
		scene.Click("MusicToggle");
		Assert.False(music.isPlaying);

		scene.Click("SFXToggle");
		// Stopped first so that a sound still playing from the earlier clicks cannot make the
		// silence check fail.
		SoundManager.instance.sfxSource.Stop();
		scene.Click("Play");
		Input.Press(new Vector2(1000, 360));
		Scene.Wait(0.1f);
		Assert.True(scene.tipler.isJump);
		Assert.False(SoundManager.instance.sfxSource.isPlaying);
		// With SFX off, the jump plays no sound and the sliding source is muted, and enabling SFX
		// sets its volume back to 1.
		Assert.Equal(0, scene.tipler.slidingAudioSource.volume);
		SoundManager.instance.EnableSFX(true);
		Assert.Equal(1, scene.tipler.slidingAudioSource.volume);
	}

	[Fact]
	public void GamesPlayedStatIsCountedSavedAndShownAfterARestart()
	{
		Scene scene = Scene.Build();
		Assert.Equal("games 0", Text(scene, "GamesPlayed"));
		scene.Click("Play");
		// Clicking Play counts a game at once and saves it, so the restarted scene still shows 1.
		Assert.Equal("games 1", Text(scene, "GamesPlayed"));

		scene = Restart();
		Assert.Equal("games 1", Text(scene, "GamesPlayed"));
	}

	[Fact]
	public void StatResetsKeepLifetimeMaxKeepsTheLargerAndTheBadgeNeedsMoreThanItsValue()
	{
		Scene scene = Scene.Build();
		GameObject veteran = Get(scene, "VeteranBadge");
		StatsManager.UpdateStat("GamesStarted");
		StatsManager.UpdateStat("GamesStarted");
		// Hidden after two GamesStarted updates and shown after the third.
		Assert.False(veteran.activeSelf);
		StatsManager.UpdateStat("GamesStarted");
		Assert.True(veteran.activeSelf);

		StatsManager.UpdateStat("Distance", 50);
		StatsManager.UpdateStat("Distance", 30);
		StatsManager.UpdateStat("Coins", 3);
		// A second, smaller Distance update keeps the larger value for both the session and the
		// lifetime stat. A new session clears the session values only.
		Assert.Equal(50, StatsManager.ValueForStat("Session.Distance"));
		Assert.Equal(50, StatsManager.ValueForStat("Lifetime.Distance"));
		StatsManager.OnNewSession();
		Assert.Equal(0, StatsManager.ValueForStat("Session.Coins"));
		Assert.Equal(3, StatsManager.ValueForStat("Lifetime.Coins"));

		// ResetAll clears lifetime values too: the badge hides, and after the restart the saved
		// coins and games played are back to 0.
		StatsManager.instance.ResetAll();
		Assert.False(veteran.activeSelf);
		StatVisibilityCheck check = veteran.GetComponent<StatVisibilityCheck>();
		DestroyNow(veteran);
		Assert.False(Hooked(typeof(Stat), "OnChanged", StatsManager.instance.GetStatById("Lifetime.GamesStarted"), check));
		scene = Restart();
		Assert.Equal(0, StatsManager.ValueForStat("Lifetime.Coins"));
		Assert.Equal("games 0", Text(scene, "GamesPlayed"));
	}

	[Fact]
	public void ScoreAndTotalCoinsLabelsShowTheRun()
	{
		Scene scene = Scene.Build();
		scene.Click("Play");
		Scene.Wait(6);
		// After a whole run of 6 s the labels show 43 m and ten coins.
		Assert.Equal("43m", Text(scene, "Score"));
		Assert.Equal("10", Text(scene, "TotalCoins"));
		TotalCoinsLabelDisplay coins = Get(scene, "TotalCoins").GetComponent<TotalCoinsLabelDisplay>();
		DestroyNow(coins.gameObject);
		Assert.False(Hooked(typeof(UserManager), "onDollasChanged", null, coins));
	}

	[Fact]
	public void InventoryBadgeShowsOnlyWhileAnItemIsOwned()
	{
		Scene scene = Scene.Build();
		GameObject duck = Get(scene, "DuckBadge");
		Assert.False(duck.activeSelf);
		UserManager.AddInventoryItem(InventoryItem.Item.RubberDuck, 1);
		Assert.True(duck.activeSelf);
		UserManager.ConsumeItem(InventoryItem.Item.RubberDuck, 1);
		Assert.False(duck.activeSelf);
		InventoryVisibilityCheck check = duck.GetComponent<InventoryVisibilityCheck>();
		DestroyNow(duck);
		// The duck badge shows only while the amount is above zero. Once it is destroyed, it must
		// have stopped listening for amount changes.
		Assert.False(Hooked(typeof(InventoryItem), "OnAmountChanged", null, check));
	}
}

/*
 * Plays the full example scene as a player would and checks a run from start to end. The abstract
 * SceneTest builds the scene and keeps it in a field. It also finds objects by name, reads whether
 * they are shown, their labels and their sprites, and simulates touches and the passing of time.
 * Each test builds a fresh scene and moves simulated time forward with Scene.Wait. It then checks
 * game-manager state, saved PlayerPrefs, stats and labels. Some values recur across tests, such as
 * a run ending at 43 m after about 4.6 s with ten coins, so a change to the level moves them all
 * together.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The full example scene, driven as a player: clicks, touches, waiting.
/// </summary>
public abstract class SceneTest : TestBase
{
	/// <summary>
	/// Screen x positions for touches. Unless controls are inverted, a touch at Right jumps and a
	/// hold at Left slams in the air; with inversion, Right ducks on the ground and Left jumps.
	/// Every touch is made at y 360.
	/// </summary>
	protected const float Right = 1000, Left = 200;
	/// <summary>
	/// Set by Build and read by every helper below, so Build or Play must run before Obj, Shown,
	/// Text, SpriteOf, Tipler or Body.
	/// </summary>
	protected Scene scene;

	protected Scene Build()
	{
		scene = Scene.Build();
		return scene;
	}

	/// <summary>
	/// Leaves a fresh run started at time zero, after the menu's Play button has been clicked.
	/// </summary>
	protected void Play()
	{
		Build();
		scene.Click("Play");
	}

	protected GameObject Obj(string name)
	{
		return scene.Find(name);
	}

	protected bool Shown(string name)
	{
		// Uses activeInHierarchy, so an object also counts as hidden when any of its parents is
		// inactive.
		return Obj(name).activeInHierarchy;
	}

	protected string Text(string name)
	{
		return Obj(name).GetComponent<UILabel>().text;
	}

	protected string SpriteOf(string name)
	{
		return Obj(name).GetComponent<SpriteRenderer>().sprite.name;
	}

	protected static int Amount(InventoryItem.Item item)
	{
		// Returns -1 for an item that was never added and 0 once all of it has been consumed, as
		// ShopTests shows.
		return UserManager.GetInventoryItemAmount(item);
	}

	protected static float Stat(string id)
	{
		return StatsManager.ValueForStat(id);
	}

	protected static int Dollas
	{
		get { return UserManager.instance.Dollas; }
	}

	protected TiplerController Tipler
	{
		get { return scene.tipler; }
	}

	protected Rigidbody2D Body
	{
		get { return scene.tipler.GetComponent<Rigidbody2D>(); }
	}

	// A touch held for the given seconds, then released (the release takes one frame).
	protected void Touch(float x, float seconds)
	{
		Input.Press(new Vector2(x, 360));
		Scene.Wait(seconds);
		Input.Release();
		// This extra frame lets the game see the release, so two Touch calls in a row count as two
		// separate touches and not one long hold.
		Scene.Wait(Scene.FrameLength);
	}

	/// <summary>
	/// Captures everything written to Console.Out while the action runs, which is how tests read
	/// what buttons and the engine print.
	/// </summary>
	protected static string Printed(Action action)
	{
		StringWriter text = new StringWriter();
		TextWriter old = System.Console.Out;
		System.Console.SetOut(text);
		try
		{
			action();
		}
		finally
		{
			// Restored in finally, so a throwing action cannot leave later output redirected into
			// this writer.
			System.Console.SetOut(old);
		}
		return text.ToString();
	}
}

public class RunTests : SceneTest
{
	[Fact]
	public void PlayRunsTheRunnerAtGameSpeedWithCameraAndBackgroundFollowing()
	{
		// Without a game manager the layers stand still.
		Camera alone = new GameObject("Camera").AddComponent<Camera>();
		alone.gameObject.AddComponent<BackgroundGenerator>().mainCamera = alone;
		// With the manager cleared, the lone camera's generator runs for 0.04 s; the only check is
		// that nothing printed an exception.
		GameManager.instance = null;
		Assert.DoesNotContain("Exception", Printed(() => Scene.Wait(0.04f)));
		// Removes the lone camera before the real scene is built.
		DestroyNow(alone.gameObject);

		Build();
		// Giving the l0 and l2 roots different depths lets the last assertion show that each
		// section sits at its own parent's depth.
		BackgroundGenerator.instance.l0Root.position = new Vector3(0, 0, 1);
		BackgroundGenerator.instance.l2Root.position = new Vector3(0, 0, 2);
		scene.Click("Play");
		Assert.False(Shown("Menu"));
		Assert.True(Shown("GameScreen"));
		// The half-second wait lets the run settle before the starting positions are sampled.
		Scene.Wait(0.5f);
		float cameraX = Camera.main.transform.position.x;
		BackgroundSection b0 = BackgroundGenerator.instance.sections.First(s => s.sceneryLayer == SceneryLayer.b0);
		float b0X = b0.transform.position.x;
		float[] l2X = L2X();
		Scene.Wait(3.6f);

		// After 4.1 s in all, distance and the runner's x are about 41, so the run moves about 10
		// units a second; the camera moves about 36 in the 3.6 s between samples.
		Assert.Equal(GameState.inGame, GameManager.instance.gameState);
		Assert.InRange(GameManager.instance.totalDistance, 40.5f, 41.5f);
		Assert.InRange(Tipler.transform.position.x, 40.5f, 41.5f);
		Assert.InRange(Camera.main.transform.position.x - cameraX, 35, 37);
		// b0 scrolls at 0.9 of the camera.
		Assert.InRange(b0.transform.position.x - b0X, 31, 34);
		// Each layer still has exactly three sections after scrolling, so recycling removes one
		// section for each one it adds.
		foreach (SceneryLayer layer in new SceneryLayer[] { SceneryLayer.b0, SceneryLayer.l0, SceneryLayer.l2 })
		{
			Assert.Equal(3, BackgroundGenerator.instance.sections.Count(s => s.sceneryLayer == layer));
		}
		// Scrolled at 0.3 of the camera, the leftmost l2 piece is gone and one laid after the rightmost.
		Assert.True(L2X().Min() > l2X.Min() + 30);
		Assert.True(L2X().Max() > l2X.Max() + 40);
		// Replacements keep their own layer's depth.
		Assert.All(BackgroundGenerator.instance.sections, s => Assert.Equal(s.transform.parent.position.z, s.transform.position.z));
	}

	/// <summary>
	/// Returns the x of each l2 section in list order; callers compare only Min and Max, so the
	/// order does not matter.
	/// </summary>
	static float[] L2X()
	{
		return BackgroundGenerator.instance.sections.Where(s => s.sceneryLayer == SceneryLayer.l2).Select(s => s.transform.position.x).ToArray();
	}

	[Fact]
	public void TouchesJumpDoubleJumpAndSlamWithSoundsStatsShakeAndSplash()
	{
		Play();
		Scene.Wait(0.5f);
		AudioSource sfx = SoundManager.instance.sfxSource;

		// A 0.1 s touch from the ground is a jump: the jump flag is set, a jump clip plays, and
		// the runner rises above y 2.
		Touch(Right, 0.1f);
		Assert.True(Tipler.GetComponent<Animator>().GetBool("isJump"));
		Assert.StartsWith("jump", sfx.clip.name);
		Assert.True(Tipler.transform.position.y > 2);

		// A second short touch while airborne is the double jump, counted once in
		// Session.DoubleJump.
		Touch(Right, 0.04f);
		Assert.Equal(1, Stat("Session.DoubleJump"));
		Assert.StartsWith("fart", sfx.clip.name);
		Assert.True(TiplerUI.instance.shart.isPlaying);

		// Holding Left while in the air slams. After a second the runner is grounded, the slam is
		// counted, and the shake, at bombShake strength, has not yet run its full duration.
		Input.Press(new Vector2(Left, 360));
		Scene.Wait(1);
		CameraShake shake = GameManager.instance.cameraShake;
		Assert.True(Tipler.IsGrounded());
		Assert.Equal(1, Stat("Session.ButtSlam"));
		Assert.Equal(TiplerUI.instance.bombShake, shake.strength);
		Assert.True(shake.shakeTimer < shake.shakeDuration);
		Assert.True(TiplerUI.instance.splash.particleCount > 0);
	}

	/// <summary>
	/// Presses at x and releases once t reaches hold, stepping one frame at a time for 1.6 s and
	/// keeping the highest y. With hold equal to FrameLength, the release happens on the second
	/// pass, so the press lasts exactly one frame. Release is called on every frame from hold
	/// onward, not only once.
	/// </summary>
	float Apex(float x, float hold)
	{
		float top = 0;
		Input.Press(new Vector2(x, 360));
		for (float t = 0; t < 1.6f; t += Scene.FrameLength)
		{
			if (t >= hold)
			{
				Input.Release();
			}
			Scene.Wait(Scene.FrameLength);
			top = Mathf.Max(top, Tipler.transform.position.y);
		}
		return top;
	}

	[Fact]
	public void InvertedControlsSwapHalvesHoldingExtendsTheJumpAndDownDucksOnTheGround()
	{
		Build();
		scene.Click("InvertToggle");
		scene.Click("Play");
		Scene.Wait(0.5f);

		// With inversion on, Right ducks on the ground: the collider radius shrinks from 1.25 to
		// 0.6 and comes back within 0.04 s of the release.
		Input.Press(new Vector2(Right, 360));
		Scene.Wait(0.1f);
		Assert.True(Tipler.isDucked);
		Assert.Equal(0.6f, Tipler.col.radius);
		Assert.True(Tipler.IsGrounded());
		Input.Release();
		Scene.Wait(0.04f);
		Assert.False(Tipler.isDucked);
		Assert.Equal(1.25f, Tipler.col.radius);

		// The same jump measured twice: a one-frame tap, then a 0.3 s hold, which must reach at
		// least 0.5 higher.
		float tapped = Apex(Left, Scene.FrameLength);
		float held = Apex(Left, 0.3f);
		Assert.True(tapped > 5, "a tap on the left half jumps");
		Assert.True(held > tapped + 0.5f, "held " + held + " tapped " + tapped);
	}

	[Fact]
	public void TouchedCoinsGoToTheRunTheWalletAndTheStatOnce()
	{
		Play();
		// By 3.3 s the runner has touched all ten coins. Each one goes to the run total, the
		// wallet, the saved dollas key and the session stat.
		Scene.Wait(3.3f);
		Assert.Equal(10, GameManager.instance.dollasCollected);
		Assert.Equal(10, Dollas);
		Assert.Equal(10, PlayerPrefs.GetInt(Const.dollas));
		Assert.Equal(10, Stat("Session.Coins"));

		// Firing the trigger again on a coin already taken adds nothing to the run or the wallet.
		Obj("Coin10").GetComponent<Collectable>().OnTriggerEnter2D(Tipler.col);
		Assert.Equal(10, GameManager.instance.dollasCollected);
		Assert.Equal(10, Dollas);
	}

	[Fact]
	public void MagnetCollectsOutOfReachCoinsOnlyWhileOn()
	{
		Play();
		for (int i = 1; i <= 10; i++)
		{
			// Raising every coin by 4 puts them above the runner's path, so none is collected
			// without the magnet.
			Obj("Coin" + i).transform.position += new Vector3(0, 4, 0);
		}
		Scene.Wait(2);
		Assert.Equal(0, GameManager.instance.dollasCollected);

		Tipler.EnableMagnet(true);
		Scene.Wait(1.2f);
		// With the magnet on for 1.2 s, nine coins are collected, and Coin1 is left uncollected.
		Assert.Equal(9, GameManager.instance.dollasCollected);
		Assert.False(Obj("Coin1").GetComponent<Collectable>().isCollected);
	}

	[Fact]
	public void ObstacleKillsAndGameOverShowsTheRunWithHighScoreAndFreeToken()
	{
		Play();
		Scene.Wait(0.2f);
		// A jump followed by a double jump early in the run. The run still ends at the obstacle
		// about 4.6 s later.
		Touch(Right, 0.1f);
		Touch(Right, 0.04f);
		Scene.Wait(4.6f);

		Assert.False(Tipler.IsAlive());
		Assert.Equal(GameState.gameOver, GameManager.instance.gameState);
		Assert.True(Shown("GameOver"));
		Assert.False(Shown("GameScreen"));
		Assert.Equal("43", Text("Distance"));
		Assert.Equal(GameManager.instance.dollasCollected.ToString(), Text("RunCoins"));
		Assert.Equal("HIGHSCORE 43m", Text("GameOverHighScore"));
		// Starts with 1 after the single double jump made above.
		Assert.StartsWith("1 ", Text("Farts"));
		Assert.Equal(43, PlayerPrefs.GetInt(Const.highscore));
		Assert.Equal(1f, Obj("NewHighscore").GetComponent<UILabel>().color.a);
		// The saved lifetime distance is checked as a range, while the label and the saved high
		// score are whole metres.
		Assert.InRange(PlayerPrefs.GetFloat("Lifetime.Distance"), 42, 43);
		Assert.Equal(1, Stat("Lifetime.WheelOfMisfortuneTokens.Free"));
	}

	[Fact]
	public void RubberDuckTakesTheHitWofDuckFirstAndKicksTheRunnerBack()
	{
		UserManager.AddInventoryItem(InventoryItem.Item.RubberDuck, 1);
		UserManager.AddInventoryItem(InventoryItem.Item.RubberDuckWOF, 1);
		float kick = 0;
		// Kept in a local so that the same delegate can be removed in finally. The event is
		// static, so a handler left attached would outlive this test.
		TiplerController.OnKickedBackHandler onKick = k => kick = k;
		TiplerController.OnKickback += onKick;
		try
		{
			Play();
			// Owning a duck shows the RubberDuck icon at the start of a run.
			Assert.True(Shown("RubberDuck"));
			Scene.Wait(4.6f);

			Assert.True(Tipler.IsAlive());
			Assert.Equal(GameState.inGame, GameManager.instance.gameState);
			Assert.False(Shown("RubberDuck"));
			// The WOF duck is used up first and the plain duck is kept, and the kick back is
			// reported as 0.1.
			Assert.Equal(0, Amount(InventoryItem.Item.RubberDuckWOF));
			Assert.Equal(1, Amount(InventoryItem.Item.RubberDuck));
			Assert.Equal(0.1f, kick);

			// Over the obstacle and into the gap.
			Touch(Right, 0.3f);
			Scene.Wait(4.5f);
			Assert.False(Tipler.IsAlive());

			// After the restart the remaining plain duck shows again, saves the runner at the same
			// obstacle and is then used up.
			scene.Click("Restart");
			Scene.Wait(0.3f);
			Assert.True(Shown("RubberDuck"));
			Scene.Wait(4.6f);
			Assert.True(Tipler.IsAlive());
			Assert.Equal(0, Amount(InventoryItem.Item.RubberDuck));
		}
		finally
		{
			TiplerController.OnKickback -= onKick;
		}
	}

	[Fact]
	public void FallingBelowTheScreenKillsOnlyAfterDistanceTen()
	{
		Build();
		Obj("Ground").SetActive(false);
		// Set before Play, so the whole run goes at speed 2 without ground.
		GameManager.instance.speed = 2;
		scene.Click("Play");
		Scene.Wait(4.9f);
		// At 4.9 s the runner is already half a screen below the view yet still alive. By 5.2 s it
		// has died, its gravity is switched off and its velocity is zeroed.
		Assert.True(Camera.main.WorldToViewportPoint(Tipler.transform.position).y < -0.5f);
		Assert.True(Tipler.IsAlive());

		Scene.Wait(0.3f);
		Assert.False(Tipler.IsAlive());
		Assert.Equal(GameState.gameOver, GameManager.instance.gameState);
		Assert.Equal(0, Body.gravityScale);
		Assert.Equal(Vector2.zero, Body.velocity);
	}

	[Fact]
	public void HighScoreIsSavedOnlyWhenBeatenAndUltraxModeKeepsItsOwn()
	{
		// A stored best of 50 beats this run's 43, so the key keeps 50 and the new-highscore label
		// stays at alpha 0.
		PlayerPrefs.SetInt(Const.highscore, 50);
		Play();
		Scene.Wait(4.6f);
		Assert.Equal(50, PlayerPrefs.GetInt(Const.highscore));
		Assert.Equal("HIGHSCORE 50m", Text("GameOverHighScore"));
		Assert.Equal(0f, Obj("NewHighscore").GetComponent<UILabel>().color.a);

		scene.Click("Quit");
		Scene.Wait(0.3f);
		// In Ultrax mode the run's 43 is saved under its own key and shown as a new best, while
		// the normal key keeps 50. Switching the mode back makes the menu show 50 again.
		scene.Click("UltraxToggle");
		scene.Click("Play");
		Scene.Wait(4.6f);
		Assert.Equal(43, PlayerPrefs.GetInt(Const.ultrahighscore));
		Assert.Equal(50, PlayerPrefs.GetInt(Const.highscore));
		Assert.Equal("HIGHSCORE 43m", Text("GameOverHighScore"));
		Assert.Equal(1f, Obj("NewHighscore").GetComponent<UILabel>().color.a);

		scene.Click("Quit");
		Scene.Wait(0.3f);
		scene.Click("UltraxToggle");
		Assert.Equal("HIGHSCORE 50m", Text("HighScore"));
	}

	[Fact]
	public void GameOverRestartRunsAgainAndQuitShowsTheMenuWithTheNewHighScore()
	{
		Play();
		Scene.Wait(4.6f);
		scene.Click("Restart");
		Scene.Wait(0.3f);
		Assert.False(Shown("GameOver"));
		Assert.True(Shown("GameScreen"));
		Assert.Equal(GameState.inGame, GameManager.instance.gameState);
		Assert.True(Tipler.IsAlive());
		// Restart starts a new run at distance zero but keeps the wallet, so two runs of ten coins
		// leave 20.
		Assert.InRange(GameManager.instance.totalDistance, 0, 1);

		Scene.Wait(4.6f);
		Assert.Equal(10, GameManager.instance.dollasCollected);
		Assert.Equal(20, Dollas);
		scene.Click("Quit");
		Scene.Wait(0.3f);
		Assert.False(Shown("GameOver"));
		Assert.True(Shown("Menu"));
		Assert.True(Shown("WheelButton"));
		Assert.Equal(GameState.MainMenu, GameManager.instance.gameState);
		Assert.Equal("20", Text("TotalCoins"));
		Assert.Equal("HIGHSCORE 43m", Text("HighScore"));
	}

	[Fact]
	public void GameOverTweetLeaderboardVideoWheelAndShopReachTheirTargets()
	{
		Play();
		Scene.Wait(4.6f);
		// The three buttons only print what they would open, so the log is captured and only parts
		// of the share text are matched.
		string log = Printed(() =>
		{
			scene.Click("Tweet");
			scene.Click("Leaderboard");
			scene.Click("VideoAd");
		});
		Assert.Contains("OpenURL: http://twitter.com/intent/tweet?text=I+", log);
		Assert.Contains("+Tipler+for+43m+in+%238BitWaterslide.+I%27m+such+", log);
		Assert.Contains("&lang=en", log);
		Assert.Contains("leaderboard would open", log);
		Assert.Equal(1, Stat("Lifetime.TweetScore"));
		Assert.Equal(0, Stat("Lifetime.WheelOfMisfortuneTokens"));
		Assert.False(Shown("Wheel"));

		scene.Click("GameOverWheel");
		Scene.Wait(0.3f);
		Assert.True(Shown("Wheel"));
		Assert.False(Shown("GameOver"));
		// The wheel and the shop both hide the game-over screen. Closing the wheel returns to game
		// over, and the shop's back button goes to the menu.
		scene.Click("WheelClose");
		Assert.False(Shown("Wheel"));
		Assert.True(Shown("GameOver"));

		scene.Click("GameOverShop");
		Scene.Wait(0.3f);
		Assert.True(Shown("ShopScreen"));
		Assert.False(Shown("GameOver"));
		Assert.Equal(UIShop.Screens.gameOver, Obj("ShopScreen").GetComponent<UIShop>().previousScreen);
		scene.Click("ShopBack");
		Scene.Wait(0.3f);
		Assert.False(Shown("ShopScreen"));
		Assert.True(Shown("Menu"));
	}

	[Fact]
	public void PauseFreezesAndResumeRestoresMotionAndEffects()
	{
		Play();
		Scene.Wait(0.5f);
		Touch(Right, 0.1f);
		Touch(Right, 0.04f);
		// Sampled after the double jump, while the runner is airborne, so pausing has a real
		// velocity to restore.
		Vector2 velocity = Body.velocity;

		scene.Click("Pause");
		Vector3 position = Tipler.transform.position;
		Scene.Wait(0.5f);
		// While paused, position, velocity and gravity are frozen, the shart effect is paused and
		// the sliding sound is muted.
		Assert.Equal(position, Tipler.transform.position);
		Assert.Equal(Vector2.zero, Body.velocity);
		Assert.Equal(0, Body.gravityScale);
		Assert.True(TiplerUI.instance.shart.isPaused);
		Assert.Equal(0, Tipler.slidingAudioSource.volume);

		scene.Click("Resume");
		// Resume restores the same x velocity and a y velocity up to 1 lower, puts gravity back to
		// 4, and the run then covers about 2 units in 0.2 s.
		Assert.Equal(velocity.x, Body.velocity.x);
		Assert.InRange(Body.velocity.y, velocity.y - 1, velocity.y);
		Assert.Equal(4, Body.gravityScale);
		Assert.True(TiplerUI.instance.shart.isPlaying);
		Assert.Equal(1, Tipler.slidingAudioSource.volume);
		Scene.Wait(0.2f);
		Assert.InRange(Tipler.transform.position.x - position.x, 1.5f, 2.5f);
	}

	[Fact]
	public void APauseCountedTwiceNeedsTwoResumesAndIgnoresTouches()
	{
		Play();
		Scene.Wait(1);
		// Two pauses followed by one resume still leave the game paused. The touch below neither
		// moves the runner nor uses an air jump.
		scene.Click("Pause");
		scene.Click("Pause");
		scene.Click("Resume");
		Vector3 position = Tipler.transform.position;
		Touch(Right, 0.1f);
		Scene.Wait(0.3f);
		Assert.Equal(position, Tipler.transform.position);
		Assert.Equal(0, Tipler.inAirJumps);

		scene.Click("Resume");
		Scene.Wait(0.3f);
		// Only the second resume restarts the run, which then covers about 3 units in 0.3 s.
		Assert.InRange(Tipler.transform.position.x - position.x, 2.5f, 3.5f);
	}
}
